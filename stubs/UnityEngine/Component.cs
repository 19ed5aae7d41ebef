// Stands in for Unity's Component, Behaviour and MonoBehaviour (coroutines, Invoke by name) and the
// things a coroutine may yield: WaitForSeconds, WaitForEndOfFrame, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        // Awake sent; OnEnable sent and OnDisable not since (active in the hierarchy and enabled).
        internal bool awoken, live;
        internal bool dying;

        internal override bool IsDead => destroyed || go == null;
        internal override string GetName() => go != null ? go.name : base.GetName();
        internal override void SetName(string v) { if (go != null) go.name = v; else base.SetName(v); }
        internal void Check()
        {
            if (destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
        }

        public GameObject gameObject { get { Check(); return go; } }
        public Transform transform { get { Check(); return go?.tr; } }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        // Behaviour.enabled; always on for the others.
        internal virtual bool EnabledFlag => true;
        // Hooks for the engine's own components where a script gets OnEnable/OnDisable.
        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set { if (enabledFlag == value) return; enabledFlag = value; Engine.EnabledChanged(this); }
        }
        internal override bool EnabledFlag => enabledFlag;
    }

    // A script: the engine calls Awake, OnEnable, Start, Update, OnGUI, OnDisable, OnDestroy,
    // OnApplicationPause/Quit, OnTrigger*, OnCollision* by name, private ones too.
    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        Messages msgs;
        internal Messages M => msgs ?? (msgs = Messages.For(GetType()));
        public static void print(object message) => Debug.Log(message);
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c.root == routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvokes(this);
        public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => i.mb == this && i.name == methodName && !i.dead);
    }

    public class YieldInstruction { }

    // A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested in it).
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator root;
        internal object wait;
        internal int waitFrame;
        internal double until;
        internal bool done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public class AsyncOperation : YieldInstruction
    {
        internal float progressValue;
        public bool isDone { get; internal set; }
        public float progress => progressValue;
        public bool allowSceneActivation { get; set; } = true;
    }
}
