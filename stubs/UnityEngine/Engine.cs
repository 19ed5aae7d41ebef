// The engine's inside (no Unity API): the live objects, the script lifecycle (Awake, OnEnable, Start,
// OnDisable, OnDestroy), messages called by name, and destruction at the frame's end.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The methods a script type answers, found once per type, private ones and base classes' too.</summary>
    internal sealed class Messages
    {
        internal sealed class Msg { public MethodInfo m; public int n; }
        public Msg Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, OnGUI,
            OnApplicationPause, OnApplicationFocus, OnApplicationQuit,
            OnTriggerEnter, OnTriggerStay, OnTriggerExit, OnCollisionEnter, OnCollisionStay, OnCollisionExit;
        static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string, int), MethodInfo> found = new Dictionary<(Type, string, int), MethodInfo>();

        public static Messages For(Type t)
        {
            if (cache.TryGetValue(t, out var m)) return m;
            m = new Messages();
            foreach (var f in typeof(Messages).GetFields())
                if (f.FieldType == typeof(Msg))
                {
                    var mi = Find(t, f.Name, f.Name.StartsWith("OnTrigger") || f.Name.StartsWith("OnCollision") || f.Name.StartsWith("OnApplicationP") || f.Name.StartsWith("OnApplicationF") ? 1 : 0);
                    if (mi != null) f.SetValue(m, new Msg { m = mi, n = mi.GetParameters().Length });
                }
            return cache[t] = m;
        }

        /// <summary>The most derived instance method of that name taking at most maxParams parameters.</summary>
        public static MethodInfo Find(Type t, string name, int maxParams)
        {
            var key = (t, name, maxParams);
            if (found.TryGetValue(key, out var r)) return r;
            for (var k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(object); k = k.BaseType)
            {
                foreach (var mi in k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= maxParams) { r = mi; break; }
                if (r != null) break;
            }
            return found[key] = r;
        }
    }

    internal static partial class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<Canvas> canvases = new List<Canvas>();

        static int suspended;
        static readonly List<GameObject> pending = new List<GameObject>();

        internal static void AddObject(GameObject g)
        {
            g.sceneData = creationScene ?? activeScene;
            objects.Add(g);
            if (suspended > 0) pending.Add(g);
        }
        internal static void Register(Component c)
        {
            switch (c)
            {
                case MonoBehaviour mb: behaviours.Add(mb); break;
                case Camera cam: cameras.Add(cam); break;
                case Collider col: colliders.Add(col); break;
                case Rigidbody rb: bodies.Add(rb); break;
                case Canvas cv: canvases.Add(cv); break;
            }
        }
        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i < objects.Count; i++) if (!objects[i].destroyed) yield return objects[i];
        }
        internal static List<GameObject> Subtree(GameObject g)
        {
            var l = new List<GameObject>();
            void Walk(Transform t) { l.Add(t.go); foreach (var c in t.children) Walk(c); }
            Walk(g.tr);
            return l;
        }
        internal static void MoveToEnd(GameObject g)
        {
            if (g.isAsset) return;
            objects.Remove(g);
            objects.Add(g);
        }
        internal static int RootIndex(GameObject g)
        {
            int i = 0;
            foreach (var o in LiveObjects())
                if (o.tr.parentT == null && o.SceneOf == g.SceneOf) { if (o == g) return i; i++; }
            return 0;
        }
        /// <summary>The objects and components of the type on active objects of the loaded scenes.</summary>
        internal static List<Object> FindAll(Type type)
        {
            var l = new List<Object>();
            foreach (var g in LiveObjects())
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) l.Add(g);
                foreach (var c in g.comps) if (type.IsInstanceOfType(c)) l.Add(c);
            }
            return l;
        }

        // ---- lifecycle ----
        /// <summary>While suspended (a scene or a copy being built) objects wake only when the build ends.</summary>
        internal static void Suspend() => suspended++;
        internal static void Resume()
        {
            if (--suspended > 0) return;
            var l = pending.ToArray();
            pending.Clear();
            foreach (var g in l) Refresh(g);
        }
        internal static void Refresh(GameObject g)
        {
            if (g.isAsset || g.destroyed) return;
            if (suspended > 0) { pending.Add(g); return; }
            foreach (var o in Subtree(g))
                foreach (var c in o.comps.ToArray()) UpdateState(c);
        }
        internal static void ComponentAdded(Component c)
        {
            if (c.go.isAsset) return;
            if (suspended > 0) pending.Add(c.go); else UpdateState(c);
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (b.go == null || b.go.isAsset || b.destroyed) return;
            if (suspended > 0) pending.Add(b.go); else UpdateState(b);
        }
        /// <summary>Brings one component in step with its object: Awake once active, then OnEnable or OnDisable.</summary>
        static void UpdateState(Component c)
        {
            if (c.destroyed || c.dying || c.go == null || c.go.destroyed) return;
            bool active = c.go.activeInHierarchy;
            var mb = c as MonoBehaviour;
            if (active && !c.awoken)
            {
                c.awoken = true;
                Guard(c.EngineAwake, c);
                if (mb != null) Call(mb, mb.M.Awake);
                if (c.destroyed || c.go.destroyed) return;
                active = c.go.activeInHierarchy;
            }
            bool on = active && c.EnabledFlag;
            if (on && !c.live)
            {
                c.live = true;
                Guard(c.EngineEnable, c);
                if (mb != null) Call(mb, mb.M.OnEnable);
            }
            else if (!on && c.live)
            {
                c.live = false;
                Guard(c.EngineDisable, c);
                if (mb != null) Call(mb, mb.M.OnDisable);
            }
            if (!active && mb != null) StopCoroutines(mb, co => true);
        }

        /// <summary>Runs code the way Unity runs scripts: an exception is logged and the frame goes on.</summary>
        internal static void Guard(Action a, Object context)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e, context); }
        }
        internal static object Call(Component target, Messages.Msg msg, object arg = null)
        {
            if (msg == null) return null;
            try
            {
                var r = msg.m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, msg.n == 0 ? null : new[] { arg }, null);
                if (r is IEnumerator e && target is MonoBehaviour mb && mb.go.activeInHierarchy) mb.StartCoroutine(e);
                return r;
            }
            catch (Exception e) { Debug.LogException(e, target); return null; }
        }
        /// <summary>SendMessage: calls the named method on every script of the object.</summary>
        internal static bool Send(GameObject g, string name, object value)
        {
            bool any = false;
            foreach (var c in g.comps.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                var m = Messages.Find(c.GetType(), name, 1);
                if (m == null) continue;
                any = true;
                Call(mb, new Messages.Msg { m = m, n = m.GetParameters().Length }, value);
            }
            return any;
        }
        /// <summary>Sends a message to the scripts of every active object, for application events.</summary>
        internal static void Broadcast(Func<Messages, Messages.Msg> pick, object arg)
        {
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                var mb = behaviours[i];
                if (!mb.destroyed && mb.awoken && mb.go.activeInHierarchy) Call(mb, pick(mb.M), arg);
            }
        }

        // ---- destruction ----
        static readonly List<(Object o, double at)> toDestroy = new List<(Object, double)>();
        internal static void ScheduleDestroy(Object o, float t)
        {
            if (o.destroyed) return;
            toDestroy.Add((o, now + Math.Max(0f, t)));
        }
        static void DestroyDue()
        {
            for (int i = 0; i < toDestroy.Count; i++)
            {
                var (o, at) = toDestroy[i];
                if (at > now + 1e-6) continue;
                toDestroy.RemoveAt(i--);
                DestroyNow(o, false);
            }
        }
        internal static void DestroyNow(Object o, bool allowAssets)
        {
            if (o.destroyed) return;
            switch (o)
            {
                case GameObject g:
                    if (g.isAsset && !allowAssets) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
                    if (g.tr.dying) return;
                    var all = Subtree(g);
                    foreach (var x in all) foreach (var c in x.comps) c.dying = true;
                    foreach (var x in all) foreach (var c in x.comps.ToArray()) Disable(c);
                    foreach (var x in all) foreach (var c in x.comps.ToArray()) if (c.awoken && c is MonoBehaviour mb) Call(mb, mb.M.OnDestroy);
                    g.tr.parentT?.children.Remove(g.tr);
                    foreach (var x in all)
                    {
                        x.destroyed = true;
                        foreach (var c in x.comps) Kill(c);
                    }
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component comp:
                    if (comp.dying) return;
                    comp.dying = true;
                    Disable(comp);
                    if (comp.awoken && comp is MonoBehaviour m) Call(m, m.M.OnDestroy);
                    comp.go?.comps.Remove(comp);
                    Kill(comp);
                    break;
                default:
                    o.destroyed = true;
                    break;
            }
        }
        static void Disable(Component c)
        {
            if (!c.live) return;
            c.live = false;
            Guard(c.EngineDisable, c);
            if (c is MonoBehaviour mb) Call(mb, mb.M.OnDisable);
        }
        static void Kill(Component c)
        {
            c.destroyed = true;
            c.live = false;
            if (c is MonoBehaviour mb) { StopCoroutines(mb, co => true); CancelInvokes(mb, null); }
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.go;
            if (g == null || g.isAsset) return;
            if (g.tr.parentT != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            g.sceneData = ddolScene;
        }

        /// <summary>Drops the destroyed from the registries; done at the frame's end.</summary>
        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(o => o.destroyed);
            cameras.RemoveAll(o => o.destroyed);
            colliders.RemoveAll(o => o.destroyed);
            bodies.RemoveAll(o => o.destroyed);
            canvases.RemoveAll(o => o.destroyed);
            coroutines.RemoveAll(c => c.done);
            invokes.RemoveAll(i => i.dead);
        }

        /// <summary>Forgets every object without sending messages (Player.Reset).</summary>
        static void ForgetAll()
        {
            foreach (var g in objects)
            {
                g.destroyed = true;
                foreach (var c in g.comps) { c.destroyed = true; c.live = false; }
            }
            objects.Clear(); behaviours.Clear(); cameras.Clear(); colliders.Clear(); bodies.Clear(); canvases.Clear();
            pending.Clear(); toDestroy.Clear(); coroutines.Clear(); invokes.Clear();
            suspended = 0;
        }
    }
}
