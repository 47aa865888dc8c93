#!/usr/bin/env bash
# 启动游戏：构建，在 127.0.0.1 后台启动服务器替身，带 GAME_SERVER 运行 host/，结束时停止服务器。
# 用法：./start.sh [--data DIR] [--screen WxH]，命令从标准输入逐行读取
set -e
cd "$(dirname "$0")"
PORT=${PORT:-9200}
dotnet build Game.slnx -nologo -v q >&2
LOG=$(mktemp)
dotnet run --no-build --project stubs/server -- --port "$PORT" > >(tee "$LOG" >&2) &
SERVER=$!
trap 'kill $SERVER 2>/dev/null; rm -f "$LOG"' EXIT
# 服务器自己打印 "server: listening on" 之后才启动游戏，之前不连接它
for i in $(seq 300); do
  grep -q "server: listening on" "$LOG" && break
  sleep 0.1
done
GAME_SERVER="http://127.0.0.1:$PORT" dotnet run --no-build --project host -- "$@"
