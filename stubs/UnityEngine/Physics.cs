// Stand-in for UnityEngine: physics as plain geometry. Box, sphere and capsule colliders (a capsule is a box for rays),
// raycasts nearest first, rigidbodies moved each fixed step with swept contacts, and trigger overlaps.
// Host-side decisions: a trigger message is sent for any overlap that involves a trigger (Unity also wants a Rigidbody on
// one side); colliders on the same GameObject or the same Rigidbody never touch. Collision messages need a non-kinematic
// Rigidbody on one side, as in Unity. Movement by rb.position/MovePosition/velocity is swept; transform moves teleport.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Unity's VelocityChange mode (2) is absent; the three listed modes keep Unity's values.
    /// </summary>
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1 }
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    [System.Flags]
    public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

    public class PhysicMaterial : Object
    {
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial sharedMaterial;
        // The shared asset is handed out as is (Unity would instance it under the name "<name> (Instance)").
        public PhysicMaterial material { get => sharedMaterial; set => sharedMaterial = value; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        public Bounds bounds
        {
            get
            {
                LocalBox(out Vector3 c, out Vector3 s);
                Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 p = ToWorld(c + Vector3.Scale(s * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1)));
                    min = Vector3.Min(min, p);
                    max = Vector3.Max(max, p);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        internal Vector3 Center { get { LocalBox(out Vector3 c, out _); return ToWorld(c); } }

        internal Vector3 ToWorld(Vector3 local) => transform.position + transform.rotation * Vector3.Scale(local, transform.lossyScale);

        internal Vector3 ToLocalDir(Vector3 d)
        {
            Vector3 s = transform.lossyScale, l = Quaternion.Inverse(transform.rotation) * d;
            return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
        }

        internal Vector3 ToLocal(Vector3 p) => ToLocalDir(p - transform.position);

        /// Center and size in local space of the box that stands for this collider in raycasts.
        internal abstract void LocalBox(out Vector3 center, out Vector3 size);

        /// The nearest point of the collider to position (position itself when inside).
        public virtual Vector3 ClosestPoint(Vector3 position)
        {
            LocalBox(out Vector3 c, out Vector3 s);
            Vector3 l = ToLocal(position) - c, h = s * 0.5f;
            return ToWorld(c + new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z)));
        }

        /// Ray entry distance along the unit direction d; a ray starting inside does not hit.
        internal virtual bool Hit(Vector3 o, Vector3 d, out float t, out Vector3 normal)
        {
            LocalBox(out Vector3 c, out Vector3 s);
            Vector3 lo = ToLocal(o) - c, ld = ToLocalDir(d);
            float tmin = float.MinValue, tmax = float.MaxValue;
            int axis = 0;
            t = 0f;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                float h = s[i] * 0.5f;
                if (Mathf.Abs(ld[i]) < 1e-9f)
                {
                    if (lo[i] < -h || lo[i] > h)
                    {
                        return false;
                    }
                    continue;
                }
                float a = (-h - lo[i]) / ld[i], b = (h - lo[i]) / ld[i];
                if (a > b)
                {
                    (a, b) = (b, a);
                }
                if (a > tmin)
                {
                    tmin = a;
                    axis = i;
                }
                tmax = Mathf.Min(tmax, b);
            }
            if (tmin > tmax || tmin <= 0f)
            {
                return false;
            }
            Vector3 n = Vector3.zero, sc = transform.lossyScale;
            n[axis] = -Mathf.Sign(ld[axis]) / sc[axis];
            normal = (transform.rotation * n).normalized;
            t = tmin;
            return true;
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            // The surface normal that Hit finds is discarded, because this RaycastHit has no
            // normal field, unlike Unity's.
            if (!Hit(ray.origin, ray.direction, out float t, out _) || t > maxDistance)
            {
                return false;
            }
            hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = this };
            return true;
        }

        internal bool Live => this != null && enabled && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = Vector3.one * radius * 2f; }

        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 c = ToWorld(center), d = position - c;
            return d.magnitude <= WorldRadius ? position : c + d.normalized * WorldRadius;
        }

        internal override bool Hit(Vector3 o, Vector3 d, out float t, out Vector3 normal)
        {
            Vector3 c = ToWorld(center), m = o - c;
            float r = WorldRadius, b = Vector3.Dot(m, d), disc = b * b - (m.sqrMagnitude - r * r);
            t = -b - Mathf.Sqrt(Mathf.Max(disc, 0f));
            normal = (o + d * t - c).normalized;
            return disc >= 0f && t > 0f;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        /// 0 = X, 1 = Y, 2 = Z.
        public int direction = 1;

        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            s = Vector3.one * radius * 2f;
            s[direction] = Mathf.Max(height, radius * 2f);
        }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 axis = Vector3.zero, sc = transform.lossyScale;
            axis[direction] = Mathf.Max(height * 0.5f - radius, 0f);
            Vector3 a = ToWorld(center - axis), b = ToWorld(center + axis), ab = b - a;
            float r = radius * Mathf.Max(Mathf.Abs(sc[(direction + 1) % 3]), Mathf.Abs(sc[(direction + 2) % 3]));
            float k = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(position - a, ab) / ab.sqrMagnitude) : 0f;
            Vector3 q = a + ab * k, d = position - q;
            return d.magnitude <= r ? position : q + d.normalized * r;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public float drag;
        public RigidbodyConstraints constraints;
        internal bool swept;
        internal Vector3 sweepFrom;

        public Vector3 position
        {
            get => transform.position;
            // Setting rb.position and calling MovePosition both move the transform at once, and
            // the move is swept at the next step. In Unity, setting rb.position teleports the
            // body, and MovePosition takes effect only in the next physics step.
            set { MovePosition(value); }
        }

        public void MovePosition(Vector3 position)
        {
            if (!swept)
            {
                sweepFrom = transform.position;
                swept = true;
            }
            transform.position = position;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }
            float dt = mode == ForceMode.Force || mode == ForceMode.Acceleration ? Time.fixedDeltaTime : 1f;
            // Velocity changes at once, so it can be read straight after the call. Unity gathers
            // forces and applies them in the next simulation step.
            velocity += force * dt / (mode == ForceMode.Force || mode == ForceMode.Impulse ? mass : 1f);
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        struct Contact
        {
            public Collider a, b;
            public Vector3 point, normal;
        }

        static Dictionary<(Collider, Collider), Contact> s_Collisions = new Dictionary<(Collider, Collider), Contact>();
        static HashSet<(Collider, Collider)> s_Triggers = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = hits.Length > 0 ? hits[0] : default;
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);

        /// Hits sorted nearest first. Triggers are hit unless QueryTriggerInteraction.Ignore.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Ray ray = new Ray(origin, direction);
            foreach (Collider c in Colliders(layerMask, queryTriggerInteraction))
            {
                if (c.Raycast(ray, out RaycastHit hit, maxDistance))
                {
                    hits.Add(hit);
                }
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        static List<Collider> Colliders(int layerMask, QueryTriggerInteraction q)
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.Live && (layerMask & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && q == QueryTriggerInteraction.Ignore))
                {
                    list.Add(c);
                }
            }
            return list;
        }

        /// Alternating projections between two convex shapes meet inside both when they overlap.
        static bool Overlaps(Collider a, Collider b)
        {
            if (!Box(a).Intersects(Box(b)))
            {
                return false;
            }
            Vector3 p = a.Center, q = p;
            for (int i = 0; i < 8; i++)
            {
                q = b.ClosestPoint(p);
                p = a.ClosestPoint(q);
            }
            return (p - q).sqrMagnitude < 1e-6f;
        }

        // World bounds, cached during a step for the colliders that do not move.
        static Dictionary<Collider, Bounds> s_Bounds;

        static Bounds Box(Collider c) => s_Bounds != null && s_Bounds.TryGetValue(c, out Bounds b) ? b : c.bounds;

        static Bounds Swept(Collider c, Vector3 delta)
        {
            Bounds b = c.bounds;
            b.Encapsulate(b.min - delta);
            b.Encapsulate(b.max - delta);
            return b;
        }

        static (Collider, Collider) Key(Collider a, Collider b)
            => RuntimeHelpers.GetHashCode(a) < RuntimeHelpers.GetHashCode(b) ? (a, b) : (b, a);

        static void Send(Collider c, string message, object arg)
        {
            if (c == null || !c.gameObject.activeInHierarchy)
            {
                return;
            }
            c.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject)
            {
                rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            }
        }

        static Collision Make(Collider self, Collider other, Contact k, bool withContacts)
        {
            bool flip = self != k.a;
            ContactPoint cp = new ContactPoint { point = k.point, normal = flip ? -k.normal : k.normal };
            return new Collision { collider = other, contacts = withContacts ? new[] { cp } : new ContactPoint[0] };
        }

        /// One fixed step: moves the rigidbodies, finds contacts along their swept paths and trigger overlaps, then sends
        /// OnCollisionEnter/Exit and OnTriggerEnter/Stay/Exit.
        internal static void Step(float dt)
        {
            List<Collider> all = Colliders(AllLayers, QueryTriggerInteraction.Collide);
            s_Bounds = new Dictionary<Collider, Bounds>();
            Dictionary<Collider, Rigidbody> body = new Dictionary<Collider, Rigidbody>();
            foreach (Collider c in all)
            {
                s_Bounds[c] = c.bounds;
                body[c] = c.attachedRigidbody;
            }
            Dictionary<(Collider, Collider), Contact> collisions = new Dictionary<(Collider, Collider), Contact>();
            // Inactive bodies too: a body switched off after a move (a pooled bullet) must not keep that move's sweep.
            // Moving bodies first, so a contact is found by the sweep of the body that moved into it.
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>(true).OrderBy(rb => !rb.swept && rb.velocity == Vector3.zero))
            {
                Transform t = rb.transform;
                Vector3 from = rb.swept ? rb.sweepFrom : t.position;
                rb.swept = false;
                if (rb.isKinematic || !rb.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (rb.useGravity)
                {
                    rb.velocity += gravity * dt;
                }
                rb.velocity *= 1f / (1f + rb.drag * dt);
                for (int i = 0; i < 3; i++)
                {
                    if (((int)rb.constraints & (2 << i)) != 0)
                    {
                        Vector3 v = rb.velocity;
                        v[i] = 0f;
                        rb.velocity = v;
                    }
                }
                // Bodies move one at a time, and only the moving body is held back at a contact.
                // The body it hits is never pushed, and mass plays no part in this step, unlike
                // Unity, where colliding rigidbodies exchange momentum.
                t.position += rb.velocity * dt;
                List<Collider> own = all.FindAll(c => body[c] == rb);
                own.ForEach(c => s_Bounds.Remove(c));
                foreach (Collider c in own)
                {
                    if (c.isTrigger)
                    {
                        continue;
                    }
                    Vector3 delta = t.position - from, cc = c.Center;
                    Bounds swept = Swept(c, delta);
                    foreach (Collider o in all)
                    {
                        Vector3 point, normal;
                        if (!swept.Intersects(Box(o)) || o.isTrigger || o.gameObject == c.gameObject || body[o] == rb || collisions.ContainsKey(Key(c, o)))
                        {
                            continue;
                        }
                        float len = delta.magnitude, kept;
                        if (len > 1e-6f && o.Hit(cc - delta, delta / len, out float hitT, out normal) && hitT <= len)
                        {
                            point = cc - delta + delta / len * hitT;
                            t.position = from + delta / len * hitT;
                            kept = hitT / len;
                        }
                        else if (Overlaps(c, o))
                        {
                            point = o.ClosestPoint(cc);
                            normal = (cc - point).sqrMagnitude > 1e-8f ? (cc - point).normalized : (cc - o.Center).normalized;
                            // Back along this step's path to about where the overlap began, so a resting body stays
                            // in contact without sinking.
                            float lo = 0f, hi = 1f;
                            for (int k = 0; k < 6 && Vector3.Dot(delta, normal) < 0f; k++)
                            {
                                t.position = from + delta * ((lo + hi) * 0.5f);
                                if (Overlaps(c, o))
                                {
                                    hi = (lo + hi) * 0.5f;
                                }
                                else
                                {
                                    lo = (lo + hi) * 0.5f;
                                }
                            }
                            t.position = from + delta * hi;
                            kept = hi;
                        }
                        else
                        {
                            continue;
                        }
                        // The body keeps the part of the rest of its move that runs along the surface.
                        Vector3 rest = delta * (1f - kept);
                        t.position += rest - normal * Vector3.Dot(rest, normal);
                        // Only the part of the velocity that points into the surface is removed.
                        // Nothing bounces, slows by friction or turns, and sharedMaterial is never
                        // read, unlike Unity, where the PhysicMaterial sets bounciness and
                        // friction and contacts can spin a body.
                        rb.velocity -= normal * Mathf.Min(0f, Vector3.Dot(rb.velocity, normal));
                        collisions[Key(c, o)] = new Contact { a = c, b = o, point = point, normal = normal };
                        delta = t.position - from;
                        cc = c.Center;
                        swept = Swept(c, delta);
                    }
                }
                own.ForEach(c => s_Bounds[c] = c.bounds);
            }

            HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>();
            foreach (Collider c in all)
            {
                if (!c.isTrigger)
                {
                    continue;
                }
                foreach (Collider o in all)
                {
                    if (Box(c).Intersects(Box(o)) && o != c && o.gameObject != c.gameObject && (body[c] == null || body[o] != body[c]) && !triggers.Contains(Key(c, o)) && Overlaps(c, o))
                    {
                        triggers.Add(Key(c, o));
                    }
                }
            }

            s_Bounds = null;
            Dictionary<(Collider, Collider), Contact> oldCollisions = s_Collisions;
            HashSet<(Collider, Collider)> oldTriggers = s_Triggers;
            s_Collisions = collisions;
            s_Triggers = triggers;
            // Only OnCollisionEnter and OnCollisionExit are sent. Unity also sends OnCollisionStay
            // on every step while two colliders keep touching.
            foreach (KeyValuePair<(Collider, Collider), Contact> kv in collisions)
            {
                if (!oldCollisions.ContainsKey(kv.Key))
                {
                    Send(kv.Value.a, "OnCollisionEnter", Make(kv.Value.a, kv.Value.b, kv.Value, true));
                    Send(kv.Value.b, "OnCollisionEnter", Make(kv.Value.b, kv.Value.a, kv.Value, true));
                }
            }
            foreach (KeyValuePair<(Collider, Collider), Contact> kv in oldCollisions)
            {
                if (!collisions.ContainsKey(kv.Key) && kv.Key.Item1 != null && kv.Key.Item2 != null && kv.Key.Item1.Live && kv.Key.Item2.Live)
                {
                    Send(kv.Value.a, "OnCollisionExit", Make(kv.Value.a, kv.Value.b, kv.Value, false));
                    Send(kv.Value.b, "OnCollisionExit", Make(kv.Value.b, kv.Value.a, kv.Value, false));
                }
            }
            foreach ((Collider a, Collider b) in triggers)
            {
                string message = oldTriggers.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                Send(a, message, b);
                Send(b, message, a);
            }
            foreach ((Collider a, Collider b) in oldTriggers)
            {
                if (!triggers.Contains((a, b)) && a != null && b != null && a.Live && b.Live)
                {
                    Send(a, "OnTriggerExit", b);
                    Send(b, "OnTriggerExit", a);
                }
            }
        }

        internal static void Reset()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
            s_Collisions.Clear();
            s_Triggers.Clear();
        }
    }

    public static partial class EngineLoop
    {
        static partial void PhysicsStep(float fixedDt) { Physics.Step(fixedDt); }

        static partial void ResetExtras() { PhysicsReset(); }

        /// Clears the static state of physics (kept separate in case ResetExtras gets more callers).
        internal static void PhysicsReset() { Physics.Reset(); }
    }
}
