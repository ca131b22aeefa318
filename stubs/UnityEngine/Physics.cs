// Stand-in for UnityEngine's colliders, Rigidbody and CharacterController (Unity itself is not here): trigger boxes only, no simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !ReferenceEquals(t, null); t = t.m_parent)
                {
                    Rigidbody rb = t.m_gameObject.GetComponent<Rigidbody>();
                    if (!ReferenceEquals(rb, null)) return rb;
                }
                return null;
            }
        }

        // The world box of the collider (local box through the transform, as an axis-aligned box).
        public Bounds bounds
        {
            get
            {
                Vector3 c, s;
                LocalBox(out c, out s);
                Transform t = transform;
                Vector3 h = s * 0.5f;
                Bounds b = new Bounds(t.TransformPoint(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                    b.Encapsulate(t.TransformPoint(c + corner));
                }
                return b;
            }
        }

        internal virtual void LocalBox(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.one;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;

        /// <summary>
        /// The sphere is boxed as a cube of side 2 * radius, so its world bounds grow under
        /// rotation and stretch per axis under non-uniform scale; Unity sizes a sphere's bounds
        /// from the radius times the largest scale component.
        /// </summary>
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = Vector3.one * (radius * 2f); }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            float d = radius * 2f, len = Math.Max(height, d);
            s = new Vector3(d, d, d);
            s[Mathf.Clamp(direction, 0, 2)] = len;
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float slopeLimit { get; set; } = 45f;
        public float stepOffset { get; set; } = 0.3f;
        public bool detectCollisions { get; set; } = true;
        public Vector3 velocity { get; private set; }
        /// <summary>
        /// Always Below in this stub; Unity reports the sides actually touched during the last
        /// Move.
        /// </summary>
        public CollisionFlags collisionFlags { get { return CollisionFlags.Below; } }

        // Standing on the ground always: there is no physics world to fall through.
        public bool isGrounded { get { return true; } }

        public CollisionFlags Move(Vector3 motion)
        {
            // The whole motion is applied without collision, slope or step handling; Unity's Move
            // stops at colliders and climbs only within slopeLimit and stepOffset.
            transform.position = transform.position + motion;
            velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
            return CollisionFlags.Below;
        }

        /// <summary>
        /// The full speed is used, including its y part, and no gravity is added; Unity's
        /// SimpleMove ignores speed.y, applies gravity and returns whether the controller is
        /// grounded.
        /// </summary>
        public bool SimpleMove(Vector3 speed)
        {
            Move(speed * Time.deltaTime);
            velocity = speed;
            return true;
        }

        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            float d = radius * 2f;
            s = new Vector3(d, Math.Max(height, d), d);
        }
    }

    /// <summary>
    /// Nothing integrates this body: velocity, gravity and drag never move it and Sleep and WakeUp
    /// are empty, unlike Unity, whose physics step moves a non-kinematic Rigidbody.
    /// </summary>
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
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
        public void AddForce(Vector3 force) { if (!isKinematic && mass > 0f) velocity += force / mass * Time.fixedDeltaTime; }
        public void Sleep() { }
        public void WakeUp() { }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        static HashSet<(Collider, Collider)> s_overlaps = new HashSet<(Collider, Collider)>();

        internal static void ResetState() { s_overlaps = new HashSet<(Collider, Collider)>(); }

        static bool Usable(Collider c)
        {
            return !c.m_destroyed && c.enabled && !c.m_gameObject.m_destroyed && !c.m_gameObject.m_isAsset && c.m_gameObject.activeInHierarchy;
        }

        // The "moving" side of a pair: a Rigidbody or CharacterController on the object or above it.
        static object Mover(Collider c)
        {
            for (Transform t = c.transform; !ReferenceEquals(t, null); t = t.m_parent)
            {
                foreach (Component k in t.m_gameObject.m_components)
                {
                    if (k.m_destroyed) continue;
                    if (k is Rigidbody || k is CharacterController) return k;
                }
            }
            return null;
        }

        // Each frame: pairs whose boxes start overlapping get OnTriggerEnter, those that stop get OnTriggerExit.
        internal static void CheckTriggers()
        {
            List<Collider> all = new List<Collider>();
            foreach (GameObject go in EngineHost.LiveSceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_components)
                {
                    Collider col = c as Collider;
                    if (!ReferenceEquals(col, null) && Usable(col)) all.Add(col);
                }
            }
            object[] movers = new object[all.Count];
            bool anyMover = false;
            for (int i = 0; i < all.Count; i++) { movers[i] = Mover(all[i]); anyMover |= movers[i] != null; }
            Bounds[] boxes = new Bounds[all.Count];
            if (anyMover) for (int i = 0; i < all.Count; i++) boxes[i] = all[i].bounds;

            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                if (movers[i] == null) continue;
                for (int j = 0; j < all.Count; j++)
                {
                    if (i == j) continue;
                    if (movers[j] != null && (j < i || ReferenceEquals(movers[i], movers[j]))) continue;
                    if (!all[i].isTrigger && !all[j].isTrigger) continue;
                    // Overlap is tested on world axis-aligned boxes, so spheres and capsules count
                    // as touching once their boxes meet; Unity tests the real shapes.
                    if (!boxes[i].Intersects(boxes[j])) continue;
                    now.Add(Key(all[i], all[j]));
                }
            }

            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            foreach (var pair in now) if (!s_overlaps.Contains(pair)) entered.Add(pair);
            List<(Collider, Collider)> exited = new List<(Collider, Collider)>();
            foreach (var pair in s_overlaps) if (!now.Contains(pair)) exited.Add(pair);
            s_overlaps = now;

            // Only enter and exit are sent; Unity also sends OnTriggerStay while a pair keeps
            // overlapping.
            foreach (var pair in entered) Deliver("OnTriggerEnter", pair.Item1, pair.Item2);
            foreach (var pair in exited)
            {
                // a collider that was disabled, deactivated or destroyed leaves without a message
                if (Usable(pair.Item1) && Usable(pair.Item2)) Deliver("OnTriggerExit", pair.Item1, pair.Item2);
            }
        }

        static (Collider, Collider) Key(Collider a, Collider b)
        {
            return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
        }

        static void Deliver(string message, Collider a, Collider b)
        {
            Send(message, a, b);
            Send(message, b, a);
        }

        static void Send(string message, Collider self, Collider other)
        {
            if (!Usable(self) || !Usable(other)) return;
            GameObject go = self.m_gameObject;
            Lifecycle.DeliverMessage(go, message, other);
            Rigidbody rb = self.attachedRigidbody;
            if (!ReferenceEquals(rb, null) && !ReferenceEquals(rb.m_gameObject, go)) Lifecycle.DeliverMessage(rb.m_gameObject, message, other);
        }
    }
}
