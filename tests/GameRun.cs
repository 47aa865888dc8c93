// 测试辅助：服务器替身在本进程内监听 127.0.0.1，host/ 作为子进程运行，命令从标准输入送入
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using LitJson;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test makes its own GameRun, so it gets a fresh temporary data directory, while every
/// instance shares one in-process server. The assembly attribute above turns off parallel test
/// runs, so tests use that server and their own Output one after another.
/// </summary>
public class GameRun
{
    /// <summary>
    /// The server starts the first time the class is used, on a port FreePort reports as free, and
    /// its base URL is the starting ServerUrl of every instance.
    /// </summary>
    public static readonly string Server = GameServer.Start(FreePort());
    static readonly string Root = FindRoot();
    public readonly string Data = Directory.CreateTempSubdirectory("farm").FullName;
    public string Output = "";
    public string ServerUrl = Server;

    static int FreePort()
    {
        // Binding to port 0 lets the operating system choose an unused loopback port; the listener
        // is stopped at once, so only the number is kept.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    static string FindRoot()
    {
        // Climbs from the test binaries' folder until a directory holds Game.slnx; that directory
        // is both the working directory of the host and the base of the Host.dll path.
        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "Game.slnx")))
        {
            dir = dir.Parent;
        }
        return dir.FullName;
    }

    /// 运行一次游戏：命令逐行送入，最后 quit；返回这次的输出
    public string Run(params string[] commands)
    {
        return Start(Path.Combine(Root, "host/bin/Debug/net10.0/Host.dll"), "", commands);
    }

    public string Start(string program, string options, string[] commands)
    {
        // A path ending in .dll runs under dotnet and anything else under bash; the data directory
        // always follows --data, and options come after it.
        ProcessStartInfo info = new ProcessStartInfo(program.EndsWith(".dll") ? "dotnet" : "bash", $"\"{program}\" --data \"{Data}\" {options}")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = Root,
        };
        info.Environment["GAME_SERVER"] = ServerUrl;
        // Every run gets its own freshly chosen port in PORT.
        info.Environment["PORT"] = FreePort().ToString();
        using Process process = Process.Start(info);
        string errors = "";
        process.ErrorDataReceived += (s, e) => errors += e.Data + "\n";
        // Stderr is drained asynchronously into errors so the child never stalls on a full error
        // pipe while stdout is read.
        process.BeginErrorReadLine();
        // quit is appended to every command list, so each run ends on its own.
        foreach (string command in commands.Append("quit"))
        {
            process.StandardInput.WriteLine(command);
        }
        // Closing stdin before ReadToEnd means the read returns only once the host has closed its
        // output.
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        Assert.True(process.WaitForExit(120000), "host did not end");
        // Output keeps only the latest run, and Line reads from it.
        Output = output;
        return output;
    }

    /// recorddata.json 里保存的内容
    public JsonData Saved => JsonMapper.ToObject(File.ReadAllText(Path.Combine(Data, "recorddata.json")));

    /// show 打印的某个物体那一行
    public string Line(string name) => Output.Split('\n').FirstOrDefault(l => l.TrimStart().StartsWith(name + " [")) ?? "";
}
