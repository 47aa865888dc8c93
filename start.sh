#!/usr/bin/env bash
# 启动游戏：构建，在 127.0.0.1 后台启动服务器替身，带 GAME_SERVER 运行 host/，结束时停止服务器。
# 用法：./start.sh [--data DIR] [--screen WxH]，命令从标准输入逐行读取
set -e
cd "$(dirname "$0")"
PORT=${PORT:-9200}
dotnet build Game.sln -nologo -v q >&2
dotnet run --no-build --project stubs/server -- --port "$PORT" >&2 &
SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
for i in $(seq 100); do
  (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null && break
  sleep 0.1
done
GAME_SERVER="http://127.0.0.1:$PORT" dotnet run --no-build --project host -- "$@"
