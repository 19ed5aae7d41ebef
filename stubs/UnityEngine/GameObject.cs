// Stands in for UnityEngine.GameObject: a named object with a Transform, components found by type,
// tags and layers, activation that wakes and enables its scripts, and the scene-wide Find calls.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool activeSelfFlag = true;
        /// <summary>A prefab read from Resources: in no scene, never woken.</summary>
        internal readonly bool isAsset;
        /// <summary>The scene of a root object; children belong to their root's.</summary>
        internal SceneData sceneData;
        string tagValue = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false) { foreach (var t in components) AddComponent(t); }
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
        /// <summary>Active itself and under active parents, in a scene or not.</summary>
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
        public Scene scene => new Scene(SceneOf);

        internal Component Find(Type t) { foreach (var c in comps) if (t.IsInstanceOfType(c)) return c; return null; }
        public Component GetComponent(Type type) { Check(); return Find(type); }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(string type) => comps.Find(c => c.GetType().Name == type || c.GetType().FullName == type);
        public Component[] GetComponents(Type type) => comps.FindAll(type.IsInstanceOfType).ToArray();
        public T[] GetComponents<T>() => comps.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

        /// <summary>Depth first from this object; objects not active (self and parents) are skipped unless asked.</summary>
        internal void InChildren(Type t, bool includeInactive, List<Component> into, bool firstOnly)
        {
            if (!includeInactive && !ActiveChain) return;
            foreach (var c in comps) if (t.IsInstanceOfType(c)) { into.Add(c); if (firstOnly) return; }
            foreach (var ch in tr.children.ToArray())
            {
                ch.go.InChildren(t, includeInactive, into, firstOnly);
                if (firstOnly && into.Count > 0) return;
            }
        }
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            Check();
            var l = new List<Component>();
            InChildren(type, includeInactive, l, true);
            return l.Count > 0 ? l[0] : null;
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            Check();
            var l = new List<Component>();
            InChildren(type, includeInactive, l, false);
            return l.ToArray();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            Check();
            for (var t = tr; t != null; t = t.parentT)
                if (includeInactive || t.go.ActiveChain)
                {
                    var c = t.go.Find(type);
                    if (c != null) return c;
                }
            return null;
        }
        public T GetComponentInParent<T>(bool includeInactive = false) => (T)(object)GetComponentInParent(typeof(T), includeInactive);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Check();
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type '" + type + "'");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform)) MakeRect();
                return tr;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in rc.types)
                    if (req != null && !req.IsAbstract && Find(req) == null) AddComponent(req);
            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && Find(type) != null)
            {
                Debug.LogWarning("The component " + type.Name + " can't be added because " + name + " already contains the same component.");
                return null;
            }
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
        /// <summary>Turns the Transform into a RectTransform in place, keeping its values, parent and children.</summary>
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

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            foreach (var g in Engine.Subtree(this)) if (g.activeInHierarchy) any |= Engine.Send(g, methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        /// <summary>The first active object of the loaded scenes so named, or by path ("a/b"; "/a/b" from a root) when the name holds '/'.</summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
            foreach (var g in Engine.LiveObjects())
            {
                if (g.name != parts[0] || (rooted && g.tr.parentT != null)) continue;
                var t = parts.Length > 1 ? g.tr.Find(parts[1]) : g.tr;
                if (t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) { var a = FindGameObjectsWithTag(tag); return a.Length > 0 ? a[0] : null; }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var l = new List<GameObject>();
            foreach (var g in Engine.LiveObjects()) if (g.tagValue == tag && g.activeInHierarchy) l.Add(g);
            return l.ToArray();
        }
    }
}
