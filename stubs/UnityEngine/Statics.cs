// Stands in for Unity's static services: Debug (lines to Player.Log), Time (the player's fixed step),
// Screen, Application (paths, platform, Quit), ScreenCapture, PlayerPrefs (a file under
// persistentDataPath, the folder FARM_DATA_DIR names) and SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    /// <summary>A line each: the message for Log; "Warning: ", "Error: " or "Exception: Type: message" and its top frames for the others.</summary>
    public static class Debug
    {
        static readonly object gate = new object();
        static string Text(object m) => m == null ? "Null" : m.ToString();
        public static bool isDebugBuild => true;
        public static void Log(object message) => Write(LogType.Log, Text(message), "");
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, Text(message), "Warning: ");
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, Text(message), "Error: ");
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => LogException(exception, null);
        public static void LogException(Exception e, Object context)
        {
            var s = e.GetType().Name + ": " + e.Message;
            int shown = 0;
            foreach (var frame in (e.StackTrace ?? "").Split('\n'))
                if (shown < 3 && !frame.Contains(" System.Reflection.") && !frame.Contains(" UnityEngine.Engine.") && !frame.Contains(" InvokeStub_")) { s += "\n" + frame.TrimEnd(); shown++; }
            Write(LogType.Exception, s, "Exception: ");
        }
        public static void Assert(bool condition, object message = null) { if (!condition) Write(LogType.Assert, Text(message ?? "Assertion failed"), "Error: "); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
        public static void Break() { }

        static void Write(LogType type, string message, string prefix)
        {
            lock (gate)
            {
                Player.Log?.Invoke(prefix + message);
                Application.RaiseLog(message, type);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime => Engine.deltaTime;
        public static float time => (float)Engine.now;
        public static float fixedDeltaTime { get => Engine.step * Engine.timeScale; set { } }
        public static float fixedTime => (float)Engine.now;
        public static float unscaledDeltaTime => Engine.step;
        public static float unscaledTime => (float)Engine.unscaledNow;
        public static float smoothDeltaTime => Engine.deltaTime;
        public static float timeScale { get => Engine.timeScale; set => Engine.timeScale = Math.Max(0f, value); }
        public static int frameCount => Engine.frame;
        public static float realtimeSinceStartup => (float)Engine.unscaledNow;
        public static float timeSinceLevelLoad => (float)(Engine.now - Engine.levelLoadTime);
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public static class Screen
    {
        internal static int w = 1920, h = 1080;
        public static int width => w;
        public static int height => h;
        public static float dpi => 160f;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static bool fullScreen { get; set; } = true;
        public static void SetResolution(int width, int height, bool fullscreen) { w = width; h = height; }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20
    }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        internal static RuntimePlatform plat = RuntimePlatform.Android;
        public static RuntimePlatform platform => plat;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => plat == RuntimePlatform.Android || plat == RuntimePlatform.IPhonePlayer;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>The folder of the built program.</summary>
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        /// <summary>The folder FARM_DATA_DIR names, read at each use; else one in the user's local application data.</summary>
        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("FARM_DATA_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ARFarm") : dir;
            }
        }
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        public static string temporaryCachePath => Path.Combine(Path.GetTempPath(), "ARFarm");
        public static string productName => "ARFarm";
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        /// <summary>The player quits at the end of this frame.</summary>
        public static void Quit() => Engine.quitRequested = true;
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        public static void CaptureScreenshot(string filename) => ScreenCapture.CaptureScreenshot(filename);

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string m, LogType t) => logMessageReceived?.Invoke(m, "", t);
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a grey PNG of the screen's size; a relative name is under persistentDataPath, as on a phone.</summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(Application.persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var t = new Texture2D(Screen.width, Screen.height);
            t.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            File.WriteAllBytes(path, t.EncodeToPNG());
        }
    }

    /// <summary>Kept in PlayerPrefs.xml under Application.persistentDataPath, written at every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string file;
        static Dictionary<string, object> D
        {
            get
            {
                string f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.xml");
                if (data != null && file == f) return data;
                data = new Dictionary<string, object>();
                file = f;
                if (File.Exists(f))
                    foreach (var e in XDocument.Load(f).Root.Elements())
                        data[(string)e.Attribute("key")] = e.Name == "int" ? int.Parse(e.Value) : e.Name == "float" ? (object)float.Parse(e.Value) : e.Value;
                return data;
            }
        }
        internal static void Unload() => data = null;
        static void Set(string key, object v) { D[key] = v; Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => D.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => D.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => D.ContainsKey(key);
        public static void DeleteKey(string key) { if (D.Remove(key)) Save(); }
        public static void DeleteAll() { D.Clear(); Save(); }
        public static void Save()
        {
            var root = new XElement("PlayerPrefs");
            foreach (var kv in D)
                root.Add(new XElement(kv.Value is int ? "int" : kv.Value is float ? "float" : "string", new XAttribute("key", kv.Key),
                    kv.Value is float f ? f.ToString("R") : kv.Value.ToString()));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            new XDocument(root).Save(file);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "0123456789abcdef0123456789abcdef";
        public static string deviceModel => "Stand-in Phone";
        public static string deviceName => "phone";
        public static string operatingSystem => "Android OS 8.0.0 / API-26";
        public static bool supportsGyroscope => false;
    }
    public static class Handheld { public static void Vibrate() { } }
}
