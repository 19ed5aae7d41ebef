// Stands in for Unity's 3D physics: box colliders placed by their transforms, raycasts finding the nearest
// enabled collider through a layer mask, trigger and collision messages from overlaps each frame (a Rigidbody
// on one side, as in Unity), and rigidbodies moved by gravity and their forces. No joints, no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider.transform;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Vector3 relativeVelocity { get; internal set; }
    }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => go.GetComponentInParent(typeof(Rigidbody), true) as Rigidbody;
        internal bool Usable => !destroyed && enabled && go.activeInHierarchy;
        // The world box: centre, rotation, half extents.
        internal abstract void Box(out Vector3 c, out Quaternion r, out Vector3 he);
        public Bounds bounds
        {
            get
            {
                Box(out var c, out var r, out var he);
                var m = Matrix4x4.Rotate(r);
                var e = new Vector3();
                for (int i = 0; i < 3; i++) e[i] = Math.Abs(m[i, 0]) * he.x + Math.Abs(m[i, 1]) * he.y + Math.Abs(m[i, 2]) * he.z;
                return new Bounds(c, e * 2);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override void Box(out Vector3 c, out Quaternion r, out Vector3 he)
        {
            var t = go.tr;
            c = t.TransformPoint(center);
            r = t.rotation;
            var s = Vector3.Scale(size * 0.5f, t.lossyScale);
            he = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        [NonSerialized] Vector3 force;
        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force) force += f;
            else if (mode == ForceMode.Acceleration) force += f * mass;
            else velocity += mode == ForceMode.Impulse ? f / mass : f;
        }
        internal void Integrate(float dt)
        {
            if (!isKinematic)
            {
                velocity = (velocity + (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt) * (1f / (1f + drag * dt));
                if (velocity.sqrMagnitude > 0) go.tr.position += velocity * dt;
            }
            force = Vector3.zero;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();
        public static void IgnoreLayerCollision(int layer1, int layer2) { ignored.Add((layer1, layer2)); ignored.Add((layer2, layer1)); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = ~4) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        // The nearest enabled collider of an active object in the mask (all but Ignore Raycast by default), triggers too.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = ~4)
        {
            hitInfo = default(RaycastHit);
            bool any = false;
            foreach (var c in Engine.colliders.ToArray())
                if (c.Usable && (layerMask & (1 << c.go.layer)) != 0 && Hit(c, ray, out var h) && h.distance <= maxDistance && (!any || h.distance < hitInfo.distance))
                { hitInfo = h; any = true; }
            return any;
        }

        // A ray starting inside the box does not hit it, as in Unity.
        static bool Hit(Collider col, Ray ray, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            col.Box(out var c, out var r, out var he);
            var inv = Quaternion.Inverse(r);
            Vector3 o = inv * (ray.origin - c), d = inv * ray.direction;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f) { if (Math.Abs(o[i]) > he[i]) return false; continue; }
                float t1 = (-he[i] - o[i]) / d[i], t2 = (he[i] - o[i]) / d[i];
                if (Math.Min(t1, t2) > tmin) { tmin = Math.Min(t1, t2); axis = i; }
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            if (axis < 0 || tmin < 0) return false;
            var n = Vector3.zero;
            n[axis] = d[axis] > 0 ? -1 : 1;
            hit = new RaycastHit { point = ray.GetPoint(tmin), normal = r * n, distance = tmin, collider = col };
            return true;
        }

        // Separating axes of two boxes.
        static bool Overlap(Collider x, Collider y)
        {
            x.Box(out var ca, out var ra, out var ha);
            y.Box(out var cb, out var rb, out var hb);
            Vector3[] a = { ra * Vector3.right, ra * Vector3.up, ra * Vector3.forward }, b = { rb * Vector3.right, rb * Vector3.up, rb * Vector3.forward };
            var axes = new List<Vector3>(a);
            axes.AddRange(b);
            foreach (var u in a) foreach (var v in b) axes.Add(Vector3.Cross(u, v));
            foreach (var L in axes)
            {
                if (L.sqrMagnitude < 1e-10f) continue;
                float pa = 0, pb = 0;
                for (int i = 0; i < 3; i++) { pa += Math.Abs(Vector3.Dot(a[i] * ha[i], L)); pb += Math.Abs(Vector3.Dot(b[i] * hb[i], L)); }
                if (Math.Abs(Vector3.Dot(cb - ca, L)) > pa + pb) return false;
            }
            return true;
        }

        // One step: bodies move, then overlapping pairs with a Rigidbody get Enter, Stay and Exit. A pair that stops
        // because a collider was disabled or deactivated gets no Exit, as in Unity.
        internal static void Simulate(float dt)
        {
            foreach (var rb in Engine.bodies.ToArray()) if (!rb.destroyed && rb.go.activeInHierarchy) rb.Integrate(dt);
            var cols = Engine.colliders.FindAll(c => c.Usable);
            var rbs = cols.ConvertAll(c => c.attachedRigidbody);
            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = 0; j < cols.Count; j++)
                {
                    if (rbs[i] == null || i == j || (rbs[j] != null && (j < i || rbs[i] == rbs[j])) || ignored.Contains((cols[i].go.layer, cols[j].go.layer))) continue;
                    bool trigger = cols[i].isTrigger || cols[j].isTrigger;
                    if (!trigger && rbs[i].isKinematic && (rbs[j] == null || rbs[j].isKinematic)) continue;
                    if (Overlap(cols[i], cols[j])) now[(cols[i], cols[j])] = trigger;
                }
            var before = touching;
            touching = now;
            foreach (var kv in now) Contact(kv.Key.Item1, kv.Key.Item2, kv.Value, before.ContainsKey(kv.Key) ? 1 : 0);
            foreach (var kv in before)
                if (!now.ContainsKey(kv.Key) && kv.Key.Item1.Usable && kv.Key.Item2.Usable) Contact(kv.Key.Item1, kv.Key.Item2, kv.Value, 2);
        }
        static void Contact(Collider a, Collider b, bool trigger, int kind) { Deliver(a, b, trigger, kind); Deliver(b, a, trigger, kind); }
        // To the scripts of the collider's object and its rigidbody's, disabled ones too, as in Unity.
        static void Deliver(Collider self, Collider other, bool trigger, int kind)
        {
            object arg = trigger ? (object)other : new Collision
            {
                collider = other,
                relativeVelocity = (self.attachedRigidbody?.velocity ?? Vector3.zero) - (other.attachedRigidbody?.velocity ?? Vector3.zero)
            };
            var rb = self.attachedRigidbody;
            foreach (var g in rb != null && rb.go != self.go ? new[] { self.go, rb.go } : new[] { self.go })
                foreach (var mb in g.GetComponents<MonoBehaviour>())
                {
                    if (mb.destroyed || !mb.awoken) continue;
                    var m = mb.M;
                    Engine.Call(mb, trigger ? (kind == 0 ? m.OnTriggerEnter : kind == 1 ? m.OnTriggerStay : m.OnTriggerExit)
                        : (kind == 0 ? m.OnCollisionEnter : kind == 1 ? m.OnCollisionStay : m.OnCollisionExit), arg);
                }
        }
        internal static void Reset() { ignored.Clear(); touching.Clear(); }
    }
}
