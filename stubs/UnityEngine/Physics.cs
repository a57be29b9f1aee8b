// Stand-in for Unity's physics: axis-aligned sphere and box colliders with layer masks, ray and sphere queries,
// trigger and collision messages on new overlaps, Rigidbody velocity and CharacterController moves (SimpleMove falls
// under gravity).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public Collider collider;
        public Transform transform => collider ? collider.transform : null;
    }

    public class Collision
    {
        public Collider collider;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) { var rb = t.GetComponent<Rigidbody>(); if (rb) return rb; } return null; }
        }
        internal Vector3 Center => transform.TransformPoint(LocalCenter);
        internal abstract Vector3 LocalCenter { get; }
        // A sphere collider gives its radius; a box its half extents in world axes.
        internal abstract Vector3 HalfExtents { get; }
        internal virtual bool IsSphere => false;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 LocalCenter => center;
        internal override bool IsSphere => true;
        internal override Vector3 HalfExtents
        {
            get { var s = transform.lossyScale; float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); return new Vector3(r, r, r); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalCenter => center;
        /// <summary>
        /// The box stays axis-aligned and ignores the transform's rotation, unlike Unity, where a
        /// BoxCollider turns with its object.
        /// </summary>
        internal override Vector3 HalfExtents
        {
            get { var s = Vector3.Scale(size, transform.lossyScale) * 0.5f; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        internal override Vector3 LocalCenter => center;
        /// <summary>
        /// The controller is a box with half extents of radius and half the height, not Unity's
        /// capsule.
        /// </summary>
        internal override Vector3 HalfExtents
        {
            get { var s = transform.lossyScale; return new Vector3(radius * Math.Abs(s.x), height / 2 * Math.Abs(s.y), radius * Math.Abs(s.z)); }
        }
        float fallSpeed;
        /// <summary>
        /// Only shifts the position, with no collision or sliding, and returns nothing; Unity's
        /// Move stops at colliders and returns CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion) { if (enabled) transform.position += motion; }
        /// <summary>Moves along the ground and falls under gravity until it stands on a collider below it.</summary>
        public bool SimpleMove(Vector3 speed)
        {
            if (!enabled) return false;
            // The ground step here ignores walls, which Unity's SimpleMove would stop at.
            transform.position += new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
            fallSpeed -= Physics.gravity.y * Time.deltaTime;
            float drop = fallSpeed * Time.deltaTime, room = Physics.RoomBelow(this);
            if (drop >= room) { drop = room; fallSpeed = 0; }
            transform.position += Vector3.up * -drop;
            return fallSpeed == 0;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool isKinematic, useGravity = true;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                // Force and Acceleration change velocity at once, scaled by Time.deltaTime,
                // whereas Unity applies forces at the next physics step over the fixed time step.
                case ForceMode.Force: velocity += force / mass * Time.deltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
                case ForceMode.Acceleration: velocity += force * Time.deltaTime; break;
            }
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
        {
            var from = explosionPosition - Vector3.up * upwardsModifier;
            var dir = transform.position - from;
            float falloff = explosionRadius > 0 ? 1 - dir.magnitude / explosionRadius : 1;
            if (falloff > 0) AddForce(dir.normalized * explosionForce * falloff, mode);
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Reset() => contacts.Clear();

        static List<Collider> Colliders(int mask) =>
            EngineHost.SceneObjects().Where(g => g.activeInHierarchy && (mask & (1 << g.layer)) != 0)
                .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            var dir = direction.normalized;
            if (dir.sqrMagnitude == 0) return false;
            float best = maxDistance;
            foreach (var c in Colliders(layerMask))
                if (Cast(c, origin, dir, out float t, out var normal) && t <= best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = c, point = origin + dir * t, normal = normal };
                }
            return hitInfo.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) =>
            Raycast(start, end - start, out _, (end - start).magnitude, layerMask);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = ~0) =>
            Colliders(layerMask).Where(c => Overlap(c.Center, c.HalfExtents, c.IsSphere, position, new Vector3(radius, radius, radius), true)).ToArray();

        /// <summary>How far a character can drop before it stands on a fixed collider (no trigger, Rigidbody or character:
        /// characters here walk through each other, so they don't climb on each other either).</summary>
        internal static float RoomBelow(Collider self)
        {
            float best = Mathf.Infinity;
            foreach (var c in Colliders(~0))
                if (!c.isTrigger && !(c is CharacterController) && !c.attachedRigidbody && Cast(c, self.Center, -Vector3.up, out float t, out _))
                    best = Math.Min(best, t);
            return best - self.HalfExtents.y;
        }

        // A ray that starts inside a collider does not hit it, as in Unity.
        static bool Cast(Collider c, Vector3 o, Vector3 d, out float t, out Vector3 normal)
        {
            Vector3 center = c.Center, h = c.HalfExtents;
            normal = Vector3.zero;
            t = 0;
            if (c.IsSphere)
            {
                var oc = o - center;
                float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - h.x * h.x;
                if (cc <= 0) return false;
                float disc = b * b - cc;
                if (disc < 0) return false;
                t = -b - (float)Math.Sqrt(disc);
                normal = (o + d * t - center).normalized;
                return t >= 0;
            }
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0;
            float[] os = { o.x - center.x, o.y - center.y, o.z - center.z }, ds = { d.x, d.y, d.z }, hs = { h.x, h.y, h.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f) { if (Math.Abs(os[i]) > hs[i]) return false; continue; }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; axis = i; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmin < 0) return false;
            t = tmin;
            float sign = -Math.Sign(ds[axis]);
            normal = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
            return true;
        }

        static bool Overlap(Vector3 ca, Vector3 ha, bool sa, Vector3 cb, Vector3 hb, bool sb)
        {
            if (sa && sb) return (ca - cb).sqrMagnitude <= (ha.x + hb.x) * (ha.x + hb.x);
            if (sa || sb)
            {
                // Sphere against box: the nearest point of the box.
                Vector3 sc = sa ? ca : cb, bc = sa ? cb : ca, bh = sa ? hb : ha;
                float r = sa ? ha.x : hb.x;
                var p = new Vector3(Mathf.Clamp(sc.x, bc.x - bh.x, bc.x + bh.x), Mathf.Clamp(sc.y, bc.y - bh.y, bc.y + bh.y), Mathf.Clamp(sc.z, bc.z - bh.z, bc.z + bh.z));
                return (p - sc).sqrMagnitude <= r * r;
            }
            return Math.Abs(ca.x - cb.x) <= ha.x + hb.x && Math.Abs(ca.y - cb.y) <= ha.y + hb.y && Math.Abs(ca.z - cb.z) <= ha.z + hb.z;
        }

        /// <summary>
        /// Bodies move with no collision response, so they pass through colliders. Only Enter
        /// messages are sent: there is no OnTriggerStay/Exit or OnCollisionStay/Exit as in Unity.
        /// </summary>
        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (var rb in EngineHost.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).Where(r => !r.isKinematic).ToList())
            {
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
            }
            var all = Colliders(~0);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Pairs under the same root are skipped. Unity skips only colliders of the
                    // same Rigidbody, so two bodies in one hierarchy would still touch there.
                    if (a.transform.root == b.transform.root) continue;
                    if (!Overlap(a.Center, a.HalfExtents, a.IsSphere, b.Center, b.HalfExtents, b.IsSphere)) continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (ra || rb || a is CharacterController || b is CharacterController) { Message(a, "OnTriggerEnter", b); Message(b, "OnTriggerEnter", a); }
                    }
                    else if (ra && !ra.isKinematic || rb && !rb.isKinematic)
                    {
                        Message(a, "OnCollisionEnter", new Collision { collider = b });
                        Message(b, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            contacts = now;
        }

        static void Message(Collider c, string name, object arg)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            var targets = new List<GameObject> { c.gameObject };
            var rb = c.attachedRigidbody;
            if (rb && rb.gameObject != c.gameObject) targets.Add(rb.gameObject);
            foreach (var go in targets)
                foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) EngineHost.Call(b, name, arg);
        }
    }
}
