// The engine's inside (no Unity API): the live objects, the script lifecycle (Awake, OnEnable, Start, OnDisable,
// OnDestroy), messages called by name, destruction at the frame's end, and DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // The messages a script type answers, found once per type, private ones and base classes' too.
    internal sealed class Messages
    {
        internal sealed class Msg { public MethodInfo m; public int n; }
        public Msg Awake, OnEnable, Start, Update, OnDisable, OnDestroy, OnGUI, OnApplicationPause, OnApplicationQuit,
            OnTriggerEnter, OnTriggerStay, OnTriggerExit, OnCollisionEnter, OnCollisionStay, OnCollisionExit;
        static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();

        public static Messages For(Type t)
        {
            if (cache.TryGetValue(t, out var m)) return m;
            m = new Messages();
            foreach (var f in typeof(Messages).GetFields())
            {
                var mi = Find(t, f.Name, f.Name.StartsWith("OnTrigger") || f.Name.StartsWith("OnCollision") || f.Name == "OnApplicationPause" ? 1 : 0);
                if (mi != null) f.SetValue(m, new Msg { m = mi, n = mi.GetParameters().Length });
            }
            return cache[t] = m;
        }
        // The most derived instance method of that name with at most maxParams parameters.
        public static MethodInfo Find(Type t, string name, int maxParams)
        {
            for (var k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                foreach (var mi in k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (mi.Name == name && mi.GetParameters().Length <= maxParams) return mi;
            return null;
        }
    }

    internal static partial class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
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
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            else if (c is Camera cam) cameras.Add(cam);
            else if (c is Collider col) colliders.Add(col);
            else if (c is Rigidbody rb) bodies.Add(rb);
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
        // The first component of the type on an active object.
        internal static Object FindFirst(Type type)
        {
            foreach (var g in LiveObjects())
                if (g.activeInHierarchy) { var c = g.comps.Find(type.IsInstanceOfType); if (c != null) return c; }
            return null;
        }

        // While suspended (a scene or a copy being built), objects wake only once the build ends.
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
            if (b.go != null && !b.go.isAsset && !b.destroyed) ComponentAdded(b);
        }
        // Brings a component in step with its object: Awake once active, then OnEnable or OnDisable.
        static void UpdateState(Component c)
        {
            if (c.destroyed || c.dying || c.go.destroyed) return;
            bool active = c.go.activeInHierarchy;
            var mb = c as MonoBehaviour;
            if (active && !c.awoken)
            {
                c.awoken = true;
                if (mb != null) Call(mb, mb.M.Awake);
                if (c.destroyed || c.go.destroyed) return;
                active = c.go.activeInHierarchy;
            }
            bool on = active && c.EnabledFlag;
            if (on && !c.live)
            {
                c.live = true;
                Guard(c.EngineEnable);
                if (mb != null) Call(mb, mb.M.OnEnable);
            }
            else if (!on && c.live) Disable(c);
            if (!active && mb != null) StopCoroutines(mb, co => true);
        }
        static void Disable(Component c)
        {
            if (!c.live) return;
            c.live = false;
            Guard(c.EngineDisable);
            if (c is MonoBehaviour mb) Call(mb, mb.M.OnDisable);
        }

        // Runs code as Unity runs scripts: an exception is logged and the frame goes on.
        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }
        internal static void Call(MonoBehaviour target, Messages.Msg msg, object arg = null)
        {
            if (msg == null) return;
            try
            {
                var r = msg.m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, msg.n == 0 ? null : new[] { arg }, null);
                if (r is IEnumerator e && target.go.activeInHierarchy) StartCoroutine(target, e);
            }
            catch (Exception e) { Debug.LogException(e); }
        }
        // To the scripts of every active object (application events).
        static void Broadcast(Func<Messages, Messages.Msg> pick, object arg)
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.awoken && mb.go.activeInHierarchy) Call(mb, pick(mb.M), arg);
        }

        static readonly List<(Object o, double at)> toDestroy = new List<(Object, double)>();
        internal static void ScheduleDestroy(Object o, float t) => toDestroy.Add((o, now + Math.Max(0f, t)));
        static void DestroyDue()
        {
            foreach (var d in toDestroy.FindAll(d => d.at <= now + 1e-6))
            {
                toDestroy.Remove(d);
                DestroyNow(d.o);
            }
        }
        // OnDisable to all, then OnDestroy to those woken, then the objects are gone.
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                if (g.isAsset || g.tr.dying) return;
                var all = Subtree(g);
                foreach (var x in all) foreach (var c in x.comps) c.dying = true;
                foreach (var x in all) foreach (var c in x.comps.ToArray()) Disable(c);
                foreach (var x in all) foreach (var c in x.comps.ToArray()) if (c.awoken && c is MonoBehaviour mb) Call(mb, mb.M.OnDestroy);
                g.tr.parentT?.children.Remove(g.tr);
                foreach (var x in all) { x.destroyed = true; foreach (var c in x.comps) Kill(c); }
            }
            else if (o is Component comp && !(o is Transform))
            {
                if (comp.dying) return;
                comp.dying = true;
                Disable(comp);
                if (comp.awoken && comp is MonoBehaviour m) Call(m, m.M.OnDestroy);
                comp.go.comps.Remove(comp);
                Kill(comp);
            }
            else if (!(o is Transform)) o.destroyed = true;
        }
        static void Kill(Component c)
        {
            c.destroyed = true;
            c.live = false;
            if (c is MonoBehaviour mb) { StopCoroutines(mb, co => true); CancelInvokes(mb); }
        }

        // Only for a root object, as in Unity.
        internal static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.go;
            if (g != null && !g.isAsset && g.tr.parentT == null) g.sceneData = ddolScene;
        }

        // Drops the destroyed from the registries, at the frame's end.
        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(o => o.destroyed);
            cameras.RemoveAll(o => o.destroyed);
            colliders.RemoveAll(o => o.destroyed);
            bodies.RemoveAll(o => o.destroyed);
            coroutines.RemoveAll(c => c.done);
            invokes.RemoveAll(i => i.dead);
        }
    }
}
