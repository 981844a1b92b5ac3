// Stand-in for Unity's static services: Debug, Application, PlayerPrefs, Screen, Time, Random, SystemInfo.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Debug
    {
        static void Out(string s) { Console.Out.WriteLine(s); Console.Out.Flush(); }
        static string Str(object m) { return m == null ? "Null" : m.ToString(); }
        /// <summary>
        /// Always true here, unlike Unity, which returns false in a non-development player build.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Out(Str(message)); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Out("Warning: " + Str(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Out("Error: " + Str(message)); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception)
        {
            Out("Exception: " + exception.GetType().Name + ": " + exception.Message);
            Console.Error.WriteLine(exception);
            Console.Error.Flush();
        }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
        public static void Break() { }
    }

    public static class Application
    {
        static string Dir(string sub)
        {
            var d = Path.Combine(Runtime.RunFolder ?? Path.Combine(Path.GetTempPath(), "standin-run"), sub);
            Directory.CreateDirectory(d);
            return d;
        }
        // As on Android: the storage root (here sdcard/), then Android/data/<package>/files.
        public static string persistentDataPath { get { return Dir("sdcard/Android/data/app/files"); } }
        public static string dataPath { get { return Dir("data"); } }
        public static string streamingAssetsPath { get { return Dir("streaming"); } }
        public static string temporaryCachePath { get { return Dir("cache"); } }
        /// <summary>
        /// Fixed to Android in this stub, unlike Unity, which reports the platform the player
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string version { get { return "1.0"; } }
        public static void Quit() { Runtime.Quit = true; Debug.Log("Application.Quit"); }
        /// <summary>
        /// Only logs the URL here, unlike Unity, which hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> d;
        static string FilePath { get { return Path.Combine(Runtime.RunFolder ?? Path.GetTempPath(), "playerprefs.txt"); } }
        static Dictionary<string, object> D
        {
            get
            {
                if (d != null) return d;
                d = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var p in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                    {
                        var v = Uri.UnescapeDataString(p[2]);
                        d[Uri.UnescapeDataString(p[0])] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return d;
            }
        }
        static T Get<T>(string key, T def) { object v; return D.TryGetValue(key, out v) && v is T ? (T)v : def; }
        /// <summary>
        /// Every write is flushed to the file at once here, unlike Unity, which keeps changes in
        /// memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value) { D[key] = value; Save(); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return D.ContainsKey(key); }
        public static void DeleteKey(string key) { D.Remove(key); Save(); }
        public static void DeleteAll() { D.Clear(); Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, D.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t"
                + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))).ToArray());
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }
        public static float dpi { get { return 420f; } }
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static int sleepTimeout { get; set; }
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
    }

    public static class Time
    {
        internal static double t, rt, levelStart;
        public static float time { get { return (float)t; } }
        public static float timeSinceLevelLoad { get { return (float)(t - levelStart); } }
        public static float unscaledTime { get { return (float)rt; } }
        public static float realtimeSinceStartup { get { return (float)rt; } }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// Returns the raw frame delta with no smoothing, unlike Unity, which averages recent frame
        /// times.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get; set; } = Runtime.FrameTime;
        public static float fixedTime { get { return time; } }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Random
    {
        /// <summary>
        /// A fixed seed makes every run give the same sequence unless InitState is called, unlike
        /// Unity, which seeds its generator differently at each start.
        /// </summary>
        static System.Random r = new System.Random(12345);
        public static void InitState(int seed) { r = new System.Random(seed); }
        public static float value { get { return (float)r.NextDouble(); } }
        public static int Range(int min, int max) { return max <= min ? min : r.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)r.NextDouble() * (max - min); }
        public static Vector2 insideUnitCircle
        {
            get { var a = r.NextDouble() * Math.PI * 2; var d = Math.Sqrt(r.NextDouble()); return new Vector2((float)(Math.Cos(a) * d), (float)(Math.Sin(a) * d)); }
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A constant string in this stub, unlike Unity, which derives the identifier from the
        /// device.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return "standin-device-0001"; } }
        public static string deviceModel { get { return "StandIn Phone"; } }
        public static string deviceName { get { return "StandIn"; } }
        public static string operatingSystem { get { return "Android OS 9 / API-28"; } }
        public static int systemMemorySize { get { return 4096; } }
        public static int processorCount { get { return 8; } }
    }
}
