// Stands in for Unity's prefab assets: the one small text format that Resources/**/*.prefab files are
// written in, and its reader. Not a Unity API.
//
//   # A line starting with '#' is a comment; blank lines are skipped.
//   Farm tag=Untagged pos=0,0,0 | Animator defaultState=Empty boolStates=shake:NormalBendShake
//     Lands
//       Land0 tag=FarmLand layer=Water pos=-1,0,1 | BoxCollider size=1,0.1,1 | MeshRenderer sharedMaterial=LandNormal
//       Rope Start active=false
//     Panel | RectTransform anchorMin=0,0 anchorMax=1,1 sizeDelta=0,0 | Text text="30 %" | Image sprite=ui/bar
//
// One object a line. Its depth is its indentation (a tab counts as four spaces): a line indented more
// than the one above is its child. The file has one root.
// A line is: NAME [key=value ...] [| Component key=value ...]...
//   NAME may hold spaces; it ends at the first key=value or '|'.
//   The object's own keys: tag, layer (a number or a layer name), active (true/false), and its local
//   pos, rot (Euler degrees) and scale.
//   A component is its type's name (short, or full when two share it), then values for its fields or
//   properties by name, set in the order written (for a RectTransform: anchors before anchoredPosition).
//   A RectTransform turns the object's Transform into one. Components a type requires come with it.
// Values: numbers, true/false, enum names; vectors, quaternions (as Euler angles), rects and colours as
//   comma-separated numbers (a colour may also be #RRGGBB or #RRGGBBAA); an AnimationCurve as keys
//   "time,value[,inTangent,outTangent]" separated by ';'; text in "quotes" (\" \\ \n) when it holds a
//   space or '|'; arrays and lists as items separated by ';'; an empty value (key=) is null.
//   A reference to an object of the same file is its path from the root, starting with '/':
//   /Farm/Lands/Land0 (a component-typed field gets that object's component of its type).
//   Any other reference (Sprite, Texture2D, Material, AudioClip, another prefab...) is a Resources path.
// Only what the code looks up or adds behaviour to needs a line; a script keeps, on Instantiate, only
// the fields Unity would serialize (public or [SerializeField]).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class PrefabFile
    {
        /// <summary>Reads a prefab text into a GameObject asset: outside any scene, never woken, ready to Instantiate.</summary>
        public static GameObject Parse(string text, string sourceName)
        {
            var stack = new List<(int indent, GameObject go)>();
            var values = new List<(Component c, string key, string value, int line)>();
            GameObject root = null;
            var lines = (text ?? "").Replace("\r", "").Split('\n');
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n];
                string body = line.TrimStart(' ', '\t');
                if (body.Length == 0 || body[0] == '#') continue;
                int indent = 0;
                foreach (char ch in line) { if (ch == ' ') indent++; else if (ch == '\t') indent += 4; else break; }
                void Error(string m) => Debug.LogError("prefab " + sourceName + " line " + (n + 1) + ": " + m);

                var segments = Split(body, '|');
                var tokens = Split(segments[0], ' ', '\t');
                var nameParts = new List<string>();
                int k = 0;
                for (; k < tokens.Count && KeyAt(tokens[k]) < 0; k++) nameParts.Add(Unquote(tokens[k]));
                var g = new GameObject(string.Join(" ", nameParts), true);
                while (stack.Count > 0 && stack[stack.Count - 1].indent >= indent) stack.RemoveAt(stack.Count - 1);
                if (stack.Count > 0) g.tr.SetParentRaw(stack[stack.Count - 1].go.tr);
                else if (root == null) root = g;
                else { Error("a second root, '" + g.name + "': it is left out"); continue; }
                stack.Add((indent, g));

                for (; k < tokens.Count; k++)
                {
                    int eq = KeyAt(tokens[k]);
                    if (eq < 0) { Error("'" + tokens[k] + "' is not key=value"); continue; }
                    string key = tokens[k].Substring(0, eq), v = Unquote(tokens[k].Substring(eq + 1));
                    try { SetObjectKey(g, key, v); }
                    catch (Exception e) { Error(key + ": " + e.Message); }
                }
                for (int s = 1; s < segments.Count; s++)
                {
                    var ct = Split(segments[s], ' ', '\t');
                    if (ct.Count == 0) continue;
                    var type = ComponentType(ct[0]);
                    if (type == null) { Error("no component type named " + ct[0]); continue; }
                    var c = g.AddComponent(type);
                    if (c == null) continue;
                    for (int i = 1; i < ct.Count; i++)
                    {
                        int eq = KeyAt(ct[i]);
                        if (eq < 0) Error("'" + ct[i] + "' is not key=value");
                        else values.Add((c, ct[i].Substring(0, eq), Unquote(ct[i].Substring(eq + 1)), n + 1));
                    }
                }
            }
            if (root == null) { Debug.LogError("prefab " + sourceName + ": no object in it"); return null; }
            foreach (var (c, key, v, line) in values)
            {
                try { SetMember(c, key, v, root); }
                catch (Exception e) { Debug.LogError("prefab " + sourceName + " line " + line + ": " + c.GetType().Name + "." + key + ": " + (e.InnerException ?? e).Message); }
            }
            return root;
        }

        static void SetObjectKey(GameObject g, string key, string v)
        {
            switch (key)
            {
                case "tag": g.tag = v; break;
                case "layer":
                    int layer = int.TryParse(v, out int li) ? li : LayerMask.NameToLayer(v);
                    if (layer < 0 || layer > 31) throw new FormatException("no layer named " + v);
                    g.layer = layer;
                    break;
                case "active": g.activeSelfFlag = ParseBool(v); break;
                case "pos": case "position": g.tr.lp = (Vector3)Value(v, typeof(Vector3), null); break;
                case "rot": case "rotation": g.tr.lr = (Quaternion)Value(v, typeof(Quaternion), null); break;
                case "scale": g.tr.ls = (Vector3)Value(v, typeof(Vector3), null); break;
                default: throw new FormatException("unknown object key (tag, layer, active, pos, rot, scale)");
            }
        }

        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static void SetMember(object target, string key, string raw, GameObject root)
        {
            for (int pass = 0; pass < 2; pass++)
            {
                var cmp = pass == 0 ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
                for (var t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                {
                    foreach (var p in t.GetProperties(All | BindingFlags.DeclaredOnly))
                        if (string.Equals(p.Name, key, cmp) && p.CanWrite && p.GetIndexParameters().Length == 0)
                        { p.SetValue(target, Value(raw, p.PropertyType, root)); return; }
                    foreach (var f in t.GetFields(All | BindingFlags.DeclaredOnly))
                        if (string.Equals(f.Name, key, cmp))
                        { f.SetValue(target, Value(raw, f.FieldType, root)); return; }
                }
            }
            throw new MissingMemberException("no field or property of that name");
        }

        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static float F(string s) => float.Parse(s.Trim(), NumberStyles.Float, Inv);
        static float[] Fs(string v, int min)
        {
            var p = v.Split(',');
            if (p.Length < min) throw new FormatException("'" + v + "' needs " + min + " numbers");
            return Array.ConvertAll(p, F);
        }
        static bool ParseBool(string v) => v == "1" || (v != "0" && bool.Parse(v));

        /// <summary>Converts a written value to the member's type.</summary>
        internal static object Value(string v, Type t, GameObject root)
        {
            if (t == typeof(string)) return v;
            if (v.Length == 0 && !t.IsValueType) return null;
            if (t == typeof(bool)) return ParseBool(v);
            if (t.IsEnum) return Enum.Parse(t, v, true);
            if (t.IsPrimitive) return Convert.ChangeType(double.Parse(v, NumberStyles.Float, Inv), t, Inv);
            if (t == typeof(Vector2)) { var a = Fs(v, 2); return new Vector2(a[0], a[1]); }
            if (t == typeof(Vector3)) { var a = Fs(v, 2); return new Vector3(a[0], a[1], a.Length > 2 ? a[2] : 0); }
            if (t == typeof(Vector4)) { var a = Fs(v, 4); return new Vector4(a[0], a[1], a[2], a[3]); }
            if (t == typeof(Rect)) { var a = Fs(v, 4); return new Rect(a[0], a[1], a[2], a[3]); }
            if (t == typeof(Quaternion)) { var a = Fs(v, 3); return a.Length == 4 ? new Quaternion(a[0], a[1], a[2], a[3]) : Quaternion.Euler(a[0], a[1], a[2]); }
            if (t == typeof(Color) || t == typeof(Color32))
            {
                Color c;
                if (v.StartsWith("#"))
                {
                    uint x = uint.Parse(v.Substring(1), NumberStyles.HexNumber);
                    if (v.Length == 7) x = x << 8 | 0xFF;
                    c = new Color32((byte)(x >> 24), (byte)(x >> 16), (byte)(x >> 8), (byte)x);
                }
                else { var a = Fs(v, 3); c = new Color(a[0], a[1], a[2], a.Length > 3 ? a[3] : 1f); }
                return t == typeof(Color) ? (object)c : (Color32)c;
            }
            if (t == typeof(LayerMask)) return (LayerMask)(int.TryParse(v, out int m) ? m : LayerMask.GetMask(v.Split(',')));
            if (t == typeof(AnimationCurve))
                return new AnimationCurve(Array.ConvertAll(v.Split(';'), e => { var a = Fs(e, 2); return a.Length >= 4 ? new Keyframe(a[0], a[1], a[2], a[3]) : new Keyframe(a[0], a[1]); }));
            if (t.IsArray)
            {
                var items = v.Split(';');
                var r = Array.CreateInstance(t.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) r.SetValue(Value(items[i].Trim(), t.GetElementType(), root), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var item in v.Split(';')) r.Add(Value(item.Trim(), t.GetGenericArguments()[0], root));
                return r;
            }
            if (typeof(Object).IsAssignableFrom(t)) return Reference(v, t, root);
            throw new FormatException("values of type " + t.Name + " cannot be written");
        }

        static Object Reference(string v, Type t, GameObject root)
        {
            if (v.StartsWith("/"))
            {
                var parts = v.Substring(1).Split(new[] { '/' }, 2);
                Transform tr = root == null || parts[0] != root.name ? null : parts.Length > 1 ? root.tr.Find(parts[1]) : root.tr;
                if (tr == null) throw new FormatException("no object " + v + " in this file");
                if (t == typeof(GameObject)) return tr.go;
                if (t.IsAssignableFrom(typeof(Transform)) || t == typeof(RectTransform)) return tr;
                return tr.go.GetComponent(t) ?? throw new FormatException(v + " has no " + t.Name);
            }
            var asset = Resources.Load(v, t);
            if (asset == null) throw new FormatException("no " + t.Name + " at Resources path '" + v + "'");
            return asset;
        }

        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        static bool referencesLoaded;
        /// <summary>A component type by full or short name; on a clash the game's own type, then the first by full name.</summary>
        internal static Type ComponentType(string name)
        {
            if (typeCache.TryGetValue(name, out var found)) return found;
            if (!referencesLoaded)
            {
                referencesLoaded = true;
                var entry = Assembly.GetEntryAssembly();
                if (entry != null)
                    foreach (var a in entry.GetReferencedAssemblies())
                        if (!Skip(a.Name)) try { Assembly.Load(a); } catch (Exception) { }
            }
            var matches = new List<Type>();
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (Skip(asm.GetName().Name)) continue;
                Type[] ts;
                try { ts = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types; }
                foreach (var t in ts)
                    if (t != null && (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition)
                        matches.Add(t);
            }
            matches.Sort((a, b) =>
            {
                int ra = a.FullName == name ? 0 : a.Assembly != typeof(Object).Assembly ? 1 : 2, rb = b.FullName == name ? 0 : b.Assembly != typeof(Object).Assembly ? 1 : 2;
                return ra != rb ? ra.CompareTo(rb) : string.CompareOrdinal(a.FullName, b.FullName);
            });
            return typeCache[name] = matches.Count > 0 ? matches[0] : null;
        }
        static bool Skip(string asm) => asm.StartsWith("System") || asm.StartsWith("Microsoft") || asm == "netstandard" || asm == "mscorlib" || asm.StartsWith("xunit") || asm.StartsWith("testhost");

        // ---- tokens ----
        /// <summary>Splits on the separators outside "quotes"; empty pieces are dropped.</summary>
        static List<string> Split(string s, params char[] seps)
        {
            var r = new List<string>();
            var cur = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (quoted && c == '\\' && i + 1 < s.Length) { cur.Append(c).Append(s[++i]); continue; }
                if (c == '"') quoted = !quoted;
                if (!quoted && Array.IndexOf(seps, c) >= 0) { if (cur.ToString().Trim().Length > 0) r.Add(cur.ToString().Trim()); cur.Clear(); continue; }
                cur.Append(c);
            }
            if (cur.ToString().Trim().Length > 0) r.Add(cur.ToString().Trim());
            return r;
        }
        static int KeyAt(string token)
        {
            if (token.StartsWith("\"")) return -1;
            int i = token.IndexOf('=');
            int q = token.IndexOf('"');
            return i > 0 && (q < 0 || i < q) ? i : -1;
        }
        static string Unquote(string v)
        {
            if (v.Length < 2 || v[0] != '"' || v[v.Length - 1] != '"') return v;
            var s = new StringBuilder();
            for (int i = 1; i < v.Length - 1; i++)
            {
                char c = v[i];
                if (c == '\\' && i + 1 < v.Length - 1)
                {
                    char e = v[++i];
                    s.Append(e == 'n' ? '\n' : e == 't' ? '\t' : e);
                }
                else s.Append(c);
            }
            return s.ToString();
        }
    }
}
