// Stands in for Unity's 3D physics: colliders as boxes (or spheres) placed by their transforms,
// raycasts that find the nearest enabled collider through a layer mask, trigger and collision
// messages from overlaps each frame (a Rigidbody on one side, as in Unity), and rigidbodies moved by
// gravity and the forces they are given. No joints and no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public abstract class Collider : Component
    {
        internal bool enabledFlag = true;
        public bool enabled { get => enabledFlag; set => enabledFlag = value; }
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => go?.GetComponentInParent(typeof(Rigidbody), true) as Rigidbody;
        internal bool Usable => !destroyed && enabledFlag && go != null && go.activeInHierarchy;

        /// <summary>The world shape: an oriented box (center, rotation, half extents) or a sphere.</summary>
        internal abstract void Shape(out Vector3 c, out Quaternion r, out Vector3 he, out float radius);
        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
        internal void BoxShape(Vector3 center, Vector3 size, out Vector3 c, out Quaternion r, out Vector3 he)
        {
            var t = go.tr;
            c = t.TransformPoint(center);
            r = t.rotation;
            he = Abs(Vector3.Scale(size * 0.5f, t.lossyScale));
        }

        public Bounds bounds
        {
            get
            {
                Shape(out var c, out var r, out var he, out var rad);
                if (rad >= 0) return new Bounds(c, Vector3.one * rad * 2);
                var m = Matrix4x4.Rotate(r);
                var e = new Vector3(Math.Abs(m.m00) * he.x + Math.Abs(m.m01) * he.y + Math.Abs(m.m02) * he.z,
                    Math.Abs(m.m10) * he.x + Math.Abs(m.m11) * he.y + Math.Abs(m.m12) * he.z,
                    Math.Abs(m.m20) * he.x + Math.Abs(m.m21) * he.y + Math.Abs(m.m22) * he.z);
                return new Bounds(c, e * 2);
            }
        }
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Physics.Hit(this, ray, maxDistance, out hitInfo);
        public Vector3 ClosestPoint(Vector3 p)
        {
            Shape(out var c, out var r, out var he, out var rad);
            if (rad >= 0) { var d = p - c; return d.magnitude <= rad ? p : c + d.normalized * rad; }
            var l = Quaternion.Inverse(r) * (p - c);
            l = new Vector3(Mathf.Clamp(l.x, -he.x, he.x), Mathf.Clamp(l.y, -he.y, he.y), Mathf.Clamp(l.z, -he.z, he.z));
            return c + r * l;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override void Shape(out Vector3 c, out Quaternion r, out Vector3 he, out float radius) { BoxShape(center, size, out c, out r, out he); radius = -1; }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override void Shape(out Vector3 c, out Quaternion r, out Vector3 he, out float rad)
        {
            var s = Abs(go.tr.lossyScale);
            c = go.tr.TransformPoint(center); r = go.tr.rotation; he = Vector3.zero;
            rad = radius * Math.Max(s.x, Math.Max(s.y, s.z));
        }
    }
    /// <summary>Taken as the box around the capsule.</summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        internal override void Shape(out Vector3 c, out Quaternion r, out Vector3 he, out float rad)
        {
            var size = Vector3.one * radius * 2;
            size[direction] = Math.Max(height, radius * 2);
            BoxShape(center, size, out c, out r, out he); rad = -1;
        }
    }
    /// <summary>Taken as a unit box.</summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
        internal override void Shape(out Vector3 c, out Quaternion r, out Vector3 he, out float rad) { BoxShape(Vector3.zero, Vector3.one, out c, out r, out he); rad = -1; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool freezeRotation { get; set; }
        public bool detectCollisions { get; set; } = true;
        [NonSerialized] Vector3 force, torque;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void MovePosition(Vector3 p) => transform.position = p;
        public void MoveRotation(Quaternion q) => transform.rotation = q;
        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: force += f; break;
                case ForceMode.Acceleration: force += f * mass; break;
                case ForceMode.Impulse: velocity += f / mass; break;
                case ForceMode.VelocityChange: velocity += f; break;
            }
        }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
        public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force) => AddForce(transform.TransformDirection(f), mode);
        public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration) torque += t; else angularVelocity += t;
        }
        public void Sleep() { velocity = angularVelocity = Vector3.zero; }
        public void WakeUp() { }
        public bool IsSleeping() => false;

        internal void Integrate(float dt)
        {
            if (isKinematic) { force = torque = Vector3.zero; return; }
            var v = velocity + force / mass * dt;
            if (useGravity) v += Physics.gravity * dt;
            velocity = v *= 1f / (1f + drag * dt);
            var w = (angularVelocity + torque / mass * dt) * (1f / (1f + angularDrag * dt));
            angularVelocity = freezeRotation ? Vector3.zero : w;
            force = torque = Vector3.zero;
            var t = go.tr;
            if (v.sqrMagnitude > 0) t.position += v * dt;
            if (angularVelocity.sqrMagnitude > 1e-12f)
                t.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * t.rotation;
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = ~4, AllLayers = -1;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public static bool queriesHitTriggers { get; set; } = true;
        static readonly bool[,] ignoredLayers = new bool[32, 32];
        static readonly HashSet<(int, int)> ignoredPairs = new HashSet<(int, int)>();
        static Dictionary<(int, int), (Collider a, Collider b, bool trigger)> touching = new Dictionary<(int, int), (Collider, Collider, bool)>();

        internal static void Reset()
        {
            Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
            ignoredPairs.Clear();
            touching.Clear();
            gravity = new Vector3(0, -9.81f, 0);
        }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { ignoredLayers[layer1, layer2] = ignore; ignoredLayers[layer2, layer1] = ignore; }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignoredLayers[layer1, layer2];
        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            var k = Key(a, b);
            if (ignore) ignoredPairs.Add(k); else ignoredPairs.Remove(k);
        }
        static (int, int) Key(Collider a, Collider b) => a.id < b.id ? (a.id, b.id) : (b.id, a.id);

        // ---- queries ----
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            Raycast(new Ray(origin, direction), out _, maxDistance, layerMask, q);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, q);
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            Raycast(ray, out _, maxDistance, layerMask, q);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var all = RaycastAll(ray, maxDistance, layerMask, q);
            hitInfo = all.Length > 0 ? all[0] : default(RaycastHit);
            return all.Length > 0;
        }
        /// <summary>Every hit, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            bool triggers = q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            var l = new List<RaycastHit>();
            foreach (var c in Engine.colliders.ToArray())
            {
                if (!c.Usable || (layerMask & (1 << c.go.layer)) == 0 || (c.isTrigger && !triggers)) continue;
                if (Hit(c, ray, maxDistance, out var h)) l.Add(h);
            }
            l.Sort((a, b) => a.distance.CompareTo(b.distance));
            return l.ToArray();
        }
        /// <summary>A ray against one collider; a ray starting inside it does not hit it, as in Unity.</summary>
        internal static bool Hit(Collider col, Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            col.Shape(out var c, out var r, out var he, out var rad);
            Vector3 o = ray.origin, d = ray.direction;
            float dist;
            Vector3 normal;
            if (rad >= 0)
            {
                var oc = o - c;
                float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - rad * rad;
                if (cc <= 0) return false;
                float disc = b * b - cc;
                if (disc < 0 || b > 0) return false;
                dist = -b - (float)Math.Sqrt(disc);
                normal = (o + d * dist - c).normalized;
            }
            else
            {
                var inv = Quaternion.Inverse(r);
                Vector3 lo = inv * (o - c), ld = inv * d;
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                int axis = -1;
                float sign = 0;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(ld[i]) < 1e-9f)
                    {
                        if (lo[i] < -he[i] || lo[i] > he[i]) return false;
                        continue;
                    }
                    float t1 = (-he[i] - lo[i]) / ld[i], t2 = (he[i] - lo[i]) / ld[i];
                    if (t1 > t2) { var tmp = t1; t1 = t2; t2 = tmp; }
                    if (t1 > tmin) { tmin = t1; axis = i; sign = ld[i] > 0 ? -1 : 1; }
                    if (t2 < tmax) tmax = t2;
                    if (tmin > tmax) return false;
                }
                if (axis < 0 || tmin < 0) return false;
                dist = tmin;
                var n = Vector3.zero;
                n[axis] = sign;
                normal = r * n;
            }
            if (dist > maxDistance) return false;
            hit = new RaycastHit { point = o + d * dist, normal = normal, distance = dist, collider = col };
            return true;
        }

        static bool Overlap(Collider x, Collider y)
        {
            x.Shape(out var ca, out var ra, out var ha, out var sa);
            y.Shape(out var cb, out var rb, out var hb, out var sb);
            if (sa >= 0 && sb >= 0) return (ca - cb).sqrMagnitude <= (sa + sb) * (sa + sb);
            if (sa >= 0 || sb >= 0)
            {
                var box = sa >= 0 ? y : x;
                var center = sa >= 0 ? ca : cb;
                float rad = sa >= 0 ? sa : sb;
                return (box.ClosestPoint(center) - center).sqrMagnitude <= rad * rad;
            }
            Vector3[] a = { ra * Vector3.right, ra * Vector3.up, ra * Vector3.forward }, b = { rb * Vector3.right, rb * Vector3.up, rb * Vector3.forward };
            var T = cb - ca;
            bool Separated(Vector3 L)
            {
                if (L.sqrMagnitude < 1e-10f) return false;
                float pa = 0, pb = 0;
                for (int i = 0; i < 3; i++) { pa += Math.Abs(Vector3.Dot(a[i] * ha[i], L)); pb += Math.Abs(Vector3.Dot(b[i] * hb[i], L)); }
                return Math.Abs(Vector3.Dot(T, L)) > pa + pb;
            }
            for (int i = 0; i < 3; i++) if (Separated(a[i]) || Separated(b[i])) return false;
            for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) if (Separated(Vector3.Cross(a[i], b[j]))) return false;
            return true;
        }

        /// <summary>One physics step: bodies move, then overlaps give OnTrigger*/OnCollision* Enter, Stay and Exit.</summary>
        internal static void Simulate(float dt)
        {
            foreach (var rb in Engine.bodies.ToArray()) if (!rb.destroyed && rb.go.activeInHierarchy) rb.Integrate(dt);
            var cols = Engine.colliders.FindAll(c => c.Usable);
            var rbs = cols.ConvertAll(c => c.attachedRigidbody);
            var now = new Dictionary<(int, int), (Collider, Collider, bool)>();
            for (int i = 0; i < cols.Count; i++)
            {
                if (rbs[i] == null || !rbs[i].detectCollisions) continue;
                for (int j = 0; j < cols.Count; j++)
                {
                    if (i == j || (rbs[j] != null && j < i) || (rbs[j] != null && rbs[i] == rbs[j])) continue;
                    Collider a = cols[i], b = cols[j];
                    if (ignoredLayers[a.go.layer, b.go.layer] || ignoredPairs.Contains(Key(a, b))) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && rbs[i].isKinematic && (rbs[j] == null || rbs[j].isKinematic)) continue;
                    if (Overlap(a, b)) now[Key(a, b)] = (a, b, trigger);
                }
            }
            var before = touching;
            touching = now;
            foreach (var kv in now)
            {
                var (a, b, trigger) = kv.Value;
                bool stay = before.ContainsKey(kv.Key);
                Contact(a, b, trigger, stay ? 1 : 0);
            }
            foreach (var kv in before)
                if (!now.ContainsKey(kv.Key) && kv.Value.a.Usable && kv.Value.b.Usable)
                    Contact(kv.Value.a, kv.Value.b, kv.Value.trigger, 2);
        }
        static void Contact(Collider a, Collider b, bool trigger, int kind)
        {
            Deliver(a, b, trigger, kind);
            Deliver(b, a, trigger, kind);
        }
        /// <summary>To the scripts of the collider's object and of its rigidbody's object, disabled ones too.</summary>
        static void Deliver(Collider self, Collider other, bool trigger, int kind)
        {
            object arg = other;
            if (!trigger)
            {
                var va = self.attachedRigidbody?.velocity ?? Vector3.zero;
                var vb = other.attachedRigidbody?.velocity ?? Vector3.zero;
                var p = (self.ClosestPoint(other.bounds.center) + other.ClosestPoint(self.bounds.center)) * 0.5f;
                arg = new Collision
                {
                    collider = other, relativeVelocity = va - vb,
                    contacts = new[] { new ContactPoint { point = p, normal = (self.bounds.center - other.bounds.center).normalized, thisCollider = self, otherCollider = other } }
                };
            }
            var targets = new List<GameObject> { self.go };
            var rb = self.attachedRigidbody;
            if (rb != null && rb.go != self.go) targets.Add(rb.go);
            foreach (var g in targets)
                foreach (var c in g.comps.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.awoken) continue;
                    var m = mb.M;
                    var msg = trigger ? (kind == 0 ? m.OnTriggerEnter : kind == 1 ? m.OnTriggerStay : m.OnTriggerExit)
                        : (kind == 0 ? m.OnCollisionEnter : kind == 1 ? m.OnCollisionStay : m.OnCollisionExit);
                    Engine.Call(mb, msg, arg);
                }
        }
    }
}
