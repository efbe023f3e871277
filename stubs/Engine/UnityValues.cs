// Stand-in for Unity's value types and static services (UnityEngine): vectors, colours, Mathf,
// Time, Random, Debug, PlayerPrefs (in memory), Application, Resources, Screen and Input.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y) : this(x, y, 0f) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static float Distance(Vector3 a, Vector3 b) { var d = a - b; return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float k) { return new Vector3(a.x * k, a.y * k, a.z * k); }
        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 v && v == this; }
        public override int GetHashCode() { return (x, y, z).GetHashCode(); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Quaternion
    {
        internal Vector3 euler;
        public static Quaternion identity { get { return new Quaternion(); } }
        /// <summary>
        /// Euler keeps the angles as given, so eulerAngles returns (0, 0, -90) unchanged, whereas
        /// Unity stores a rotation and reads back angles from 0 to 360, here (0, 0, 270).
        /// </summary>
        public static Quaternion Euler(Vector3 angles) { return new Quaternion { euler = angles }; }
        public Vector3 eulerAngles { get { return euler; } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
        public static bool operator !=(Color x, Color y) { return !(x == y); }
        public override bool Equals(object o) { return o is Color c && c == this; }
        public override int GetHashCode() { return (r, g, b, a).GetHashCode(); }
        public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Bounds
    {
        public Vector3 size;
        /// <summary>
        /// The centre is dropped in this stub; Unity's Bounds keeps it.
        /// </summary>
        public Bounds(Vector3 center, Vector3 size) { this.size = size; }
    }

    public struct Hash128
    {
        internal string value;
        public override string ToString() { return value ?? "00000000000000000000000000000000"; }
    }

    public struct Mathf
    {
        public const float Rad2Deg = 57.29578f;
        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int i) { return Math.Abs(i); }
        public static float Asin(float f) { return (float)Math.Asin(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Round(float f) { return (float)Math.Round(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 1/60 s per frame here, whereas Unity measures real frame time; time advances
        /// with Player.Frame and realtimeSinceStartup follows it, not the wall clock.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        public static float fixedDeltaTime { get { return 1f / 60f; } }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get { return time; } }
        internal static void Advance() { time += deltaTime; }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static float value { get { return (float)rng.NextDouble(); } }
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public sealed class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only, so values are lost when the process ends, whereas Unity stores them
        /// on disk.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { lock (values) return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { lock (values) return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { lock (values) values[key] = value; }
        public static void SetString(string key, string value) { lock (values) values[key] = value; }
        public static bool HasKey(string key) { lock (values) return values.ContainsKey(key); }
        public static void DeleteAll() { lock (values) values.Clear(); }
    }

    public static class Application
    {
        public static readonly List<string> openedUrls = new List<string>();
        public static readonly List<string> evaluated = new List<string>();
        public static bool isWebPlayer { get { return false; } }
        public static int targetFrameRate { get; set; }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string persistentDataPath
        {
            get
            {
                // A folder under the temporary path here, rather than Unity's per-application data
                // folder.
                var dir = Path.Combine(Path.GetTempPath(), "game-data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static void OpenURL(string url) { openedUrls.Add(url); }
        public static void ExternalEval(string script) { evaluated.Add(script); }
        /// <summary>
        /// Loads nothing; the operation only completes after ten frames.
        /// </summary>
        public static AsyncOperation LoadLevelAdditiveAsync(string level) { return new AsyncOperation(10); }
    }

    public sealed class Resources
    {
        /// <summary>
        /// Prefabs and art are not part of the code: a texture comes from a blank image under the
        /// Resources folder beside the program, anything else is a blank placeholder object named after the path.
        /// A host may register what a prefab holds with Register.
        /// </summary>
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        public static void Register(string path, Object asset) { registered[path] = asset; }

        public static Object Load(string path)
        {
            if (registered.TryGetValue(path, out var asset)) return asset;
            var image = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (File.Exists(image)) return new Texture2D(File.ReadAllBytes(image)) { name = path };
            // A missing path gives a placeholder object here, whereas Unity's Resources.Load
            // returns null.
            var placeholder = GameObject.Asset(path);
            registered[path] = placeholder;
            return placeholder;
        }
    }

    public sealed class Screen
    {
        static int w = Setting("SCREEN_WIDTH", 1280), h = Setting("SCREEN_HEIGHT", 720);
        static int Setting(string name, int fallback) { return int.TryParse(Environment.GetEnvironmentVariable(name), out var v) ? v : fallback; }
        public static int width { get { return w; } }
        public static int height { get { return h; } }
        public static int sleepTimeout { get; set; }
        /// <summary>
        /// The new size applies at once here, whereas Unity switches resolution when the current
        /// frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { w = width; h = height; }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, LeftArrow, RightArrow, KeypadEnter }

    public sealed class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        /// <summary>The host presses (or releases) a key for the next frame.</summary>
        public static void Press(KeyCode key, bool release = false) { (release ? up : down).Add(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}
