// Stand-in for the Unity engine (UnityEngine): plain physics (rigidbodies, colliders, contacts, raycasts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    /// <summary>Moves its object by its velocity each physics step unless kinematic; forces change the velocities.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1, drag, angularDrag = 0.05f;
        public RigidbodyConstraints constraints;
        // Force and Acceleration modes act over the next step: velocity change per second.
        internal Vector3 accel, angularAccel;

        static Rigidbody() { Engine.physicsStep = Physics.Step; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => Add(ref velocity, ref accel, force, mode);
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => Add(ref angularVelocity, ref angularAccel, torque, mode);

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - transform.position, force), mode);
        }

        // Kinematic bodies ignore forces, as in the engine; mass stands in for the inertia too.
        void Add(ref Vector3 v, ref Vector3 perSecond, Vector3 f, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: perSecond += f / mass; break;
                case ForceMode.Acceleration: perSecond += f; break;
                case ForceMode.Impulse: v += f / mass; break;
                default: v += f; break;
            }
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        static Collider() { Engine.physicsStep = Physics.Step; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal abstract Shape WorldShape();

        // Local box (centre, size) as a world axis-aligned box around its transformed corners.
        internal Shape WorldBox(Vector3 center, Vector3 size)
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 w = transform.TransformPoint(corner);
                min = Vector3.Min(min, w);
                max = Vector3.Max(max, w);
            }
            return Shape.Box(min, max);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Shape WorldShape()
        {
            Vector3 s = transform.lossyScale;
            Vector3 c = transform.TransformPoint(center);
            return Shape.Capsule(c, c, radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// A rotated box is tested as the world axis-aligned box around its corners, so it covers
        /// more room than in Unity, which tests the oriented box itself.
        /// </summary>
        internal override Shape WorldShape() => WorldBox(center, size);
    }

    /// <summary>Stands as a box: a unit box around its object unless centre and size say otherwise.</summary>
    public class MeshCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Shape WorldShape() => WorldBox(center, size);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        public int direction = 1; // 0 X, 1 Y, 2 Z

        internal override Shape WorldShape()
        {
            Vector3 axis = direction == 0 ? Vector3.right : direction == 1 ? Vector3.up : Vector3.forward;
            Vector3 s = transform.lossyScale;
            float radial = 0;
            for (int i = 0; i < 3; i++) if (i != direction) radial = Mathf.Max(radial, Mathf.Abs(s[i]));
            float half = Mathf.Max(0, height * 0.5f - radius);
            return Shape.Capsule(transform.TransformPoint(center - axis * half), transform.TransformPoint(center + axis * half), radius * radial);
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    /// <summary>What OnCollisionEnter receives: the other side of the contact.</summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;
        public GameObject gameObject => transform.gameObject;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    /// <summary>
    /// A world shape: a capsule (segment a-b grown by r; a sphere when a == b) or an axis-aligned box.
    /// Tests go through the distance from a point, which is convex along any segment.
    /// </summary>
    internal struct Shape
    {
        public bool box;
        public Vector3 a, b, min, max; // min/max: the box, or the capsule's bounds
        public float r;

        public static Shape Capsule(Vector3 a, Vector3 b, float r) =>
            new Shape { a = a, b = b, r = r, min = Vector3.Min(a, b) - Vector3.one * r, max = Vector3.Max(a, b) + Vector3.one * r };
        public static Shape Box(Vector3 min, Vector3 max) => new Shape { box = true, min = min, max = max, a = (min + max) * 0.5f, b = (min + max) * 0.5f };

        public Vector3 Center => (a + b) * 0.5f;

        Vector3 OnSegment(Vector3 p)
        {
            Vector3 d = b - a;
            float len2 = d.sqrMagnitude;
            return len2 < 1e-12f ? a : a + d * Mathf.Clamp01(Vector3.Dot(p - a, d) / len2);
        }

        Vector3 Clamp(Vector3 p) => Vector3.Min(Vector3.Max(p, min), max);

        /// <summary>Distance from p to the shape, zero or below inside.</summary>
        public float Distance(Vector3 p) => box ? (p - Clamp(p)).magnitude : (p - OnSegment(p)).magnitude - r;

        public Vector3 ClosestPoint(Vector3 p)
        {
            if (box) return Clamp(p);
            Vector3 q = OnSegment(p), d = p - q;
            return d.magnitude > r ? q + d.normalized * r : p;
        }

        public Vector3 Normal(Vector3 p)
        {
            if (!box) return (p - OnSegment(p)).normalized;
            // The face that p lies farthest beyond (or least inside).
            Vector3 c = Center, h = (max - min) * 0.5f, n = Vector3.zero;
            int best = 0; float most = float.MinValue;
            for (int i = 0; i < 3; i++)
            {
                float out_ = Mathf.Abs(p[i] - c[i]) - h[i];
                if (out_ > most) { most = out_; best = i; }
            }
            n[best] = p[best] >= c[best] ? 1 : -1;
            return n;
        }

        public bool BoundsOverlap(Shape o) =>
            min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;

        public bool Overlaps(Shape o)
        {
            if (!BoundsOverlap(o)) return false;
            if (!box) return o.MinDistanceAlong(a, b) <= r;
            if (!o.box) return MinDistanceAlong(o.a, o.b) <= o.r;
            return true;
        }

        /// <summary>Smallest distance from this shape to a point moving along p0-p1 (ternary search; convex).</summary>
        public float MinDistanceAlong(Vector3 p0, Vector3 p1) => Distance(Vector3.LerpUnclamped(p0, p1, ArgMin(p0, p1, 0, 1)));

        float ArgMin(Vector3 p0, Vector3 p1, float lo, float hi)
        {
            if ((p1 - p0).sqrMagnitude < 1e-12f) return lo;
            for (int i = 0; i < 80 && hi - lo > 1e-7f; i++)
            {
                float m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
                if (Distance(Vector3.LerpUnclamped(p0, p1, m1)) < Distance(Vector3.LerpUnclamped(p0, p1, m2))) hi = m2; else lo = m1;
            }
            return (lo + hi) * 0.5f;
        }

        /// <summary>
        /// First t in [0,1] where a sphere of radius r moving from p0 to p1 touches this shape, or -1.
        /// A start already touching does not count.
        /// </summary>
        public float FirstHit(Vector3 p0, Vector3 p1, float radius)
        {
            if (Distance(p0) <= radius) return -1;
            Shape path = Capsule(p0, p1, radius);
            if (!BoundsOverlap(path)) return -1;
            float lo = 0, hi = ArgMin(p0, p1, 0, 1);
            if (Distance(Vector3.LerpUnclamped(p0, p1, hi)) > radius) return -1;
            for (int i = 0; i < 60; i++)
            {
                float mid = (lo + hi) * 0.5f;
                if (Distance(Vector3.LerpUnclamped(p0, p1, mid)) <= radius) hi = mid; else lo = mid;
            }
            return hi;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        // Overlapping pairs of the last step; true for trigger pairs.
        static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

        static bool Live(Collider c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        // Enabled colliders of active scene objects (prefabs are not in the scene), in creation order.
        static List<Collider> Colliders() => new List<Collider>(Object.FindObjectsOfType<Collider>()).FindAll(c => c.enabled);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            // A ray of infinite length is cut at 100000 units here; Unity's Raycast sets no such
            // limit.
            float length = Mathf.Min(maxDistance, 100000f), best = float.MaxValue;
            Vector3 end = origin + dir * length;
            foreach (Collider c in Colliders())
            {
                if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
                Shape s = c.WorldShape();
                float t = s.FirstHit(origin, end, 0);
                if (t < 0 || t * length >= best) continue;
                best = t * length;
                Vector3 p = origin + dir * best;
                hitInfo = new RaycastHit { point = p, distance = best, normal = s.Normal(p), collider = c };
            }
            return best != float.MaxValue;
        }

        /// <summary>One physics step: move the bodies (a moving sphere stops at what it meets first), then report new and ended overlaps.</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
                if (!rb.isKinematic) Move(rb, dt);

            var live = Colliders();
            var shapes = live.ConvertAll(c => c.WorldShape());
            var rbs = live.ConvertAll(c => c.attachedRigidbody);
            var now = new Dictionary<(Collider, Collider), bool>();
            var entered = new List<(Collider, Collider, bool, Vector3)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    // Only pairs with no body at all, or with both colliders on the same body, are
                    // skipped. So two kinematic bodies, or a kinematic body against a static
                    // collider, still get OnCollisionEnter here; Unity sends collision messages
                    // only when a non-kinematic body takes part.
                    if ((rbs[i] == null && rbs[j] == null) || rbs[i] == rbs[j] || !shapes[i].Overlaps(shapes[j])) continue;
                    var key = (live[i], live[j]);
                    bool trigger = live[i].isTrigger || live[j].isTrigger;
                    now[key] = trigger;
                    if (!touching.ContainsKey(key) && !touching.ContainsKey((live[j], live[i])))
                        entered.Add((live[i], live[j], trigger, shapes[j].ClosestPoint(shapes[i].Center)));
                }
            var exited = new List<(Collider, Collider)>();
            foreach (var pair in touching)
                if (pair.Value && !now.ContainsKey(pair.Key) && !now.ContainsKey((pair.Key.Item2, pair.Key.Item1)) && Live(pair.Key.Item1) && Live(pair.Key.Item2))
                    exited.Add(pair.Key);
            touching = now;

            foreach (var (a, b, trigger, point) in entered)
            {
                if (trigger)
                {
                    Send(a, "OnTriggerEnter", b);
                    Send(b, "OnTriggerEnter", a);
                }
                else
                {
                    Send(a, "OnCollisionEnter", MakeCollision(a, b, point));
                    Send(b, "OnCollisionEnter", MakeCollision(b, a, point));
                }
            }
            // Ends are reported only for trigger pairs. Unity also sends OnCollisionExit, and
            // OnTriggerStay and OnCollisionStay while a pair keeps touching; none of these are
            // sent here.
            foreach (var (a, b) in exited)
            {
                Send(a, "OnTriggerExit", b);
                Send(b, "OnTriggerExit", a);
            }
        }

        static void Move(Rigidbody rb, float dt)
        {
            if (rb.useGravity) rb.velocity += gravity * dt;
            rb.velocity = (rb.velocity + rb.accel * dt) / (1 + rb.drag * dt);
            rb.angularVelocity = (rb.angularVelocity + rb.angularAccel * dt) / (1 + rb.angularDrag * dt);
            rb.accel = rb.angularAccel = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (((int)rb.constraints & (2 << i)) != 0) { Vector3 v = rb.velocity; v[i] = 0; rb.velocity = v; }
                if (((int)rb.constraints & (16 << i)) != 0) { Vector3 w = rb.angularVelocity; w[i] = 0; rb.angularVelocity = w; }
            }

            // Each solid sphere of the body sweeps along the move; the first solid shape met ends it there
            // (a shape it already touches stops it only when moving further in).
            Vector3 delta = rb.velocity * dt;
            float first = 1, move = 1;
            Vector3 normal = Vector3.zero;
            List<Collider> all = delta != Vector3.zero ? Colliders() : new List<Collider>();
            foreach (Collider own in all)
            {
                // Only the body's solid sphere colliders stop its move, so a body with just box,
                // capsule or mesh colliders passes through everything; Unity collides every
                // collider shape of a body.
                if (!(own is SphereCollider) || own.isTrigger || own.attachedRigidbody != rb) continue;
                Shape s = own.WorldShape();
                foreach (Collider other in all)
                {
                    if (other.isTrigger || other.attachedRigidbody == rb) continue;
                    Shape o = other.WorldShape();
                    float d0 = o.Distance(s.a);
                    float t = d0 > s.r ? o.FirstHit(s.a, s.a + delta, s.r) : o.Distance(s.a + delta) < d0 ? 0 : -1;
                    if (t < 0 || t >= first) continue;
                    first = t;
                    normal = o.Normal(s.a + delta * t);
                    // A millimetre deeper, so that the overlap test sees the contact.
                    move = t == 0 ? 0 : Mathf.Min(1, t + 0.001f / delta.magnitude);
                }
            }
            rb.transform.position += delta * move;
            // Hitting a surface only removes the velocity into it, with no bounce, friction or
            // spin from the contact; Unity applies the physics material's friction and bounciness.
            if (first < 1 && Vector3.Dot(rb.velocity, normal) < 0)
                rb.velocity -= normal * Vector3.Dot(rb.velocity, normal);

            float angle = rb.angularVelocity.magnitude * dt * Mathf.Rad2Deg;
            if (angle > 0)
                rb.transform.rotation = Quaternion.AngleAxis(angle, rb.angularVelocity) * rb.transform.rotation;
        }

        static Collision MakeCollision(Collider self, Collider other, Vector3 point)
        {
            Rigidbody mine = self.attachedRigidbody, theirs = other.attachedRigidbody;
            Vector3 normal = (self.WorldShape().Center - point).normalized;
            // One contact point is made per Collision, and both sides of the pair get the same
            // point; Unity can report several contacts across the touching area.
            return new Collision
            {
                collider = other,
                rigidbody = theirs,
                relativeVelocity = (theirs != null ? theirs.velocity : Vector3.zero) - (mine != null ? mine.velocity : Vector3.zero),
                contacts = new[] { new ContactPoint { point = point, normal = normal, thisCollider = self, otherCollider = other } }
            };
        }

        // To the scripts of the collider's object and, when it differs, of its rigidbody's object.
        static void Send(Collider to, string message, object arg)
        {
            Rigidbody rb = to.attachedRigidbody;
            GameObject own = to.gameObject;
            if (own != null && own.activeInHierarchy) own.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            if (rb != null && rb.gameObject != own && rb.gameObject.activeInHierarchy)
                rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
