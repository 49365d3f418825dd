// Stand-in for Unity's Physics: each fixed step moves the bodies, keeps them out of solid colliders, sends trigger and collision messages, and answers ray and sphere queries, all on collider boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        private const int AllLayers = ~0;
        // Solid colliders this close count as touching (Unity's default contact offset).
        private const float ContactOffset = 0.01f;

        private static Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);
        private static Dictionary<(int, int, bool), Contact> s_Contacts = new Dictionary<(int, int, bool), Contact>();
        // Layer pairs that pass through each other (the project's layer collision matrix), as the host sets them.
        internal static readonly HashSet<(int, int)> s_IgnoredLayers = new HashSet<(int, int)>();

        static Physics()
        {
            PlayerLoopHooks.FixedUpdate += Simulate;
            PlayerLoopHooks.Reset += () =>
            {
                s_Gravity = new Vector3(0f, -9.81f, 0f);
                s_Contacts = new Dictionary<(int, int, bool), Contact>();
                s_IgnoredLayers.Clear();
                Collider.s_Active.Clear();
                Rigidbody.s_Active.Clear();
            };
        }

        public static Vector3 gravity
        {
            get { return s_Gravity; }
            set { s_Gravity = value; }
        }

        internal static void EnsureHooked()
        {
        }

        // ---- queries (triggers are hit too, as Unity's default; a collider the ray starts inside is not) ----

        // Ignore leaves the triggers out of the query.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<RaycastHit> hits = Cast(origin, direction, maxDistance, layerMask);
            // UseGlobal always acts as Collide here, so triggers are hit; in Unity, UseGlobal
            // follows the Physics.queriesHitTriggers switch, which is true by default.
            if (queryTriggerInteraction == QueryTriggerInteraction.Ignore)
            {
                hits.RemoveAll(h => h.collider.isTrigger);
            }
            hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        // Nearest first.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            // Sorted nearest first here; in Unity the order of RaycastAll results is undefined, so
            // code that treats the first element as the nearest works only with this stub.
            return Cast(origin, direction, maxDistance, layerMask).ToArray();
        }

        // The colliders whose box comes within radius of position.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider collider in Collider.s_Active.ToArray())
            {
                if (!collider.Participates || (layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                Bounds b = collider.bounds;
                Vector3 closest = new Vector3(
                    Mathf.Clamp(position.x, b.min.x, b.max.x),
                    Mathf.Clamp(position.y, b.min.y, b.max.y),
                    Mathf.Clamp(position.z, b.min.z, b.max.z));
                if ((closest - position).sqrMagnitude <= radius * radius)
                {
                    found.Add(collider);
                }
            }
            return found.ToArray();
        }

        private static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f)
            {
                return hits;
            }
            Vector3 d = direction.normalized;
            foreach (Collider collider in Collider.s_Active.ToArray())
            {
                if (!collider.Participates || (layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                float distance;
                if (RayBox(origin, d, collider.bounds, out distance) && distance <= maxDistance)
                {
                    hits.Add(new RaycastHit(collider, origin + d * distance, distance));
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        // Slab test: where the ray enters the box from outside.
        private static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float distance)
        {
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            Vector3 min = b.min;
            Vector3 max = b.max;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
                float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                if (Math.Abs(da) < 1e-9f)
                {
                    if (oa < lo || oa > hi)
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - oa) / da;
                float t2 = (hi - oa) / da;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far && near >= 0f;
        }

        // ---- the fixed step ----

        private static void Simulate()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody body in Rigidbody.s_Active.ToArray())
            {
                if (body != null && body.gameObject.activeInHierarchy)
                {
                    body.Integrate(dt);
                }
            }

            List<Collider> colliders = new List<Collider>();
            Dictionary<Collider, Bounds> boxes = new Dictionary<Collider, Bounds>();
            Dictionary<Collider, Rigidbody> bodies = new Dictionary<Collider, Rigidbody>();
            foreach (Collider collider in Collider.s_Active.ToArray())
            {
                if (collider.Participates)
                {
                    colliders.Add(collider);
                    boxes[collider] = collider.bounds;
                    bodies[collider] = collider.attachedRigidbody;
                }
            }

            Separate(colliders, boxes, bodies);

            Dictionary<(int, int, bool), Contact> now = new Dictionary<(int, int, bool), Contact>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    Rigidbody bodyA = bodies[a];
                    Rigidbody bodyB = bodies[b];
                    if ((bodyA != null && bodyA == bodyB) || !LayersTouch(a, b))
                    {
                        continue;
                    }
                    bool trigger = a.isTrigger || b.isTrigger;
                    // A trigger needs a body on one side; a collision needs a body that is not kinematic.
                    bool reports = trigger ? bodyA != null || bodyB != null
                        : (bodyA != null && bodyA.IsDynamic) || (bodyB != null && bodyB.IsDynamic);
                    if (!reports || !Touch(boxes[a], boxes[b], trigger ? 0f : ContactOffset))
                    {
                        continue;
                    }
                    (int, int, bool) key = (Math.Min(a.GetInstanceID(), b.GetInstanceID()), Math.Max(a.GetInstanceID(), b.GetInstanceID()), trigger);
                    Contact contact;
                    if (!s_Contacts.TryGetValue(key, out contact))
                    {
                        contact = new Contact { a = a, b = b, trigger = trigger, entered = false };
                    }
                    contact.boxA = boxes[a];
                    contact.boxB = boxes[b];
                    now[key] = contact;
                }
            }

            Dictionary<(int, int, bool), Contact> before = s_Contacts;
            s_Contacts = now;
            List<Contact> ended = new List<Contact>();
            foreach (KeyValuePair<(int, int, bool), Contact> pair in before)
            {
                // Unity sends no exit when a collider is disabled, deactivated or destroyed while touching.
                if (!now.ContainsKey(pair.Key) && pair.Value.a.Participates && pair.Value.b.Participates)
                {
                    ended.Add(pair.Value);
                }
            }
            foreach (Contact contact in new List<Contact>(now.Values))
            {
                bool first = !contact.entered;
                contact.entered = true;
                Send(contact, first ? "Enter" : "Stay");
            }
            foreach (Contact contact in ended)
            {
                Send(contact, "Exit");
            }
        }

        // Dynamic bodies are moved out of the solid colliders they sink into.
        private static void Separate(List<Collider> colliders, Dictionary<Collider, Bounds> boxes, Dictionary<Collider, Rigidbody> bodies)
        {
            foreach (Rigidbody body in Rigidbody.s_Active.ToArray())
            {
                if (body == null || !body.IsDynamic || !body.detectCollisions || !body.gameObject.activeInHierarchy)
                {
                    continue;
                }
                for (int pass = 0; pass < 4; pass++)
                {
                    bool moved = false;
                    foreach (Collider own in colliders)
                    {
                        if (own.isTrigger || bodies[own] != body)
                        {
                            continue;
                        }
                        foreach (Collider other in colliders)
                        {
                            if (other.isTrigger || bodies[other] == body || !LayersTouch(own, other))
                            {
                                continue;
                            }
                            Vector3 push;
                            if (!Penetration(boxes[own], boxes[other], out push))
                            {
                                continue;
                            }
                            Vector3 before = body.transform.position;
                            body.Push(push);
                            Vector3 shift = body.transform.position - before;
                            foreach (Collider moving in colliders)
                            {
                                if (bodies[moving] == body)
                                {
                                    Bounds box = boxes[moving];
                                    box.center += shift;
                                    boxes[moving] = box;
                                }
                            }
                            moved = shift != Vector3.zero;
                        }
                    }
                    if (!moved)
                    {
                        break;
                    }
                }
            }
        }

        private static bool LayersTouch(Collider a, Collider b)
        {
            int layerA = a.gameObject.layer;
            int layerB = b.gameObject.layer;
            return !s_IgnoredLayers.Contains((Math.Min(layerA, layerB), Math.Max(layerA, layerB)));
        }

        private static bool Touch(Bounds a, Bounds b, float offset)
        {
            return a.min.x <= b.max.x + offset && a.max.x >= b.min.x - offset
                && a.min.y <= b.max.y + offset && a.max.y >= b.min.y - offset
                && a.min.z <= b.max.z + offset && a.max.z >= b.min.z - offset;
        }

        // The shortest move that takes box a out of box b (along one axis), when they overlap.
        private static bool Penetration(Bounds a, Bounds b, out Vector3 push)
        {
            Vector3 normal;
            float depth = Separation(a, b, out normal);
            push = normal * depth;
            return depth > 1e-5f;
        }

        // How deep a and b overlap along their axis of least overlap (negative: apart), and the normal from b toward a.
        private static float Separation(Bounds a, Bounds b, out Vector3 normal)
        {
            float ox = Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x);
            float oy = Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y);
            float oz = Math.Min(a.max.z, b.max.z) - Math.Max(a.min.z, b.min.z);
            if (oy <= ox && oy <= oz)
            {
                normal = a.center.y >= b.center.y ? Vector3.up : Vector3.down;
                return oy;
            }
            if (ox <= oz)
            {
                normal = a.center.x >= b.center.x ? Vector3.right : Vector3.left;
                return ox;
            }
            normal = a.center.z >= b.center.z ? Vector3.forward : Vector3.back;
            return oz;
        }

        // OnTrigger*/OnCollision* go to each side's object and, when another, to the object of its body.
        private static void Send(Contact contact, string phase)
        {
            if (contact.trigger)
            {
                Deliver(contact.a, "OnTrigger" + phase, contact.b);
                Deliver(contact.b, "OnTrigger" + phase, contact.a);
                return;
            }
            Vector3 normal;
            Separation(contact.boxA, contact.boxB, out normal);
            Vector3 a = contact.boxA.min, b = contact.boxB.min, c = contact.boxA.max, d = contact.boxB.max;
            // Only one point, at the centre of the two boxes' overlap; Unity can report several
            // contact points per collision, found on the real shapes.
            Vector3 point = new Vector3(
                (Math.Max(a.x, b.x) + Math.Min(c.x, d.x)) * 0.5f,
                (Math.Max(a.y, b.y) + Math.Min(c.y, d.y)) * 0.5f,
                (Math.Max(a.z, b.z) + Math.Min(c.z, d.z)) * 0.5f);
            // Exit still carries a point and normal taken from the boxes of the last step in which
            // they touched; in Unity the Collision given to OnCollisionExit holds no contact
            // points.
            Deliver(contact.a, "OnCollision" + phase, new Collision(contact.b, new ContactPoint(point, normal)));
            Deliver(contact.b, "OnCollision" + phase, new Collision(contact.a, new ContactPoint(point, -normal)));
        }

        private static void Deliver(Collider receiver, string message, object value)
        {
            if (receiver == null)
            {
                return;
            }
            GameObject own = receiver.gameObject;
            Rigidbody body = receiver.attachedRigidbody;
            if (own != null && own.activeInHierarchy)
            {
                own.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
            }
            if (body != null && body.gameObject != own && body.gameObject.activeInHierarchy)
            {
                body.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
            }
        }

        private sealed class Contact
        {
            public Collider a;
            public Collider b;
            public bool trigger;
            public bool entered;
            public Bounds boxA;
            public Bounds boxB;
        }
    }

    public struct RaycastHit
    {
        private Collider m_Collider;
        private Vector3 m_Point;
        private float m_Distance;

        internal RaycastHit(Collider collider, Vector3 point, float distance)
        {
            m_Collider = collider;
            m_Point = point;
            m_Distance = distance;
        }

        public Collider collider => m_Collider;

        public Vector3 point => m_Point;

        public float distance => m_Distance;

        // The hit body's transform, or the collider's when it has no body.
        public Transform transform
        {
            get
            {
                if (m_Collider == null)
                {
                    return null;
                }
                Rigidbody body = m_Collider.attachedRigidbody;
                return body != null ? body.transform : m_Collider.transform;
            }
        }
    }

    public struct ContactPoint
    {
        private Vector3 m_Point;
        private Vector3 m_Normal;

        internal ContactPoint(Vector3 point, Vector3 normal)
        {
            m_Point = point;
            m_Normal = normal;
        }

        // Points from the other collider toward the one receiving the message.
        public Vector3 normal => m_Normal;
    }

    // What OnCollisionEnter/Stay/Exit receive: the other collider and the contact.
    public class Collision
    {
        private readonly Collider m_Collider;
        private readonly ContactPoint[] m_Contacts;

        internal Collision(Collider other, ContactPoint contact)
        {
            m_Collider = other;
            m_Contacts = new[] { contact };
        }

        public Collider collider => m_Collider;

        public ContactPoint[] contacts => m_Contacts;

        // The other side's body object, or its collider's object when it has no body.
        public Transform transform
        {
            get
            {
                Rigidbody body = m_Collider.attachedRigidbody;
                return body != null ? body.transform : m_Collider.transform;
            }
        }

        public GameObject gameObject => transform.gameObject;
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }
}
