// The engine's Instantiate (no Unity API): a deep copy of a hierarchy as Unity makes one.
// A script keeps only what Unity would serialize (public or [SerializeField] fields of serializable
// types); the engine's own components keep all their fields. References inside the copied hierarchy
// point into the copy; runtime listeners and delegates are not copied. The copy wakes once whole.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static partial class Engine
    {
        static readonly Assembly engineAssembly = typeof(Object).Assembly;
        const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static Object Instantiate(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.go;
            if (src == null) { var copy = original.Clone(); copy.name = original.name + "(Clone)"; return copy; }
            Suspend();
            try
            {
                var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                var pairs = new List<(Component, Component)>();
                var root = CloneTree(src, map, pairs);
                foreach (var (s, d) in pairs)
                {
                    if (s is Behaviour sb) ((Behaviour)d).enabledFlag = sb.enabledFlag;
                    CopyFields(s, d, s.GetType(), IsEngineType(s.GetType()), map, 0);
                }
                root.name = src.name + "(Clone)";
                if (parent != null) root.tr.SetParentRaw(parent);
                else { root.tr.position = src.tr.position; root.tr.rotation = src.tr.rotation; }
                return (Object)map[original];
            }
            finally { Resume(); }
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name, false) { tag = src.tag, layer = src.layer, activeSelfFlag = src.activeSelfFlag };
            if (src.tr is RectTransform srt) { g.MakeRect(); ((RectTransform)g.tr).sizeDelta = srt.sizeDelta; }
            g.tr.lp = src.tr.lp; g.tr.lr = src.tr.lr; g.tr.ls = src.tr.ls;
            map[src] = g;
            map[src.tr] = g.tr;
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(nc);
                map[c] = nc;
                pairs.Add((c, nc));
            }
            foreach (var child in src.tr.children) CloneTree(child.go, map, pairs).tr.SetParentRaw(g.tr);
            return g;
        }

        static bool IsEngineType(Type t) => t.Assembly == engineAssembly;

        static void CopyFields(object s, object d, Type type, bool all, Dictionary<object, object> map, int depth)
        {
            for (var t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                {
#pragma warning disable SYSLIB0050 // [NonSerialized] is how Unity scripts opt a field out
                    if (f.IsNotSerialized) continue;
#pragma warning restore SYSLIB0050
                    if (!all && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(f.FieldType, 0))) continue;
                    f.SetValue(d, CopyValue(f.GetValue(s), all || IsEngineType(f.FieldType), map, depth + 1));
                }
        }

        // The field types Unity serializes.
        static bool Serializable(Type t, int depth)
        {
            if (depth > 7) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !IsCollection(t.GetElementType()) && Serializable(t.GetElementType(), depth + 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return !IsCollection(t.GetGenericArguments()[0]) && Serializable(t.GetGenericArguments()[0], depth + 1);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            if (IsEngineType(t)) return t.IsValueType || t == typeof(AnimationCurve) || typeof(UnityEventBase).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false);
            return UserSerializable(t);
        }
        static bool IsCollection(Type t) => t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
        static bool UserSerializable(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");

        static object CopyValue(object v, bool all, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (v is Delegate) return null;
            if (v is UnityEventBase) return Activator.CreateInstance(t, true);
            if (map.TryGetValue(v, out var seen)) return seen;
            if (depth > 10) return all ? v : null;
            if (v is Array a)
            {
                if (a.Rank != 1) return all ? a.Clone() : null;
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = r;
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), all, map, depth + 1), i);
                return r;
            }
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || (all && v is IDictionary)))
            {
                var r = Activator.CreateInstance(t);
                map[v] = r;
                if (v is IDictionary dict)
                    foreach (DictionaryEntry e in dict) ((IDictionary)r)[e.Key] = CopyValue(e.Value, all, map, depth + 1);
                else
                    foreach (var e in (IList)v) ((IList)r).Add(CopyValue(e, all, map, depth + 1));
                return r;
            }
            if (t.IsValueType)
            {
                if (IsEngineType(t) && t.Namespace == "UnityEngine") return v;
                CopyFields(v, v, t, all, map, depth);
                return v;
            }
            if (IsEngineType(t) || UserSerializable(t))
            {
                var r = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                map[v] = r;
                CopyFields(v, r, t, all || IsEngineType(t), map, depth);
                return r;
            }
            return all ? v : null;
        }
    }
}
