// Stands in for Unity's WWW (a real HTTP GET, or a file:// read, done by the next frame so runs repeat), the
// immediate-mode GUI (labels kept for the screen print) and the Android Java bridge (a host that records calls).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        static readonly List<WWW> inFlight = new List<WWW>();
        readonly Task<(byte[] body, string error)> task;
        readonly int startFrame;
        byte[] body = new byte[0];
        string err;
        public WWW(string url)
        {
            startFrame = Engine.frame;
            task = Task.Run(() => Fetch(url));
            lock (inFlight) inFlight.Add(this);
        }
        static async Task<(byte[], string)> Fetch(string url)
        {
            try
            {
                if (url.StartsWith("file://")) return (File.ReadAllBytes(Uri.UnescapeDataString(url.Substring(7))), null);
                using (var resp = await http.GetAsync(url))
                    return (await resp.Content.ReadAsByteArrayAsync(), resp.IsSuccessStatusCode ? null : (int)resp.StatusCode + " " + resp.ReasonPhrase);
            }
            catch (Exception e) { return (null, e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host"); }
        }
        // At a frame's start, the requests of earlier frames are waited for and their answers published.
        internal static void ResolvePending()
        {
            WWW[] list;
            lock (inFlight) list = inFlight.FindAll(w => w.startFrame < Engine.frame).ToArray();
            foreach (var w in list)
            {
                var (b, e) = w.task.Result;
                w.body = b ?? new byte[0];
                w.err = e;
                w.isDone = true;
                lock (inFlight) inFlight.Remove(w);
            }
        }
        public bool isDone { get; private set; }
        public override bool keepWaiting => !isDone;
        public string error => isDone ? err : null;
        public string text => isDone ? Encoding.UTF8.GetString(body) : "";
        public void Dispose() { lock (inFlight) inFlight.Remove(this); }
    }

    public class GUIStyle { }
    // Draws nothing; the texts are kept for Player.GuiLabels.
    public static class GUI
    {
        internal static readonly List<string> labels = new List<string>();
        public static void Label(Rect position, string text) => labels.Add(text);
        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
    }

    // The phone's Java side: each call is recorded in Calls ("Class.method(args)") and logged as "Android: ...";
    // an AndroidJavaObject result is a new object named after the call, a static string field gives its name.
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> Calls = new List<string>();
        public string ClassName { get; }
        public AndroidJavaObject(string className, params object[] args) { ClassName = className; }
        object Do(string member, object[] args, Type ret)
        {
            string line = ClassName + "." + member + (args == null ? "" : "(" + string.Join(", ", Array.ConvertAll(args, a => a is AndroidJavaObject j ? j.ClassName : a is string s ? "\"" + s + "\"" : Convert.ToString(a))) + ")");
            Calls.Add(line);
            Debug.Log("Android: " + line);
            return ret == typeof(AndroidJavaObject) ? new AndroidJavaObject(ClassName + "." + member) : ret == typeof(string) ? member : ret != null && ret.IsValueType ? Activator.CreateInstance(ret) : null;
        }
        public void Call(string methodName, params object[] args) => Do(methodName, args, null);
        public T Call<T>(string methodName, params object[] args) => (T)Do(methodName, args, typeof(T));
        public T CallStatic<T>(string methodName, params object[] args) => (T)Do(methodName, args, typeof(T));
        public T GetStatic<T>(string fieldName) => (T)Do(fieldName, null, typeof(T));
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
