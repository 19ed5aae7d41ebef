// Stands in for UnityEngine.GameObject: a named object with a Transform, components found by type, a tag and
// a layer, activation that wakes and enables its scripts, and the scene-wide Find calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool activeSelfFlag = true;
        // A prefab read from Resources: in no scene, never woken.
        internal readonly bool isAsset;
        // The scene of a root object; children belong to their root's.
        internal SceneData sceneData;
        string tagValue = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            isAsset = asset;
            SetName(name);
            tr = new Transform { go = this };
            comps.Add(tr);
            if (!asset) Engine.AddObject(this);
        }
        void Check() { if (destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it."); }

        public Transform transform { get { Check(); return tr; } }
        public GameObject gameObject => this;
        public int layer { get; set; }
        public string tag { get => tagValue; set => tagValue = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        public bool CompareTag(string t) => tagValue == t;
        public bool activeSelf => activeSelfFlag;
        // Active itself and under active parents, in a scene or not.
        internal bool ActiveChain => activeSelfFlag && (tr.parentT == null || tr.parentT.go.ActiveChain);
        public bool activeInHierarchy => !isAsset && !destroyed && ActiveChain;
        public void SetActive(bool value)
        {
            Check();
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            Engine.Refresh(this);
        }
        internal SceneData SceneOf => tr.root.go.sceneData;

        internal Component Find(Type t) => comps.Find(t.IsInstanceOfType);
        public Component GetComponent(Type type) { Check(); return Find(type); }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => comps.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

        // Depth first from this object; objects not active (themselves and their parents) are skipped unless asked.
        void InChildren(Type t, bool includeInactive, List<Component> into, bool firstOnly)
        {
            if (!includeInactive && !ActiveChain) return;
            into.AddRange(comps.FindAll(t.IsInstanceOfType));
            foreach (var ch in tr.children.ToArray())
                if (!firstOnly || into.Count == 0) ch.go.InChildren(t, includeInactive, into, firstOnly);
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            Check();
            var l = new List<Component>();
            InChildren(type, includeInactive, l, false);
            return l.ToArray();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            Check();
            var l = new List<Component>();
            InChildren(typeof(T), includeInactive, l, true);
            return l.Count > 0 ? (T)(object)l[0] : default(T);
        }
        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            Check();
            for (var t = tr; t != null; t = t.parentT)
                if (includeInactive || t.go.ActiveChain) { var c = t.go.Find(type); if (c != null) return c; }
            return null;
        }
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Check();
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform)) MakeRect();
                return tr;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!rc.type.IsAbstract && Find(rc.type) == null) AddComponent(rc.type);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.ComponentAdded(c);
            return c;
        }
        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            if (!isAsset) Engine.Register(c);
        }
        // Turns the Transform into a RectTransform in place, keeping its values, parent and children.
        internal void MakeRect()
        {
            if (tr is RectTransform) return;
            var old = tr;
            var rt = new RectTransform { go = this, lp = old.lp, lr = old.lr, ls = old.ls, parentT = old.parentT };
            rt.children.AddRange(old.children);
            foreach (var ch in rt.children) ch.parentT = rt;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            comps[0] = tr = rt;
            old.destroyed = true;
        }

        // The first active object of the loaded scenes so named, or by path ("a/b") when the name holds '/'.
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
            foreach (var g in Engine.LiveObjects())
            {
                if (g.name != parts[0]) continue;
                var t = parts.Length > 1 ? g.tr.Find(parts[1]) : g.tr;
                if (t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag)
        {
            foreach (var g in Engine.LiveObjects()) if (g.tagValue == tag && g.activeInHierarchy) return g;
            return null;
        }
    }
}
