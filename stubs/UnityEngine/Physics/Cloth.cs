// Stand-in for Unity's Cloth: its settings and switch are held; no cloth is simulated.
namespace UnityEngine
{
    public class Cloth : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private float m_Damping;
        [SerializeField] private float m_WorldAccelerationScale = 1f;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public float damping
        {
            get { return m_Damping; }
            set { m_Damping = value; }
        }

        public float worldAccelerationScale
        {
            get { return m_WorldAccelerationScale; }
            set { m_WorldAccelerationScale = value; }
        }
    }
}
