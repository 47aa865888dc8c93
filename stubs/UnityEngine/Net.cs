// Stand-in for the Unity engine (UnityEngine): networking (WWW, WWWForm, UnityWebRequest), done
// synchronously with real HTTP or file:// (a failure sets error, never throws), and the Android
// bridge (AndroidJavaClass calls static methods of the C# class of that name;
// com.unity3d.player.UnityPlayer.UnitySendMessage queues a SendMessage for the next frame).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;

namespace UnityEngine
{
    static class Http
    {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false, ConnectTimeout = TimeSpan.FromSeconds(5) })
        { Timeout = TimeSpan.FromSeconds(30) };

        // The response body; error is null on success.
        internal static byte[] Send(string url, string method, byte[] body, List<KeyValuePair<string, string>> headers, out string error)
        {
            error = null;
            try
            {
                var uri = new Uri(url, UriKind.Absolute);
                if (uri.IsFile) return File.ReadAllBytes(uri.LocalPath);
                using var request = new HttpRequestMessage(new HttpMethod(method ?? "GET"), uri);
                if (body != null) request.Content = new ByteArrayContent(body);
                foreach (var h in headers ?? new List<KeyValuePair<string, string>>())
                {
                    if (!h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) { request.Headers.TryAddWithoutValidation(h.Key, h.Value); continue; }
                    request.Content ??= new ByteArrayContent(Array.Empty<byte>());
                    request.Content.Headers.Remove("Content-Type");
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", h.Value);
                }
                using var response = client.Send(request);
                using var stream = new MemoryStream();
                response.Content.ReadAsStream().CopyTo(stream);
                if (!response.IsSuccessStatusCode) error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                return stream.ToArray();
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
                return Array.Empty<byte>();
            }
        }
    }

    public class WWW : IDisposable
    {
        readonly string url;
        readonly byte[] data;

        // The request is done when the constructor returns.
        public WWW(string url)
        {
            this.url = url;
            data = Http.Send(url, "GET", null, null, out var e);
            error = e;
        }

        public string error { get; }

        public bool isDone => true;

        public string text => Encoding.UTF8.GetString(data);

        // A new texture from the bytes, named after the URL's file name.
        public Texture2D texture
        {
            get
            {
                string n = "";
                try { n = Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath); } catch (Exception) { }
                var t = new Texture2D(8, 8) { name = n };
                t.LoadImage(data);
                return t;
            }
        }

        public void Dispose() { }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));

        internal byte[] data => Encoding.UTF8.GetBytes(string.Join("&",
            fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? ""))));
    }

    public class AsyncOperation : YieldInstruction { }

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject { }

    // className is the full name of a C# class standing in for the Java one.
    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly Type type;

        public AndroidJavaClass(string className)
        {
            type = FindType(className) ?? throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }

        public void CallStatic(string methodName, params object[] args) => Call(methodName, args);

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            var r = Call(methodName, args);
            if (r == null) return default;
            if (!Engine.TryConvert(r, typeof(ReturnType), out var v))
                throw new AndroidJavaException("cannot convert the result of " + methodName + " to " + typeof(ReturnType).Name);
            return (ReturnType)v;
        }

        object Call(string name, object[] args)
        {
            args ??= Array.Empty<object>();
            foreach (var m in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                var ps = m.GetParameters();
                if (m.Name != name || ps.Length != args.Length) continue;
                var converted = new object[args.Length];
                bool ok = true;
                for (int i = 0; i < ps.Length && ok; i++) ok = Engine.TryConvert(args[i], ps[i].ParameterType, out converted[i]);
                if (!ok) continue;
                try { return m.Invoke(null, converted); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + type.FullName + "." + name + " with " + args.Length + " arguments");
        }

        // Among the loaded assemblies, then the not yet loaded *.dll files beside the program.
        static Type FindType(string name)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = a.GetType(name);
                if (t != null) return t;
            }
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                try
                {
                    var an = AssemblyName.GetAssemblyName(file);
                    if (AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == an.Name)) continue;
                    var t = Assembly.LoadFrom(file).GetType(name);
                    if (t != null) return t;
                }
                catch (Exception) { }
            }
            return null;
        }
    }
}

namespace UnityEngine.Networking
{
    public sealed class UnityWebRequestAsyncOperation : AsyncOperation { }

    public abstract class UploadHandler { internal byte[] payload; }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { payload = data; }
    }

    public abstract class DownloadHandler
    {
        internal byte[] bytes = Array.Empty<byte>();

        public string text => Encoding.UTF8.GetString(bytes);
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequest
    {
        readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        readonly string url, method;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UploadHandler uploadHandler { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public string error { get; private set; }

        public void SetRequestHeader(string name, string value) => headers.Add(new KeyValuePair<string, string>(name, value));

        // Performs the request right here; the operation is already done.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var body = Http.Send(url, method, uploadHandler?.payload, headers, out var e);
            error = e;
            if (downloadHandler != null) downloadHandler.bytes = body;
            return new UnityWebRequestAsyncOperation();
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var r = new UnityWebRequest(uri, "POST") { uploadHandler = new UploadHandlerRaw(formData.data), downloadHandler = new DownloadHandlerBuffer() };
            r.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            return r;
        }
    }
}

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        // Queues GameObject.Find(objectName).SendMessage(methodName, message) for the next frame.
        public static void UnitySendMessage(string objectName, string methodName, string message) =>
            UnityEngine.Engine.QueueMessage(objectName, methodName, message);
    }
}
