// Stand-in for the game's server (the one NetInterface and TestData post to): HTTP on 127.0.0.1 only,
// answering the game's two POST requests from data.json beside the program, and serving the
// neighbours' avatar picture (GET /avatar.png, a blank PNG beside the program).
//   dotnet run --project stubs/server -- [--port 9200]
// Tests run it in-process: GameServer.Start(port).
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

public static class GameServer
{
    static JsonObject m_data;
    static byte[] m_avatar;
    static string m_baseUrl;

    static readonly JsonSerializerOptions m_jsonOptions = new JsonSerializerOptions
    {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };

    /// <summary>
    /// Starts listening on http://127.0.0.1:port/ on a background thread and returns the base URL.
    /// </summary>
    public static string Start(int port)
    {
        string dir = Path.GetDirectoryName(typeof(GameServer).Assembly.Location);
        m_data = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "data.json"), Encoding.UTF8)).AsObject();
        m_avatar = File.ReadAllBytes(Path.Combine(dir, "avatar.png"));
        m_baseUrl = "http://127.0.0.1:" + port;
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(m_baseUrl + "/");
        listener.Start();
        Thread thread = new Thread(() =>
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        });
        thread.IsBackground = true;
        thread.Start();
        return m_baseUrl;
    }

    static void Handle(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        Console.WriteLine("server: " + context.Request.HttpMethod + " " + path);
        // The game's body (timestamp, _sign, content, random_str) is not checked.
        JsonNode payload;
        if (path == "/game_one/info")
        {
            JsonObject dynamicData = new JsonObject();
            dynamicData["data"] = Robots();
            JsonObject info = new JsonObject();
            info["list"] = m_data["list"].DeepClone();
            info["dynamic"] = dynamicData;
            payload = info;
        }
        else if (path == "/game_one/user/visit")
        {
            JsonArray robots = Robots();
            JsonNode one = robots[Random.Shared.Next(robots.Count)];
            robots.Remove(one);
            payload = one;
        }
        else if (path == "/avatar.png")
        {
            Send(context.Response, 200, "image/png", m_avatar);
            return;
        }
        else
        {
            Send(context.Response, 404, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("not found"));
            return;
        }
        JsonObject answer = new JsonObject();
        answer["code"] = 200;
        answer["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        answer["message"] = "ok";
        answer["data"] = payload;
        answer["request_id"] = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        Send(context.Response, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(answer.ToJsonString(m_jsonOptions)));
    }

    /// <summary>The robots of data.json, each with heat_img pointing at this server's avatar.</summary>
    static JsonArray Robots()
    {
        JsonArray robots = m_data["robots"].DeepClone().AsArray();
        foreach (JsonNode robot in robots)
        {
            robot["heat_img"] = m_baseUrl + "/avatar.png";
        }
        return robots;
    }

    static void Send(HttpListenerResponse response, int status, string contentType, byte[] body)
    {
        response.StatusCode = status;
        response.ContentType = contentType;
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
        response.Close();
    }
}

static class ServerProgram
{
    static void Main(string[] args)
    {
        int port = 9200;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--port")
            {
                port = int.Parse(args[i + 1]);
            }
        }
        Console.WriteLine("server: listening on " + GameServer.Start(port));
        // Runs in the background: serve until the process is killed.
        Thread.Sleep(Timeout.Infinite);
    }
}
