// Stands in for Unity's Resources: assets read from the Resources folder beside the program,
// a path naming a file without its extension. A .prefab file gives a GameObject (see PrefabFile); .txt, .xml and
// .json a TextAsset; any other file is a placeholder giving a blank Sprite, Texture2D (sized from a PNG header),
// Material or AudioClip (timed from a WAV header) named after the file. No file, null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            string key = type.Name + "|" + path;
            if (cache.TryGetValue(key, out var o) && o) return o;
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? ""), name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            bool wantsPrefab = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            foreach (var file in Directory.GetFiles(dir, name + ".*", new EnumerationOptions { MatchCasing = MatchCasing.CaseInsensitive }))
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                bool prefab = ext == ".prefab", text = ext == ".txt" || ext == ".xml" || ext == ".json";
                if (prefab != wantsPrefab || text != (type == typeof(TextAsset))) continue;
                return cache[key] = Make(file, path, name, type);
            }
            return null;
        }
        static Object Make(string file, string path, string name, Type type)
        {
            if (type == typeof(GameObject)) return PrefabFile.Parse(File.ReadAllText(file), name);
            if (typeof(Component).IsAssignableFrom(type)) return (Load(path, typeof(GameObject)) as GameObject)?.GetComponent(type);
            if (type == typeof(TextAsset)) return new TextAsset(File.ReadAllBytes(file)) { name = name };
            if (type == typeof(Sprite)) return Sprite.Create(Load<Texture2D>(path));
            if (type == typeof(Material)) return new Material(name);
            var bytes = File.ReadAllBytes(file);
            if (type == typeof(AudioClip))
            {
                // The data chunk's size over the byte rate of the fmt chunk.
                int at = bytes.Length > 44 ? System.Text.Encoding.ASCII.GetString(bytes).IndexOf("data") : -1;
                return new AudioClip { name = name, length = at > 0 ? BitConverter.ToInt32(bytes, at + 4) / (float)Math.Max(1, BitConverter.ToInt32(bytes, 28)) : 0f };
            }
            var t = new Texture2D(1, 1) { name = name };
            t.LoadImage(bytes);
            return t;
        }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }
}
