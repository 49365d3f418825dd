// Stand-in for Unity's NavMeshAgent: walks its object straight toward the destination at its speed each frame (the whole world counts as nav mesh, level at the agent's height).
using System;
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        [SerializeField] private float m_Speed = 3.5f;
        [SerializeField] private float m_Acceleration = 8f;
        [SerializeField] private float m_StoppingDistance;
        [SerializeField] private bool m_UpdateRotation = true;
        [NonSerialized] private bool m_HasPath;
        [NonSerialized] private Vector3 m_Destination;
        [NonSerialized] private Vector3 m_Velocity;
        [NonSerialized] private bool m_IsStopped;

        // Agents on active objects and enabled, kept by OnEnable/OnDisable.
        private static readonly List<NavMeshAgent> s_Active = new List<NavMeshAgent>();

        static NavMeshAgent()
        {
            PlayerLoopHooks.Update += TickAll;
            PlayerLoopHooks.Reset += () => s_Active.Clear();
        }

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        // Held only: the agent reaches its speed at once.
        public float acceleration
        {
            get { return m_Acceleration; }
            set { m_Acceleration = value; }
        }

        // On: the object turns (about the vertical) to face where it walks.
        public bool updateRotation
        {
            get { return m_UpdateRotation; }
            set { m_UpdateRotation = value; }
        }

        public bool isStopped
        {
            get { return m_IsStopped; }
            set { m_IsStopped = value; }
        }

        public bool isOnNavMesh => isActiveAndEnabled;

        public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;

        // Straight lines need no computing: a path is ready as soon as it is asked for.
        public bool pathPending => false;

        // Straight-line distance left to the destination; 0 without one.
        public float remainingDistance => m_HasPath ? Vector3.Distance(transform.position, Goal) : 0f;

        // The destination brought to the agent's height: it walks on its level, as on a nav mesh.
        private Vector3 Goal => new Vector3(m_Destination.x, transform.position.y, m_Destination.z);

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        // Puts the object there at once; the path is dropped.
        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            ResetPath();
            return true;
        }

        public void ResetPath()
        {
            m_HasPath = false;
            m_Velocity = Vector3.zero;
        }

        private void Step(float dt)
        {
            if (!m_HasPath || m_IsStopped || dt <= 0f)
            {
                m_Velocity = Vector3.zero;
                return;
            }
            Transform t = transform;
            Vector3 toGoal = Goal - t.position;
            float distance = toGoal.magnitude;
            float move = Math.Min(m_Speed * dt, distance - m_StoppingDistance);
            if (move <= 0f)
            {
                m_Velocity = Vector3.zero;
                return;
            }
            Vector3 step = toGoal / distance * move;
            t.position += step;
            m_Velocity = step / dt;
            Vector3 flat = new Vector3(step.x, 0f, step.z);
            if (m_UpdateRotation && flat.sqrMagnitude > 1e-10f)
            {
                t.rotation = Quaternion.LookRotation(flat);
            }
        }

        private static void TickAll()
        {
            foreach (NavMeshAgent agent in s_Active.ToArray())
            {
                if (agent != null && agent.isActiveAndEnabled)
                {
                    agent.Step(Time.deltaTime);
                }
            }
        }

        private void OnEnable()
        {
            if (!s_Active.Contains(this))
            {
                s_Active.Add(this);
            }
        }

        // As in Unity, a disabled agent loses its path.
        private void OnDisable()
        {
            s_Active.Remove(this);
            ResetPath();
        }
    }
}
