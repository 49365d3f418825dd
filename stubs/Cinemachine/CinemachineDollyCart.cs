// Stand-in for Cinemachine's CinemachineDollyCart: each frame it puts its transform on its path at m_Position (in m_PositionUnits).
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineDollyCart : MonoBehaviour
    {
        public CinemachinePathBase m_Path;
        public CinemachinePathBase.PositionUnits m_PositionUnits = CinemachinePathBase.PositionUnits.Distance;
        public float m_Position;

        void Update()
        {
            if (m_Path == null)
                return;
            m_Position = m_Path.StandardizeUnit(m_Position, m_PositionUnits);
            transform.position = m_Path.EvaluatePositionAtUnit(m_Position, m_PositionUnits);
        }
    }
}
