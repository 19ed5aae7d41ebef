// Stands in for Unity's rendering objects, which draw nothing but keep what the code sets: Renderer,
// MeshRenderer, LineRenderer, Material (properties by name; .material gives a renderer its own copy), Texture2D
// (pixels kept, real PNG encoding), RenderTexture, Sprite, TextAsset and GL.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [NonSerialized] bool instanced;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        // Its own copy of the material, made on first use (a default one if it has none).
        public Material material
        {
            get
            {
                if (!instanced) sharedMaterial = sharedMaterial == null ? new Material("Default-Material") : new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                instanced = true;
                return sharedMaterial;
            }
            set { sharedMaterial = value; instanced = true; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        public Color startColor = Color.white, endColor = Color.white;
        public float startWidth = 1f, endWidth = 1f;
        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }
        public void SetVertexCount(int count) => positionCount = count;
        public void SetPosition(int index, Vector3 p) => positions[index] = p;
        public Vector3 GetPosition(int index) => positions[index];
        public void SetPositions(Vector3[] p) => Array.Copy(p, positions, Math.Min(p.Length, positions.Length));
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    // Keeps every property set on it, by name.
    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        internal Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name; props = new Dictionary<string, object>(source.props); }
        internal override Object Clone() => new Material(this);
        public Color color { get => props.TryGetValue("_Color", out var c) ? (Color)c : Color.white; set => props["_Color"] = value; }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetFloat(string n, float v) => props[n] = v;
        public float GetFloat(string n) => props.TryGetValue(n, out var v) && v is float f ? f : 0f;
        public void SetTexture(string n, Texture t) => props[n] = t;
        public Texture GetTexture(string n) => props.TryGetValue(n, out var v) ? v as Texture : null;
        public void SetMatrix(string n, Matrix4x4 m) => props[n] = m;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        internal override Object Clone() { var t = (Texture2D)base.Clone(); t.pixels = (Color[])pixels?.Clone(); return t; }
        Color[] P => pixels ?? (pixels = new Color[width * height]);
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) P[y * width + x] = c; }
        public Color GetPixel(int x, int y) => P[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public Color[] GetPixels() => (Color[])P.Clone();
        public void SetPixels(Color[] colors) => Array.Copy(colors, P, Math.Min(colors.Length, P.Length));
        public void Apply() { }
        // Reads the screen, which here is plain grey.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int j = 0; j < source.height; j++) for (int i = 0; i < source.width; i++) SetPixel(destX + i, destY + j, Color.gray);
        }
        // Takes the size from a PNG header; the pixels stay blank.
        public bool LoadImage(byte[] d)
        {
            if (d.Length < 24 || d[1] != 'P' || d[2] != 'N') return false;
            width = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
            height = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
            pixels = null;
            return true;
        }
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++) { var c = GetPixel(x, y); foreach (var f in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)Math.Round(Mathf.Clamp01(f) * 255)); }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", Be(width), Be(height), new byte[] { 8, 6, 0, 0, 0 });
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND");
            return png.ToArray();
        }
        static byte[] Be(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        static void Chunk(Stream s, string type, params byte[][] parts)
        {
            var body = new List<byte>(System.Text.Encoding.ASCII.GetBytes(type));
            foreach (var p in parts) body.AddRange(p);
            uint crc = 0xFFFFFFFFu;
            foreach (var b in body) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1; }
            s.Write(Be(body.Count - 4));
            s.Write(body.ToArray());
            s.Write(Be((int)~crc));
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture) => new Sprite { texture = texture, name = texture.name };
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => new StreamReader(new MemoryStream(data)).ReadToEnd();
        public byte[] bytes => (byte[])data.Clone();
    }

    public static class GL
    {
        public static Matrix4x4 GetGPUProjectionMatrix(Matrix4x4 proj, bool renderIntoTexture) => proj;
    }
}
