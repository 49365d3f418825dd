// Stand-in for Unity's Rigidbody: velocity, forces, gravity and drag integrated each fixed step into the transform, with constraints.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private float m_Drag;
        [SerializeField] private float m_AngularDrag = 0.05f;
        [SerializeField] private bool m_UseGravity = true;
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private bool m_DetectCollisions = true;
        [SerializeField] private RigidbodyConstraints m_Constraints;
        [NonSerialized] private Vector3 m_Velocity;
        [NonSerialized] private Vector3 m_AngularVelocity;
        [NonSerialized] private Vector3 m_Force;
        [NonSerialized] private Vector3 m_Torque;
        /// <summary>
        /// Nothing here puts a body to sleep on its own. Unity puts a body to sleep once its energy
        /// stays below the sleep threshold, but this flag changes only through Sleep, WakeUp, the
        /// velocity setter and the Add calls.
        /// </summary>
        [NonSerialized] private bool m_Sleeping;

        // Bodies on active objects, kept by OnEnable/OnDisable.
        internal static readonly List<Rigidbody> s_Active = new List<Rigidbody>();

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set
            {
                m_Velocity = value;
                m_Sleeping = false;
            }
        }

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = Math.Max(value, 1e-7f); }
        }

        public float drag
        {
            get { return m_Drag; }
            set { m_Drag = value; }
        }

        public bool useGravity
        {
            get { return m_UseGravity; }
            set { m_UseGravity = value; }
        }

        // A kinematic body is moved only through its transform.
        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        // Off: its colliders take no part in triggers, contacts or queries.
        public bool detectCollisions
        {
            get { return m_DetectCollisions; }
            set { m_DetectCollisions = value; }
        }

        public RigidbodyConstraints constraints
        {
            get { return m_Constraints; }
            set { m_Constraints = value; }
        }

        internal bool IsDynamic => !m_IsKinematic;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            m_Sleeping = false;
            switch (mode)
            {
                case ForceMode.Force: m_Force += force / m_Mass; break;
                case ForceMode.Acceleration: m_Force += force; break;
                case ForceMode.Impulse: m_Velocity += force / m_Mass; break;
                case ForceMode.VelocityChange: m_Velocity += force; break;
            }
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            m_Sleeping = false;
            switch (mode)
            {
                // Torque is divided by mass here, not by an inertia tensor as in Unity, so a
                // body's shape and size don't change how fast it spins up.
                case ForceMode.Force: m_Torque += torque / m_Mass; break;
                case ForceMode.Acceleration: m_Torque += torque; break;
                case ForceMode.Impulse: m_AngularVelocity += torque / m_Mass; break;
                case ForceMode.VelocityChange: m_AngularVelocity += torque; break;
            }
        }

        // A push away from the explosion, fading to nothing at its radius (a radius of 0 reaches everywhere at full force).
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            if (explosionRadius > 0f && distance > explosionRadius)
            {
                return;
            }
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            Vector3 direction = distance > 1e-5f ? away / distance : Vector3.up;
            // Unity treats upwardsModifier as lowering the explosion's centre by that many units.
            // Here it is added as an upward part of the direction before normalising, so a push
            // along x with a modifier of 1 goes out at 45 degrees.
            direction = (direction + Vector3.up * upwardsModifier).normalized;
            AddForce(direction * (explosionForce * falloff), mode);
        }

        public void Sleep()
        {
            m_Sleeping = true;
            m_Velocity = Vector3.zero;
            m_AngularVelocity = Vector3.zero;
        }

        public void WakeUp()
        {
            m_Sleeping = false;
        }

        public bool IsSleeping()
        {
            return m_Sleeping;
        }

        internal void Integrate(float dt)
        {
            if (m_IsKinematic || m_Sleeping)
            {
                m_Force = Vector3.zero;
                m_Torque = Vector3.zero;
                return;
            }
            Vector3 acceleration = m_Force + (m_UseGravity ? Physics.gravity : Vector3.zero);
            m_Velocity += acceleration * dt;
            m_Velocity *= Math.Max(0f, 1f - m_Drag * dt);
            m_AngularVelocity += m_Torque * dt;
            m_AngularVelocity *= Math.Max(0f, 1f - m_AngularDrag * dt);
            m_Force = Vector3.zero;
            m_Torque = Vector3.zero;
            m_Velocity = Constrain(m_Velocity, RigidbodyConstraints.FreezePositionX, RigidbodyConstraints.FreezePositionY, RigidbodyConstraints.FreezePositionZ);
            m_AngularVelocity = Constrain(m_AngularVelocity, RigidbodyConstraints.FreezeRotationX, RigidbodyConstraints.FreezeRotationY, RigidbodyConstraints.FreezeRotationZ);
            Transform t = transform;
            if (m_Velocity != Vector3.zero)
            {
                t.position += m_Velocity * dt;
            }
            if (m_AngularVelocity != Vector3.zero)
            {
                t.rotation = Quaternion.Euler(m_AngularVelocity * (Mathf.Rad2Deg * dt)) * t.rotation;
            }
        }

        // The contact pushed the body out along normal: it keeps no speed into the surface.
        internal void Push(Vector3 offset)
        {
            offset = Constrain(offset, RigidbodyConstraints.FreezePositionX, RigidbodyConstraints.FreezePositionY, RigidbodyConstraints.FreezePositionZ);
            transform.position += offset;
            Vector3 normal = offset.normalized;
            float into = Vector3.Dot(m_Velocity, normal);
            if (into < 0f)
            {
                m_Velocity -= normal * into;
            }
        }

        private Vector3 Constrain(Vector3 v, RigidbodyConstraints x, RigidbodyConstraints y, RigidbodyConstraints z)
        {
            return new Vector3(
                (m_Constraints & x) != 0 ? 0f : v.x,
                (m_Constraints & y) != 0 ? 0f : v.y,
                (m_Constraints & z) != 0 ? 0f : v.z);
        }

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
