// Stand-in for Unity's Collider: a world-space axis-aligned box (around the shape, rotation included) for triggers, contacts and queries.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        // Colliders on active objects (enabled or not), kept by OnEnable/OnDisable.
        internal static readonly List<Collider> s_Active = new List<Collider>();

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds();
                Vector3 c = local.center;
                Vector3 e = local.extents;
                Transform t = transform;
                Vector3 min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
                Vector3 max = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = t.TransformPoint(new Vector3(
                        c.x + ((i & 1) == 0 ? -e.x : e.x),
                        c.y + ((i & 2) == 0 ? -e.y : e.y),
                        c.z + ((i & 4) == 0 ? -e.z : e.z)));
                    min = new Vector3(Math.Min(min.x, corner.x), Math.Min(min.y, corner.y), Math.Min(min.z, corner.z));
                    max = new Vector3(Math.Max(max.x, corner.x), Math.Max(max.y, corner.y), Math.Max(max.z, corner.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        // The Rigidbody on this object or the nearest parent that has one.
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        // Takes part in physics now: enabled, on an active object, its body (if any) detecting collisions.
        internal bool Participates
        {
            get
            {
                if (this == null || !m_Enabled || !gameObject.activeInHierarchy)
                {
                    return false;
                }
                Rigidbody body = attachedRigidbody;
                return body == null || body.detectCollisions;
            }
        }

        // The shape's box in the object's own space.
        internal abstract Bounds LocalBounds();

        private void OnEnable()
        {
            if (!s_Active.Contains(this))
            {
                s_Active.Add(this);
            }
            Physics.EnsureHooked();
        }

        private void OnDisable()
        {
            s_Active.Remove(this);
        }
    }
}
