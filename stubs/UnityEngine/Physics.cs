// Stand-in for the Unity engine: physics with axis-aligned boxes (colliders, CharacterController, Rigidbody, Raycast, triggers).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size { get { return extents * 2; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Contains(Vector3 p)
        {
            Vector3 d = p - center;
            return Math.Abs(d.x) < extents.x && Math.Abs(d.y) < extents.y && Math.Abs(d.z) < extents.z;
        }
        public override string ToString() { return "Center: " + center + ", Extents: " + extents; }
        public bool Intersects(Bounds b)
        {
            Vector3 d = b.center - center;
            return Math.Abs(d.x) < extents.x + b.extents.x && Math.Abs(d.y) < extents.y + b.extents.y && Math.Abs(d.z) < extents.z + b.extents.z;
        }
    }

    public class Collider : Component
    {
        static int count;
        internal readonly int id = ++count;
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parent) if (t.GetComponent<Rigidbody>() is Rigidbody r) return r; return null; }
        }
        // The world box: the local box turned with the object and scaled by its world scale, then made axis-aligned.
        public Bounds bounds
        {
            get
            {
                Vector3 size = Vector3.Scale(LocalSize(), transform.lossyScale);
                Quaternion r = transform.rotation;
                Vector3 a = r * new Vector3(size.x, 0, 0), b = r * new Vector3(0, size.y, 0), c = r * new Vector3(0, 0, size.z);
                Vector3 extent = new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(c.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(c.y), Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(c.z));
                return new Bounds(transform.TransformPoint(LocalCenter()), extent);
            }
        }
        internal virtual Vector3 LocalCenter() { return Vector3.zero; }
        internal virtual Vector3 LocalSize() { return Vector3.one; }
        internal bool Live
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return enabled && !destroyed && !gameObject.isAsset && gameObject.activeInHierarchy && s.x != 0 && s.y != 0 && s.z != 0;
            }
        }
        internal override void CopyFrom(Component source) { var c = (Collider)source; enabled = c.enabled; isTrigger = c.isTrigger; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 LocalCenter() { return center; }
        internal override Vector3 LocalSize() { return size; }
        internal override void CopyFrom(Component source) { base.CopyFrom(source); var c = (BoxCollider)source; center = c.center; size = c.size; }
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Vector3 normal { get; internal set; }
    }

    public class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        public Vector3 center { get; set; }
        public bool isGrounded { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }

        internal override Vector3 LocalCenter() { return center; }
        /// <summary>
        /// The controller is a box here, 2·radius wide and at least 2·radius tall, unlike Unity's
        /// capsule, so its corners collide where a capsule would slide past.
        /// </summary>
        internal override Vector3 LocalSize() { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); }
        internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            var c = (CharacterController)source;
            radius = c.radius; height = c.height; center = c.center;
        }

        // Moves, then pushes out of each solid box along its axis of least overlap (a box top within 0.3, Unity's step offset, counts as ground).
        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            var flags = CollisionFlags.None;
            var hits = new List<ControllerColliderHit>();
            foreach (Collider c in Physics.Colliders())
            {
                // Other CharacterControllers are passed through here, unlike Unity, where
                // controllers block each other.
                if (c.isTrigger || c is CharacterController || gameObject.Hierarchy().Contains(c.gameObject)) continue;
                Bounds a = bounds, b = c.bounds;
                if (!a.Intersects(b)) continue;
                Vector3 lo = a.min, hi = a.max, blo = b.min, bhi = b.max;
                float ox = Math.Min(hi.x, bhi.x) - Math.Max(lo.x, blo.x), oy = Math.Min(hi.y, bhi.y) - Math.Max(lo.y, blo.y), oz = Math.Min(hi.z, bhi.z) - Math.Max(lo.z, blo.z);
                Vector3 n;
                float depth;
                if (a.center.y > b.center.y && oy <= 0.3f + Math.Max(0, -motion.y) || oy <= ox && oy <= oz) { n = a.center.y >= b.center.y ? Vector3.up : Vector3.down; depth = oy; }
                else if (ox <= oz) { n = a.center.x >= b.center.x ? Vector3.right : Vector3.left; depth = ox; }
                else { n = a.center.z >= b.center.z ? Vector3.forward : Vector3.back; depth = oz; }
                transform.position += n * depth;
                flags |= n.y > 0 ? CollisionFlags.Below : n.y < 0 ? CollisionFlags.Above : CollisionFlags.Sides;
                hits.Add(new ControllerColliderHit { collider = c, normal = n });
            }
            collisionFlags = flags;
            isGrounded = (flags & CollisionFlags.Below) != 0;
            foreach (ControllerColliderHit hit in hits)
                Messages.Send(gameObject, "OnControllerColliderHit", hit, true, SendMessageOptions.DontRequireReceiver);
            return flags;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        /// <summary>
        /// Only stored: nothing here applies gravity, velocity or forces, unlike Unity's simulated
        /// Rigidbody.
        /// </summary>
        public bool useGravity { get; set; } = true;
        /// <summary>
        /// Moves at once here; Unity applies MovePosition at the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
        internal override void CopyFrom(Component source) { var r = (Rigidbody)source; isKinematic = r.isKinematic; useGravity = r.useGravity; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public static class Physics
    {
        internal static List<(Collider, Collider)> contacts = new List<(Collider, Collider)>();
        internal static readonly List<Collider> colliders = new List<Collider>();

        internal static List<Collider> Colliders() { return colliders.Where(c => c.Live).ToList(); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, distance);
        }

        // The nearest box hit ahead within distance; a box the ray starts in is left out.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = distance;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                Bounds b = c.bounds;
                if (b.Contains(origin)) continue;
                float near = 0, far = float.PositiveInfinity;
                Vector3 normal = Vector3.zero;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = origin[i], dir = d[i], lo = b.min[i], hi = b.max[i];
                    if (Math.Abs(dir) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > near) { near = t1; normal = Vector3.zero; normal[i] = dir > 0 ? -1 : 1; }
                    far = Math.Min(far, t2);
                    miss = near > far;
                }
                if (miss || near > best) continue;
                best = near;
                found = true;
                hitInfo = new RaycastHit { collider = c, distance = near, point = origin + d * near, normal = normal };
            }
            return found;
        }

        // One fixed step of triggers: a trigger overlapping a CharacterController's or Rigidbody's collider, messages to both sides.
        internal static void Step()
        {
            List<Collider> all = Colliders();
            var now = new List<(Collider, Collider)>();
            foreach (Collider m in all)
            {
                if (!(m is CharacterController) && m.attachedRigidbody == null) continue;
                foreach (Collider c in all)
                {
                    if (c == m || !(m.isTrigger || c.isTrigger) || (m.attachedRigidbody != null && m.attachedRigidbody == c.attachedRigidbody)) continue;
                    var key = m.id < c.id ? (m, c) : (c, m);
                    if (!now.Contains(key) && m.bounds.Intersects(c.bounds)) now.Add(key);
                }
            }
            List<(Collider, Collider)> before = contacts;
            contacts = now;
            foreach (var k in now) Send(k, before.Contains(k) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var k in before) if (!now.Contains(k) && k.Item1.Live && k.Item2.Live) Send(k, "OnTriggerExit");
        }

        static void Send((Collider a, Collider b) k, string message)
        {
            foreach (var (self, other) in new[] { (k.a, k.b), (k.b, k.a) })
            {
                if (!self.Live || !other.Live) continue;
                Messages.Send(self.gameObject, message, other, true, SendMessageOptions.DontRequireReceiver);
                Rigidbody r = self.attachedRigidbody;
                if (r != null && r.gameObject != self.gameObject) Messages.Send(r.gameObject, message, other, true, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
