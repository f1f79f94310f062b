// Stand-in for Unity's value types and static services (UnityEngine): vectors, colours, Mathf, Random,
// Time, Screen, Input, Application, Debug, PlayerPrefs. Only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        /// <summary>
        /// Compares exactly, while Unity's Vector2 == also treats nearly equal vectors as equal.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override bool Equals(object o) => o is Vector2 v && v == this;
        public override int GetHashCode() => HashCode.Combine(x, y);
        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public static Vector3 MoveTowards(Vector3 a, Vector3 b, float d)
        {
            Vector3 to = b - a;
            float m = to.magnitude;
            return m <= d || m == 0 ? b : a + to / m * d;
        }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && v == this;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static bool operator ==(Color x, Color y) => Math.Abs(x.r - y.r) + Math.Abs(x.g - y.g) + Math.Abs(x.b - y.b) + Math.Abs(x.a - y.a) < 1e-4f;
        public static bool operator !=(Color x, Color y) => !(x == y);
        public override bool Equals(object o) => o is Color c && c == this;
        public override int GetHashCode() => HashCode.Combine(r, g, b, a);
        public override string ToString() => $"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})";
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Abs(float f) => Math.Abs(f);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Clamp01(float v) => Math.Clamp(v, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        internal static System.Random rng = new System.Random();
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>
        /// NextDouble stays below 1, so max itself is never returned, while Unity's float Range can
        /// return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Always a fixed portrait size in this stub, while Unity reports the actual screen or
        /// window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Input
    {
        internal static bool down;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 can report a press in this stub, while Unity reports the other buttons
        /// too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
    }

    public static class Application
    {
        /// <summary>The folder that holds Resources/: the repository root, found upward from the running program.</summary>
        public static string dataPath { get; } = FindDataPath();
        /// <summary>
        /// Settable and placed under the temp folder here, while Unity's is a read-only folder for
        /// the app.
        /// </summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "Program-persistent");
        /// <summary>
        /// Only writes the URL to the log, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        static string FindDataPath()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, "Resources")) && File.Exists(Path.Combine(dir.FullName, "Program.csproj")))
                    return dir.FullName;
            return Directory.GetCurrentDirectory();
        }
    }

    public static class Debug
    {
        /// <summary>Every line also goes here, so a test can read the log.</summary>
        public static readonly List<string> lines = new List<string>();
        static void Write(string s) { lines.Add(s); Console.WriteLine(s); }
        public static void Log(object message) => Write(message?.ToString());
        public static void LogWarning(object message) => Write("Warning: " + message);
        /// <summary>
        /// Writes only the inner exception when there is one, while Unity logs the exception it is
        /// given.
        /// </summary>
        public static void LogException(Exception e) => Write("Error: " + (e.InnerException ?? e));
    }

    /// <summary>Kept in memory and written as JSON to persistentDataPath/PlayerPrefs.json by Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> data;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, JsonElement> Data => data ??= System.IO.File.Exists(File)
            ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File))
            : new Dictionary<string, JsonElement>();
        static void Set(string key, object v) => Data[key] = JsonSerializer.SerializeToElement(v);
        public static void SetInt(string key, int v) => Set(key, v);
        public static void SetFloat(string key, float v) => Set(key, v);
        public static void SetString(string key, string v) => Set(key, v);
        public static int GetInt(string key, int d = 0) => Data.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : d;
        public static float GetFloat(string key, float d = 0) => Data.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : d;
        public static string GetString(string key, string d = "") => Data.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.String ? e.GetString() : d;
        public static void DeleteKey(string key) => Data.Remove(key);
        public static void DeleteAll() { Data.Clear(); Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Data));
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
}
