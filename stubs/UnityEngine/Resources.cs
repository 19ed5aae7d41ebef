// Stands in for Unity's Resources: assets read from the Resources folder beside the built program
// (Player.ResourcesPath). A path names a file without its extension. .prefab files are read by
// PrefabFile into a GameObject; .txt/.xml/.json/.csv/.bytes give a TextAsset; any other file is a
// placeholder giving a blank Sprite, Texture2D (sized from a PNG/JPEG header), Material, AudioClip
// (timed from a WAV header) or Font named after the file. A path with no file gives null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] textExt = { ".txt", ".xml", ".json", ".csv", ".bytes", ".html", ".htm", ".yaml", ".yml", ".md", ".fnt" };
        static readonly string[] audioExt = { ".wav", ".mp3", ".ogg", ".aif", ".aiff" };
        internal static void ClearCache() => cache.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            var type = systemTypeInstance ?? typeof(Object);
            bool wantsPrefab = typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type);
            foreach (var file in Files(path))
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                bool prefab = ext == ".prefab", text = Array.IndexOf(textExt, ext) >= 0;
                if (prefab && (wantsPrefab || type == typeof(Object)))
                {
                    var g = (GameObject)Cached("prefab", file, () => PrefabFile.Parse(File.ReadAllText(file), Path.GetFileNameWithoutExtension(file)));
                    if (g == null) return null;
                    return typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : g;
                }
                if (prefab || wantsPrefab) continue;
                if (text && type.IsAssignableFrom(typeof(TextAsset)))
                    return Cached("text", file, () => new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) });
                if (text) continue;
                var asset = Placeholder(file, type == typeof(Object) ? Guess(ext) : type);
                if (asset != null) return asset;
            }
            return null;
        }
        static Type Guess(string ext) => Array.IndexOf(audioExt, ext) >= 0 ? typeof(AudioClip) : ext == ".mat" ? typeof(Material) : typeof(Texture2D);

        /// <summary>The files under the Resources folder whose name without extension is the path's last part.</summary>
        static IEnumerable<string> Files(string path)
        {
            string rel = path.Replace('\\', '/').Trim('/');
            string dir = Path.Combine(root, Path.GetDirectoryName(rel) ?? ""), name = Path.GetFileName(rel);
            if (!Directory.Exists(dir)) yield break;
            var all = Directory.GetFiles(dir);
            Array.Sort(all, (a, b) => Rank(a).CompareTo(Rank(b)));
            foreach (var f in all) if (Path.GetFileNameWithoutExtension(f) == name) yield return f;
            foreach (var f in all) if (Path.GetFileNameWithoutExtension(f) != name && string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) yield return f;
        }
        static int Rank(string f) { var e = Path.GetExtension(f).ToLowerInvariant(); return e == ".prefab" ? 0 : Array.IndexOf(textExt, e) >= 0 ? 1 : 2; }

        static Object Cached(string kind, string file, Func<Object> make)
        {
            string key = kind + "|" + file;
            if (cache.TryGetValue(key, out var o) && !o.destroyed) return o;
            return cache[key] = make();
        }

        static Object Placeholder(string file, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            if (type == typeof(Sprite))
                return Cached("sprite", file, () =>
                {
                    var t = (Texture2D)Placeholder(file, typeof(Texture2D));
                    var s = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
                    s.name = name;
                    return s;
                });
            if (type == typeof(Texture2D) || type == typeof(Texture))
                return Cached("texture", file, () =>
                {
                    var t = new Texture2D(1, 1) { name = name };
                    try { if (new FileInfo(file).Length > 0) t.LoadImage(File.ReadAllBytes(file)); } catch (IOException) { }
                    return t;
                });
            if (type == typeof(Material)) return Cached("material", file, () => new Material(name));
            if (type == typeof(AudioClip)) return Cached("audio", file, () => ClipFrom(File.ReadAllBytes(file), name));
            if (type == typeof(Font)) return Cached("font", file, () => new Font(name));
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
                return Cached(type.FullName, file, () => { var o = (Object)Activator.CreateInstance(type); o.name = name; return o; });
            return null;
        }

        /// <summary>A clip named so, its length read from a WAV header if the bytes hold one.</summary>
        internal static AudioClip ClipFrom(byte[] d, string name)
        {
            var c = new AudioClip { name = name };
            if (d != null && d.Length >= 44 && d[0] == 'R' && d[1] == 'I' && d[2] == 'F' && d[3] == 'F')
            {
                int channels = 1, rate = 44100, bits = 16;
                for (int i = 12; i + 8 <= d.Length;)
                {
                    int size = BitConverter.ToInt32(d, i + 4);
                    string id = System.Text.Encoding.ASCII.GetString(d, i, 4);
                    if (id == "fmt ") { channels = BitConverter.ToInt16(d, i + 10); rate = BitConverter.ToInt32(d, i + 12); bits = BitConverter.ToInt16(d, i + 22); }
                    if (id == "data")
                    {
                        c.channels = channels; c.frequency = rate;
                        c.samples = size / Math.Max(1, channels * bits / 8);
                        c.length = (float)c.samples / rate;
                        break;
                    }
                    i += 8 + size + (size & 1);
                }
            }
            return c;
        }

        public static T[] LoadAll<T>(string path) where T : Object => Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o);
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        /// <summary>Every asset of the type in the folder (and below), or the one the path names.</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string rel = (path ?? "").Replace('\\', '/').Trim('/');
            string dir = Path.Combine(root, rel);
            var l = new List<Object>();
            if (Directory.Exists(dir))
            {
                var files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                var seen = new HashSet<string>();
                foreach (var f in files)
                {
                    string r = Path.GetRelativePath(root, f).Replace('\\', '/');
                    r = r.Substring(0, r.Length - Path.GetExtension(r).Length);
                    if (!seen.Add(r)) continue;
                    var o = Load(r, systemTypeInstance);
                    if (o != null) l.Add(o);
                }
            }
            else
            {
                var o = Load(path, systemTypeInstance);
                if (o != null) l.Add(o);
            }
            return l.ToArray();
        }
        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var r = new ResourceRequest { value = Load(path, type) };
            r.Complete();
            return r;
        }
        public static T GetBuiltinResource<T>(string path) where T : Object
        {
            var t = Activator.CreateInstance(typeof(T), true) as T;
            if (t != null) t.name = Path.GetFileNameWithoutExtension(path);
            return t;
        }
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var k in new List<string>(cache.Keys)) if (ReferenceEquals(cache[k], assetToUnload)) cache.Remove(k);
        }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
    }
}
