// Stand-in for Cinemachine's CinemachineSmoothPath: a curve through waypoints (in the path's local space); path unit i is waypoint i.
using System;
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineSmoothPath : CinemachinePathBase
    {
        /// <summary>
        /// In Cinemachine a smooth path's waypoint also carries a roll, which this stub lacks.
        /// </summary>
        [Serializable]
        public struct Waypoint
        {
            public Vector3 position;
        }

        public bool m_Looped;
        public Waypoint[] m_Waypoints = new Waypoint[0];

        Vector3[] m_CachedPoints;
        bool m_CachedLooped;

        internal override float MaxPos
        {
            get
            {
                int count = m_Waypoints == null ? 0 : m_Waypoints.Length;
                if (count < 2)
                    return 0f;
                return m_Looped ? count : count - 1;
            }
        }

        internal override bool Looped
        {
            get { return m_Looped; }
        }

        // A Catmull-Rom curve through the waypoints.
        internal override Vector3 EvaluateLocalPosition(float pos)
        {
            // Cinemachine's smooth path uses Bezier segments whose control points are solved for a
            // smooth curve, so points between waypoints can differ from this stub's.
            int count = m_Waypoints == null ? 0 : m_Waypoints.Length;
            if (count == 0)
                return Vector3.zero;
            if (count == 1)
                return m_Waypoints[0].position;
            int segment = Mathf.Min(Mathf.FloorToInt(pos), Mathf.FloorToInt(MaxPos) - 1);
            segment = Mathf.Max(segment, 0);
            float t = pos - segment;
            Vector3 p0 = Point(segment - 1);
            Vector3 p1 = Point(segment);
            Vector3 p2 = Point(segment + 1);
            Vector3 p3 = Point(segment + 2);
            float t2 = t * t;
            float t3 = t2 * t;
            return 0.5f * ((2f * p1) + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2
                + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }

        Vector3 Point(int index)
        {
            int count = m_Waypoints.Length;
            if (m_Looped)
                index = ((index % count) + count) % count;
            else
                index = Mathf.Clamp(index, 0, count - 1);
            return m_Waypoints[index].position;
        }

        internal override void CheckForChanges()
        {
            int count = m_Waypoints == null ? 0 : m_Waypoints.Length;
            bool same = m_CachedPoints != null && m_CachedPoints.Length == count && m_CachedLooped == m_Looped;
            for (int i = 0; same && i < count; i++)
                same = m_CachedPoints[i] == m_Waypoints[i].position;
            if (same)
                return;
            m_CachedPoints = new Vector3[count];
            for (int i = 0; i < count; i++)
                m_CachedPoints[i] = m_Waypoints[i].position;
            m_CachedLooped = m_Looped;
            InvalidateDistanceCache();
        }
    }
}
