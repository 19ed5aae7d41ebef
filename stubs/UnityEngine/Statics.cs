// Stands in for Unity's static services: Debug (lines to Player.Log), Time (the player's fixed step), Screen,
// Application (the phone's paths under FARM_DATA_DIR), PlayerPrefs (a file there) and SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        static readonly object gate = new object();
        static void Write(string line) { lock (gate) Player.Log?.Invoke(line); }
        static string Text(object m) => m == null ? "Null" : m.ToString();
        public static void Log(object message) => Write(Text(message));
        public static void LogWarning(object message) => Write("[warn] " + Text(message));
        public static void LogError(object message) => Write("[error] " + Text(message));
        // "[error] Type: message" and the top frames of the script's stack.
        public static void LogException(Exception e)
        {
            var s = "[error] " + e.GetType().Name + ": " + e.Message;
            int shown = 0;
            foreach (var f in (e.StackTrace ?? "").Split('\n'))
                if (shown < 3 && !f.Contains(" System.Reflection.") && !f.Contains(" UnityEngine.Engine.") && !f.Contains(" InvokeStub_")) { s += "\n" + f.TrimEnd(); shown++; }
            Write(s);
        }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Time
    {
        public static float deltaTime => Engine.deltaTime;
        public static float time => (float)Engine.now;
    }

    public static class Screen
    {
        internal static int w = 1080, h = 1920;
        public static int width => w;
        public static int height => h;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, WebGLPlayer = 17 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        // The phone: the game takes its Android paths (share sheet, player choice).
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        // FARM_DATA_DIR (read at each use), else a folder in the user's local application data.
        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("FARM_DATA_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ARFarm") : dir;
            }
        }
        // The project's Assets folder, under persistentDataPath, with the Common and Resources folders the game writes into.
        public static string dataPath
        {
            get
            {
                var d = Path.Combine(persistentDataPath, "Assets");
                Directory.CreateDirectory(Path.Combine(d, "Common"));
                Directory.CreateDirectory(Path.Combine(d, "Resources"));
                return d;
            }
        }
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        // The player quits at the end of this frame.
        public static void Quit() => Engine.quitRequested = true;
        // A grey PNG of the screen's size, under persistentDataPath as on the phone.
        public static void CaptureScreenshot(string filename)
        {
            Directory.CreateDirectory(persistentDataPath);
            var t = new Texture2D(Screen.width, Screen.height);
            t.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), t.EncodeToPNG());
        }
    }

    // Kept in PlayerPrefs.xml under persistentDataPath: read on first use, written at every change.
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
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => D.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => D.ContainsKey(key);
        public static void DeleteKey(string key) { if (D.Remove(key)) Save(); }
        public static void DeleteAll() { D.Clear(); Save(); }
        public static void Save()
        {
            var root = new XElement("PlayerPrefs");
            foreach (var kv in D)
                root.Add(new XElement(kv.Value is int ? "int" : kv.Value is float ? "float" : "string", new XAttribute("key", kv.Key), kv.Value is float f ? f.ToString("R") : kv.Value.ToString()));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            new XDocument(root).Save(file);
        }
    }

    public static class SystemInfo
    {
        // Made once and kept in persistentDataPath, as a phone keeps its id.
        public static string deviceUniqueIdentifier
        {
            get
            {
                var f = Path.Combine(Application.persistentDataPath, "device-id");
                if (!File.Exists(f)) { Directory.CreateDirectory(Application.persistentDataPath); File.WriteAllText(f, Guid.NewGuid().ToString("N")); }
                return File.ReadAllText(f).Trim();
            }
        }
    }
}
