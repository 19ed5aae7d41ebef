// Stands in for Unity's WWW (a real HTTP GET, or a file:// read, that completes by the next
// frame so runs are reproducible), the immediate-mode GUI (labels kept for the screen print)
// and the Android Java bridge (a host that records every call).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        static readonly List<WWW> inFlight = new List<WWW>();
        readonly Task<(byte[] body, string error, Dictionary<string, string> headers)> task;
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly int startFrame;
        bool done;
        byte[] body = new byte[0];
        string err;

        public WWW(string url)
        {
            this.url = url;
            startFrame = Engine.frame;
            task = Task.Run(() => Fetch(url, cancel.Token));
            lock (inFlight) inFlight.Add(this);
        }
        static async Task<(byte[], string, Dictionary<string, string>)> Fetch(string url, CancellationToken ct)
        {
            var h = new Dictionary<string, string>();
            try
            {
                if (url.StartsWith("file://"))
                {
                    var path = Uri.UnescapeDataString(url.Substring(7));
                    return File.Exists(path) ? (File.ReadAllBytes(path), null, h) : ((byte[])null, "Couldn't open file " + path, h);
                }
                using (var resp = await http.GetAsync(url, ct))
                {
                    var b = await resp.Content.ReadAsByteArrayAsync();
                    foreach (var kv in resp.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(",", kv.Value);
                    h["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    return resp.IsSuccessStatusCode ? (b, null, h) : (b, (int)resp.StatusCode + " " + resp.ReasonPhrase, h);
                }
            }
            catch (Exception e)
            {
                return (null, e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host", h);
            }
        }

        /// <summary>At each frame's start, requests made in earlier frames are waited for and published.</summary>
        internal static void ResolvePending()
        {
            WWW[] list;
            lock (inFlight) list = inFlight.ToArray();
            foreach (var w in list)
                if (w.startFrame < Engine.frame) w.Finish();
        }
        void Finish()
        {
            if (done) return;
            try
            {
                task.Wait(TimeSpan.FromSeconds(35));
                var (b, e, h) = task.IsCompleted ? task.Result : (null, "Request timeout", new Dictionary<string, string>());
                body = b ?? new byte[0];
                err = e;
                responseHeaders = h;
            }
            catch (AggregateException) { err = "Cannot connect to destination host"; }
            done = true;
            lock (inFlight) inFlight.Remove(this);
        }

        public string url { get; }
        public bool isDone => done;
        public override bool keepWaiting => !done;
        public float progress => done ? 1f : 0f;
        public string error => done ? err : null;
        public byte[] bytes => body;
        public string text => done ? Encoding.UTF8.GetString(body) : "";
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(body); return t; } }
        public void Dispose()
        {
            cancel.Cancel();
            lock (inFlight) inFlight.Remove(this);
        }
        public static string EscapeURL(string s) => Uri.EscapeDataString(s);
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s);
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }
    public class GUIStyle
    {
        public int fontSize;
        public TextAnchor alignment;
        public bool wordWrap;
    }

    /// <summary>Nothing is drawn; the texts of labels and boxes are kept for Player.GuiLabels.</summary>
    public static class GUI
    {
        internal static readonly List<string> labels = new List<string>();
        public static Color color { get; set; } = Color.white;
        public static void Label(Rect position, string text) => labels.Add(text);
        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
        public static void Label(Rect position, GUIContent content) => labels.Add(content?.text);
        public static void Box(Rect position, string text) => labels.Add(text);
        public static bool Button(Rect position, string text) { labels.Add(text); return false; }
    }

    /// <summary>
    /// The phone's Java side: every call is recorded in AndroidJavaObject.Calls ("Class.method(args)") and
    /// logged as "Android: ..."; Host, when set, answers calls, else they return nothing (a new object for
    /// an AndroidJavaObject result, the field's name for a static string).
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> Calls = new List<string>();
        public static Func<AndroidJavaObject, string, object[], Type, object> Host;
        public string ClassName { get; }
        public object[] ConstructorArgs { get; }
        public AndroidJavaObject(string className, params object[] args) { ClassName = className; ConstructorArgs = args; }

        static string Show(object[] args) => string.Join(", ", Array.ConvertAll(args ?? new object[0], a => a is AndroidJavaObject j ? j.ClassName : a is string s ? "\"" + s + "\"" : Convert.ToString(a)));
        object Do(string kind, string member, object[] args, Type ret)
        {
            string line = ClassName + "." + member + (kind == "get" ? "" : "(" + Show(args) + ")");
            Calls.Add(line);
            if (kind == "call") Debug.Log("Android: " + line);
            if (Host != null) return Host(this, member, args, ret);
            if (ret == typeof(AndroidJavaObject)) return new AndroidJavaObject(ClassName + "." + member);
            if (ret == typeof(string) && kind == "get") return member;
            return ret != null && ret.IsValueType ? Activator.CreateInstance(ret) : null;
        }
        public void Call(string methodName, params object[] args) => Do("call", methodName, args, null);
        public T Call<T>(string methodName, params object[] args) => (T)Do("call", methodName, args, typeof(T));
        public void CallStatic(string methodName, params object[] args) => Do("call", methodName, args, null);
        public T CallStatic<T>(string methodName, params object[] args) => (T)Do("call", methodName, args, typeof(T));
        public T Get<T>(string fieldName) => (T)Do("get", fieldName, null, typeof(T));
        public void Set<T>(string fieldName, T val) => Do("set", fieldName, new object[] { val }, null);
        public T GetStatic<T>(string fieldName) => (T)Do("get", fieldName, null, typeof(T));
        public void SetStatic<T>(string fieldName, T val) => Do("set", fieldName, new object[] { val }, null);
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
