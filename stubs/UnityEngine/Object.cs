// Stands in for UnityEngine.Object (a destroyed object, or a component on no object, equals null and tests
// false) and the attributes scripts put on their classes and fields.
using System;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName = "";
        internal virtual string GetName() => objName;
        internal virtual void SetName(string v) => objName = v ?? "";
        public string name { get => GetName(); set => SetName(value); }

        internal virtual bool IsDead => destroyed;
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.IsDead;
        public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        // At the end of the frame (or t seconds later).
        public static void Destroy(Object obj, float t = 0f) { if (!ReferenceEquals(obj, null)) Engine.ScheduleDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object target) => Engine.DontDestroyOnLoad(target);
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Instantiate(original, parent);
        // The first of the type on an active object of the loaded scenes.
        public static Object FindObjectOfType(Type type) => Engine.FindFirst(type);
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        internal virtual Object Clone() { var c = (Object)MemberwiseClone(); c.destroyed = false; return c; }
    }

    public class MissingReferenceException : Exception { public MissingReferenceException(string m) : base(m) { } }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    // AddComponent adds the named components first; a RectTransform turns the object's Transform into one.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type t) { type = t; }
    }
}
