// Stand-in for the game's server (the one NetInterface and TestData post to): HTTP on 127.0.0.1 only,
// answering the game's three POST requests from data.json beside the program, and serving the
// neighbours' avatar picture (GET /avatar.png, a blank PNG made here).
//   dotnet run --project stubs/server -- [--port 9200]
// Tests can run it in-process: GameServer.Start(port) / GameServer.Stop().
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

public static class GameServer
{
    static readonly object m_lock = new object();
    static HttpListener m_listener;
    static Thread m_thread;
    static string m_baseUrl;
    static JsonObject m_data;
    static byte[] m_avatar;

    static readonly JsonSerializerOptions m_jsonOptions = new JsonSerializerOptions
    {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };

    /// <summary>
    /// Starts listening on http://127.0.0.1:port/ on a background thread and returns the base URL
    /// ("http://127.0.0.1:PORT"). Port 0 picks a free port. When already running, returns the
    /// running server's base URL.
    /// </summary>
    public static string Start(int port)
    {
        lock (m_lock)
        {
            if (m_listener != null)
            {
                return m_baseUrl;
            }
            m_data = LoadData();
            if (m_avatar == null)
            {
                m_avatar = BlankPng(8, 8);
            }
            if (port == 0)
            {
                port = FreePort();
            }
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            m_listener = listener;
            m_baseUrl = "http://127.0.0.1:" + port;
            m_thread = new Thread(() => Serve(listener));
            m_thread.IsBackground = true;
            m_thread.Name = "GameServer";
            m_thread.Start();
            return m_baseUrl;
        }
    }

    public static void Stop()
    {
        HttpListener listener;
        Thread thread;
        lock (m_lock)
        {
            listener = m_listener;
            thread = m_thread;
            m_listener = null;
            m_thread = null;
            m_baseUrl = null;
        }
        if (listener == null)
        {
            return;
        }
        try
        {
            listener.Stop();
            listener.Close();
        }
        catch (Exception)
        {
        }
        if (thread != null)
        {
            thread.Join(2000);
        }
    }

    static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    static JsonObject LoadData()
    {
        string path = Path.Combine(AppContext.BaseDirectory, "data.json");
        if (!File.Exists(path))
        {
            // A host that loads this assembly from elsewhere: look beside the assembly itself.
            string dir = Path.GetDirectoryName(typeof(GameServer).Assembly.Location);
            if (!string.IsNullOrEmpty(dir))
            {
                path = Path.Combine(dir, "data.json");
            }
        }
        return JsonNode.Parse(File.ReadAllText(path, Encoding.UTF8)).AsObject();
    }

    static void Serve(HttpListener listener)
    {
        string baseUrl = m_baseUrl;
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                break; // stopped
            }
            ThreadPool.QueueUserWorkItem(_ => Handle(context, baseUrl));
        }
    }

    static void Handle(HttpListenerContext context, string baseUrl)
    {
        HttpListenerRequest request = context.Request;
        HttpListenerResponse response = context.Response;
        string method = request.HttpMethod;
        string path = request.Url.AbsolutePath;
        Console.WriteLine("server: " + method + " " + path);
        try
        {
            // The game's body (timestamp, _sign, content, random_str) is not checked; read it to the end.
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                reader.ReadToEnd();
            }

            if (path == "/game_one/info" || path == "/game_one/user/visit" || path == "/game_one/user/dynamic")
            {
                if (method != "POST")
                {
                    Send(response, 405, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("method not allowed"));
                    return;
                }
                JsonNode payload;
                if (path == "/game_one/info")
                {
                    JsonObject dynamicData = new JsonObject();
                    dynamicData["data"] = Robots(baseUrl);
                    JsonObject info = new JsonObject();
                    info["list"] = m_data["list"].DeepClone();
                    info["dynamic"] = dynamicData;
                    payload = info;
                }
                else if (path == "/game_one/user/visit")
                {
                    JsonArray robots = Robots(baseUrl);
                    JsonNode one = robots[Random.Shared.Next(robots.Count)];
                    robots.Remove(one);
                    payload = one;
                }
                else
                {
                    JsonObject dyn = new JsonObject();
                    dyn["list"] = Robots(baseUrl);
                    payload = dyn;
                }
                JsonObject answer = new JsonObject();
                answer["code"] = 200;
                answer["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                answer["message"] = "ok";
                answer["data"] = payload;
                answer["request_id"] = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
                Send(response, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(answer.ToJsonString(m_jsonOptions)));
            }
            else if (path == "/avatar.png")
            {
                if (method != "GET" && method != "HEAD")
                {
                    Send(response, 405, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("method not allowed"));
                    return;
                }
                Send(response, 200, "image/png", m_avatar);
            }
            else
            {
                Send(response, 404, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("not found"));
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("server: error " + e.Message);
            try
            {
                Send(response, 500, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("error"));
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>The robots of data.json, each with heat_img pointing at this server's avatar.</summary>
    static JsonArray Robots(string baseUrl)
    {
        JsonArray robots = m_data["robots"].DeepClone().AsArray();
        foreach (JsonNode robot in robots)
        {
            robot["heat_img"] = baseUrl + "/avatar.png";
        }
        return robots;
    }

    static void Send(HttpListenerResponse response, int status, string contentType, byte[] body)
    {
        response.StatusCode = status;
        response.ContentType = contentType;
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
        response.OutputStream.Close();
        response.Close();
    }

    #region PNG

    /// <summary>A fully transparent RGBA PNG of the given size.</summary>
    public static byte[] BlankPng(int width, int height)
    {
        MemoryStream png = new MemoryStream();
        png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);

        byte[] ihdr = new byte[13];
        WriteBigEndian(ihdr, 0, (uint)width);
        WriteBigEndian(ihdr, 4, (uint)height);
        ihdr[8] = 8;  // bit depth
        ihdr[9] = 6;  // colour type RGBA
        ihdr[10] = 0; // compression
        ihdr[11] = 0; // filter
        ihdr[12] = 0; // no interlace
        WriteChunk(png, "IHDR", ihdr);

        // Each row: filter byte 0, then width * 4 zero bytes (transparent black).
        byte[] raw = new byte[height * (1 + width * 4)];
        MemoryStream compressed = new MemoryStream();
        using (ZLibStream z = new ZLibStream(compressed, CompressionLevel.Optimal, true))
        {
            z.Write(raw, 0, raw.Length);
        }
        WriteChunk(png, "IDAT", compressed.ToArray());
        WriteChunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void WriteChunk(Stream stream, string type, byte[] data)
    {
        byte[] head = new byte[8];
        WriteBigEndian(head, 0, (uint)data.Length);
        byte[] typeBytes = Encoding.ASCII.GetBytes(type);
        Array.Copy(typeBytes, 0, head, 4, 4);
        stream.Write(head, 0, 8);
        stream.Write(data, 0, data.Length);

        uint crc = 0xFFFFFFFFu;
        crc = Crc32Update(crc, typeBytes);
        crc = Crc32Update(crc, data);
        byte[] tail = new byte[4];
        WriteBigEndian(tail, 0, crc ^ 0xFFFFFFFFu);
        stream.Write(tail, 0, 4);
    }

    static uint[] m_crcTable;

    static uint Crc32Update(uint crc, byte[] bytes)
    {
        if (m_crcTable == null)
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            m_crcTable = table;
        }
        for (int i = 0; i < bytes.Length; i++)
        {
            crc = m_crcTable[(crc ^ bytes[i]) & 0xFF] ^ (crc >> 8);
        }
        return crc;
    }

    static void WriteBigEndian(byte[] buffer, int offset, uint value)
    {
        buffer[offset] = (byte)(value >> 24);
        buffer[offset + 1] = (byte)(value >> 16);
        buffer[offset + 2] = (byte)(value >> 8);
        buffer[offset + 3] = (byte)value;
    }

    #endregion
}

static class ServerProgram
{
    static int Main(string[] args)
    {
        int port = 9200;
        for (int i = 0; i < args.Length; i++)
        {
            string arg = args[i];
            string value = null;
            if (arg == "--port" && i + 1 < args.Length)
            {
                value = args[++i];
            }
            else if (arg.StartsWith("--port="))
            {
                value = arg.Substring("--port=".Length);
            }
            else
            {
                Console.Error.WriteLine("usage: GameServer [--port PORT]");
                return 2;
            }
            if (!int.TryParse(value, out port) || port < 0 || port > 65535)
            {
                Console.Error.WriteLine("server: bad port " + value);
                return 2;
            }
        }
        string url = GameServer.Start(port);
        Console.WriteLine("server: listening on " + url);
        // Runs in the background with no usable standard input: serve until the process is killed.
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }
}
