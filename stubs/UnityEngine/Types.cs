// Stand-in for the Unity engine (UnityEngine): value types (Vector2/3/4, Color, Rect), assets
// (Texture2D, Sprite, Material, AudioClip), Inspector attributes, and the static services Debug,
// Time, Screen, Application, Random and Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new Vector2(0, 0);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
    }

    public struct Vector3 : IEquatable<Vector3>
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public Vector3(float x, float y) : this(x, y, 0) { }

        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public bool Equals(Vector3 o) => x == o.x && y == o.y && z == o.z;
        public override bool Equals(object o) => o is Vector3 v && Equals(v);
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public struct Vector4
    {
        public float x, y, z, w;

        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white => new Color(1, 1, 1, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public sealed class Texture2D : Texture
    {
        internal byte[] data = Array.Empty<byte>();

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Keeps the bytes; a PNG's size is read from its IHDR header.
        public bool LoadImage(byte[] bytes)
        {
            data = bytes ?? Array.Empty<byte>();
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G'
                && data[12] == 'I' && data[13] == 'H' && data[14] == 'D' && data[15] == 'R')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            // A JPEG keeps its old width and height, unlike Unity, which decodes the image and
            // resizes the texture to it.
            return data.Length >= 2 && data[0] == 0xFF && data[1] == 0xD8; // JPEG: size unknown here
        }

        internal Texture2D Copy() => new Texture2D(width, height) { name = name, data = data };
    }

    public sealed class Sprite : Object
    {
        internal Texture2D texture;
        internal Rect rect;
        internal Vector2 pivot;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name ?? "" };
    }

    // Records the values set on it.
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetVector(string name, Vector4 value) => vectors[name] = value;
    }

    public sealed class AudioClip : Object { }

    // Debug.Log goes to standard output; errors and exceptions to standard error.
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message == null ? "Null" : message.ToString());
        public static void LogError(object message) => Console.Error.WriteLine(message);
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }

    // Simulated time: every Engine.Frame() is deltaTime long.
    public static class Time
    {
        /// <summary>
        /// A fixed 0.02 seconds, unlike Unity, where it is the measured length of the previous
        /// frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 750 by 1334 that callers may set, unlike Unity, where width and height are
        /// read-only and give the real screen size.
        /// </summary>
        public static int width { get; set; } = 750;
        public static int height { get; set; } = 1334;
    }

    public static class Application
    {
        static string data, persistent;

        public static string dataPath { get => data ?? Path.GetFullPath("Assets"); set => data = value; }

        public static string persistentDataPath
        {
            get { var p = persistent ?? Path.GetFullPath("data"); Directory.CreateDirectory(p); return p; }
            set => persistent = value;
        }

        public static int targetFrameRate { get; set; } = -1;

        public static void Quit() => Engine.QuitRequested = true;

        /// <summary>
        /// Only prints the address, unlike Unity, which opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL " + url);
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max); // max exclusive
    }

    // Reads Application.dataPath/Resources; a GameObject "prefab" is an empty asset named after the path.
    public static class Resources
    {
        static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg" };
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject))
            {
                // A prefab is made for any path, even one with no asset, unlike Unity, which
                // returns null there.
                if (!cache.TryGetValue("prefab:" + path, out var prefab))
                    cache["prefab:" + path] = prefab = new GameObject(path.Split('/').Last(), null) { isAsset = true };
                return (T)prefab;
            }
            // Sprite, AudioClip and other types that are not a Texture2D or a base of it give null
            // here, unlike Unity, which loads them.
            if (!typeof(T).IsAssignableFrom(typeof(Texture2D))) return null;
            var file = imageExtensions.Select(e => Path.Combine(Application.dataPath, "Resources", path + e)).FirstOrDefault(File.Exists);
            return file == null ? null : (T)(Object)LoadTexture(file);
        }

        // The images in that folder, sorted by file name.
        public static Object[] LoadAll(string path)
        {
            var dir = Path.Combine(Application.dataPath, "Resources", path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir)
                .Where(f => imageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal)
                .Select(f => (Object)LoadTexture(f)).ToArray();
        }

        static Texture2D LoadTexture(string file)
        {
            if (cache.TryGetValue(file, out var o)) return (Texture2D)o;
            var t = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(file) };
            t.LoadImage(File.ReadAllBytes(file));
            cache[file] = t;
            return t;
        }
    }
}
