// Stands in for Unity's prefab assets (not a Unity API): the text format of Resources/**/*.prefab and its reader.
//
//   # comment
//   Farm tag=Untagged pos=0,0,0
//     Land0 tag=FarmLand layer=Water active=false pos=1,0,2 rot=0,90,0 scale=1,1,1 [BoxCollider size=1,0.1,1] [MeshRenderer sharedMaterial=farmcommon/LandNormal]
//     Title [Text text="Hello farm"] [Image sprite=foodatlas/Apple color=1,1,1,0.5]
//     Fish [FishAnimation fishTexs=fish/a,fish/b] [Animator states=shake:NormalBendShake|Empty]
//
// One object a line, its depth by indentation (two spaces a level); one root; blank and # lines skipped.
// A line: Name, then the object's keys, then components in brackets. The name may hold spaces.
// Object keys (all local): tag, layer (a number or a layer name), active, pos, rot (Euler degrees), scale.
// [Type key=value ...]: a component by its type's simple name (UnityEngine, UnityEngine.UI, Vuforia or the
// game's), added with what it requires; [RectTransform ...] turns the Transform into one. Each key sets a public
// (or [SerializeField]) field or property of that name.
// Values: text ("quoted" when it holds spaces or ']'), numbers, true/false, enum names; Vector2/3 and Color as
// comma-separated numbers; an asset (Sprite, Texture2D, Material, AudioClip, a prefab GameObject...) by its
// Resources path; an array or list of assets or numbers comma-separated.
// [Animator states=b:OnState|OffState;...]: while bool b is on the current state is OnState, else OffState (see Animator).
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
        // A GameObject asset: in no scene, never woken, to be Instantiated.
        public static GameObject Parse(string text, string sourceName)
        {
            var stack = new List<(int indent, GameObject go)>();
            GameObject root = null;
            var lines = text.Replace("\r", "").Split('\n');
            for (int n = 0; n < lines.Length; n++)
            {
                string body = lines[n].TrimStart(' ', '\t');
                if (body.Length == 0 || body[0] == '#') continue;
                int indent = lines[n].Length - body.Length;
                var tokens = Tokens(body);
                var name = new List<string>();
                int k = 0;
                for (; k < tokens.Count && tokens[k] != "[" && tokens[k].IndexOf('=') < 0; k++) name.Add(Unquote(tokens[k]));
                var g = new GameObject(string.Join(" ", name), true);
                while (stack.Count > 0 && stack[stack.Count - 1].indent >= indent) stack.RemoveAt(stack.Count - 1);
                if (stack.Count > 0) g.tr.SetParentRaw(stack[stack.Count - 1].go.tr);
                else if (root == null) root = g;
                else { Debug.LogError("prefab " + sourceName + " line " + (n + 1) + ": a second root"); continue; }
                stack.Add((indent, g));
                Component c = null;
                for (; k < tokens.Count; k++)
                {
                    string t = tokens[k];
                    try
                    {
                        if (t == "[") c = g.AddComponent(ComponentType(tokens[++k]) ?? throw new FormatException("no component type " + tokens[k]));
                        else if (t == "]") c = null;
                        else if (c == null) SetObjectKey(g, t.Substring(0, t.IndexOf('=')), Unquote(t.Substring(t.IndexOf('=') + 1)));
                        else SetMember(c, t.Substring(0, t.IndexOf('=')), Unquote(t.Substring(t.IndexOf('=') + 1)));
                    }
                    catch (Exception e) { Debug.LogError("prefab " + sourceName + " line " + (n + 1) + ": " + t + ": " + (e.InnerException ?? e).Message); }
                }
            }
            return root;
        }

        static void SetObjectKey(GameObject g, string key, string v)
        {
            switch (key)
            {
                case "tag": g.tag = v; break;
                case "layer": g.layer = int.TryParse(v, out int l) ? l : LayerMask.NameToLayer(v) >= 0 ? LayerMask.NameToLayer(v) : throw new FormatException("no layer " + v); break;
                case "active": g.activeSelfFlag = bool.Parse(v); break;
                case "pos": g.tr.lp = (Vector3)Value(v, typeof(Vector3)); break;
                case "rot": g.tr.lr = Quaternion.Euler((Vector3)Value(v, typeof(Vector3))); break;
                case "scale": g.tr.ls = (Vector3)Value(v, typeof(Vector3)); break;
                default: throw new FormatException("unknown key");
            }
        }

        static void SetMember(object target, string key, string raw)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var p = t.GetProperty(key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(target, Value(raw, p.PropertyType)); return; }
                var f = t.GetField(key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null && (f.IsPublic || f.IsDefined(typeof(SerializeField)))) { f.SetValue(target, Value(raw, f.FieldType)); return; }
            }
            throw new MissingMemberException("no public field or property of that name");
        }

        static float[] Floats(string v) => Array.ConvertAll(v.Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
        static object Value(string v, Type t)
        {
            if (t == typeof(string)) return v;
            if (t == typeof(bool)) return bool.Parse(v);
            if (t.IsEnum) return Enum.Parse(t, v, true);
            if (t.IsPrimitive) return Convert.ChangeType(double.Parse(v, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
            if (t == typeof(Vector2)) { var a = Floats(v); return new Vector2(a[0], a[1]); }
            if (t == typeof(Vector3)) { var a = Floats(v); return new Vector3(a[0], a[1], a.Length > 2 ? a[2] : 0); }
            if (t == typeof(Color)) { var a = Floats(v); return new Color(a[0], a[1], a[2], a.Length > 3 ? a[3] : 1f); }
            if (typeof(Object).IsAssignableFrom(t)) return Resources.Load(v, t) ?? throw new FormatException("no " + t.Name + " at Resources path " + v);
            var e = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (e == null) throw new FormatException("cannot write a " + t.Name);
            var items = v.Length == 0 ? new string[0] : v.Split(',');
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
            foreach (var item in items) list.Add(Value(item.Trim(), e));
            if (!t.IsArray) return list;
            var arr = Array.CreateInstance(e, list.Count);
            list.CopyTo(arr, 0);
            return arr;
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        // By simple (or full) name, across the loaded assemblies; the game's own type wins a clash.
        static Type ComponentType(string name)
        {
            if (types.TryGetValue(name, out var found)) return found;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var an = asm.GetName().Name;
                if (an.StartsWith("System") || an.StartsWith("Microsoft") || an.StartsWith("xunit")) continue;
                Type[] ts;
                try { ts = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types; }
                foreach (var t in ts)
                    if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract
                        && (found == null || found.Assembly == typeof(Object).Assembly)) found = t;
            }
            return types[name] = found;
        }

        // Words, quoted strings and the brackets of component groups.
        static List<string> Tokens(string s)
        {
            var r = new List<string>();
            var cur = new StringBuilder();
            bool q = false;
            void Flush() { if (cur.Length > 0) r.Add(cur.ToString()); cur.Clear(); }
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (q && c == '\\' && i + 1 < s.Length) { cur.Append(c).Append(s[++i]); continue; }
                if (c == '"') q = !q;
                if (!q && (c == ' ' || c == '\t')) { Flush(); continue; }
                if (!q && (c == '[' || c == ']')) { Flush(); r.Add(c.ToString()); continue; }
                cur.Append(c);
            }
            Flush();
            return r;
        }
        static string Unquote(string v)
        {
            int i = v.IndexOf('"');
            if (i < 0 || v.Length < 2 || v[v.Length - 1] != '"') return v;
            var s = new StringBuilder(v.Substring(0, i));
            for (i++; i < v.Length - 1; i++)
                s.Append(v[i] == '\\' && i + 1 < v.Length - 1 ? (v[++i] == 'n' ? '\n' : v[i]) : v[i]);
            return s.ToString();
        }
    }
}
