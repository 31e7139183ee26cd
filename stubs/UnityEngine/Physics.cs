// Stands in for Unity's physics, plainly: every enabled Collider on an active object is an axis-aligned
// world box (rotation ignored). Each frame overlapping pairs of different roots get OnCollisionEnter/
// Stay/Exit or, when either is a trigger, OnTriggerEnter/Stay/Exit; Raycast hits the nearest box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.one;

        internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;

        internal void Box(out Vector3 min, out Vector3 max)
        {
            var s = transform.lossyScale;
            var half = Vector3.Scale(LocalSize, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))) * 0.5f;
            var c = transform.TransformPoint(LocalCenter);
            min = c - half;
            max = c + half;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        internal override Vector3 LocalCenter => center;
        /// <summary>
        /// A capsule counts here as the box around it, standing along local Y, whereas Unity tests
        /// the rounded capsule shape itself.
        /// </summary>
        internal override Vector3 LocalSize => new Vector3(radius * 2, Mathf.Max(height, radius * 2), radius * 2);
    }

    /// <summary>
    /// Only the other collider is carried here, while Unity's Collision also reports contact
    /// points, impulse and relative velocity.
    /// </summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider ? collider.transform : null;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() => touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Colliders() => Object.FindObjectsOfType<Collider>().Where(c => c.Live);

        internal static void Contacts()
        {
            var live = Colliders().ToArray();
            var now = new HashSet<(Collider, Collider)>();
            // Any overlapping pair gets messages here without a Rigidbody, unlike Unity, which
            // sends collision and trigger messages only when one of the pair has a Rigidbody.
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                    if (live[i].transform.root != live[j].transform.root && Overlap(live[i], live[j]))
                        now.Add((live[i], live[j]));
            foreach (var pair in now)
                Send(pair, touching.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in touching)
                if (!now.Contains(pair) && pair.Item1.Live && pair.Item2.Live) Send(pair, "Exit");
            touching = now;
        }

        static bool Overlap(Collider a, Collider b)
        {
            a.Box(out var amin, out var amax);
            b.Box(out var bmin, out var bmax);
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
        }

        static void Send((Collider a, Collider b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            Deliver(pair.a, pair.b, trigger, phase);
            Deliver(pair.b, pair.a, trigger, phase);
        }

        static void Deliver(Collider self, Collider other, bool trigger, string phase)
        {
            if (!self.Live || !other.Live) return;
            object arg = trigger ? (object)other : new Collision { collider = other };
            foreach (var mb in self.gameObject.GetComponents<MonoBehaviour>())
                StandIn.Call(mb, (trigger ? "OnTrigger" : "OnCollision") + phase, new[] { arg }, true);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(origin, direction, out _);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance);
        /// <summary>
        /// The default mask of -1 takes every layer here, whereas Unity's default,
        /// Physics.DefaultRaycastLayers, leaves out the Ignore Raycast layer.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hitInfo = default;
            var dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            float best = maxDistance;
            bool found = false;
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.Box(out var min, out var max);
                if (Enter(origin, dir, min, max, out float t, out Vector3 normal) && t <= best)
                {
                    best = t;
                    found = true;
                    hitInfo = new RaycastHit { collider = c, distance = t, point = origin + dir * t, normal = normal };
                }
            }
            return found;
        }

        // Slab test; a ray starting inside a box does not hit it, as in Unity.
        static bool Enter(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tEnter, out Vector3 normal)
        {
            tEnter = float.NegativeInfinity;
            normal = Vector3.zero;
            float tExit = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = os[axis], da = ds[axis], lo = mins[axis], hi = maxs[axis];
                if (Math.Abs(da) < 1e-8f)
                {
                    if (oa < lo || oa > hi) return false;
                    continue;
                }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                float sign = da > 0 ? -1 : 1;
                var n = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tEnter)
                {
                    tEnter = t1;
                    normal = n;
                }
                tExit = Math.Min(tExit, t2);
            }
            return tEnter >= 0 && tEnter <= tExit;
        }
    }
}
