// Stand-in for Cinemachine's CinemachinePathBase: a path whose positions are given in path units (waypoint index), distance or normalized (0..1) units.
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachinePathBase : MonoBehaviour
    {
        public enum PositionUnits
        {
            PathUnits,
            Distance,
            Normalized
        }

        // Samples per path unit for the distance table.
        const int Resolution = 20;

        /// <summary>
        /// The distance table is sampled at a fixed 20 steps per path unit in this stub; in
        /// Cinemachine each path sets that rate through its own m_Resolution field.
        /// </summary>
        float[] m_Distances;

        // The path in its own space: native positions run from 0 to MaxPos.
        internal abstract float MaxPos { get; }
        internal abstract bool Looped { get; }
        internal abstract Vector3 EvaluateLocalPosition(float pos);

        // Derived paths drop the distance table here when their points have changed.
        internal abstract void CheckForChanges();

        internal void InvalidateDistanceCache()
        {
            m_Distances = null;
        }

        public float PathLength
        {
            get
            {
                float[] distances = Distances();
                return distances[distances.Length - 1];
            }
        }

        public float MaxUnit(PositionUnits units)
        {
            switch (units)
            {
                case PositionUnits.Distance: return PathLength;
                case PositionUnits.Normalized: return 1f;
                default: return MaxPos;
            }
        }

        // Clamps a position into the path's range, or wraps it when the path is looped.
        public float StandardizeUnit(float pos, PositionUnits units)
        {
            if (units == PositionUnits.PathUnits)
                return StandardizePos(pos);
            float length = PathLength;
            if (length < 0.0001f)
                return 0f;
            if (units == PositionUnits.Distance)
                return StandardizeDistance(pos, length);
            return StandardizeDistance(pos * length, length) / length;
        }

        /// <summary>
        /// Only positions are evaluated in this stub; Cinemachine's paths also give the tangent and
        /// the orientation at a unit.
        /// </summary>
        public Vector3 EvaluatePositionAtUnit(float pos, PositionUnits units)
        {
            return transform.TransformPoint(EvaluateLocalPosition(ToNativePathUnits(pos, units)));
        }

        public float FromPathNativeUnits(float pos, PositionUnits units)
        {
            if (units == PositionUnits.PathUnits)
                return StandardizePos(pos);
            float distance = DistanceAtPos(pos);
            if (units == PositionUnits.Distance)
                return distance;
            float length = PathLength;
            return length < 0.0001f ? 0f : distance / length;
        }

        // The native position of the path point closest to p. With searchRadius >= 0 only the segments
        // within that many of startSegment are searched; each segment is sampled stepsPerSegment times,
        // then the best sample is refined.
        public float FindClosestPoint(Vector3 p, int startSegment, int searchRadius, int stepsPerSegment)
        {
            Vector3 local = transform.InverseTransformPoint(p);
            float start = 0f;
            float end = MaxPos;
            if (searchRadius >= 0)
            {
                start = startSegment - searchRadius;
                end = startSegment + searchRadius + 1;
                if (!Looped)
                {
                    start = Mathf.Clamp(start, 0f, MaxPos);
                    end = Mathf.Clamp(end, 0f, MaxPos);
                }
            }
            int steps = Mathf.Max(1, Mathf.CeilToInt((end - start) * Mathf.Max(1, stepsPerSegment)));
            float step = (end - start) / steps;

            float best = start;
            float bestDistance = float.PositiveInfinity;
            for (int i = 0; i <= steps; i++)
            {
                float pos = start + i * step;
                float d = (EvaluateLocalPosition(StandardizePos(pos)) - local).sqrMagnitude;
                if (d < bestDistance)
                {
                    bestDistance = d;
                    best = pos;
                }
            }
            for (int i = 0; i < 10; i++)
            {
                step *= 0.5f;
                foreach (float pos in new[] { best - step, best + step })
                {
                    if (!Looped && (pos < start || pos > end))
                        continue;
                    float d = (EvaluateLocalPosition(StandardizePos(pos)) - local).sqrMagnitude;
                    if (d < bestDistance)
                    {
                        bestDistance = d;
                        best = pos;
                    }
                }
            }
            return StandardizePos(best);
        }

        internal float ToNativePathUnits(float pos, PositionUnits units)
        {
            if (units == PositionUnits.PathUnits)
                return StandardizePos(pos);
            float length = PathLength;
            if (units == PositionUnits.Normalized)
                pos *= length;
            return PosAtDistance(StandardizeDistance(pos, length));
        }

        float StandardizePos(float pos)
        {
            float max = MaxPos;
            if (Looped && max > 0f)
            {
                pos %= max;
                return pos < 0f ? pos + max : pos;
            }
            return Mathf.Clamp(pos, 0f, max);
        }

        float StandardizeDistance(float distance, float length)
        {
            if (Looped && length > 0f)
            {
                distance %= length;
                return distance < 0f ? distance + length : distance;
            }
            return Mathf.Clamp(distance, 0f, length);
        }

        // Distance along the path from its start to native position pos, summed over samples.
        float[] Distances()
        {
            CheckForChanges();
            if (m_Distances != null)
                return m_Distances;
            int count = Mathf.Max(1, Mathf.CeilToInt(MaxPos * Resolution)) + 1;
            var distances = new float[count];
            float step = MaxPos / (count - 1);
            Vector3 previous = EvaluateLocalPosition(0f);
            for (int i = 1; i < count; i++)
            {
                Vector3 point = EvaluateLocalPosition(i * step);
                distances[i] = distances[i - 1] + Vector3.Distance(previous, point);
                previous = point;
            }
            m_Distances = distances;
            return distances;
        }

        float DistanceAtPos(float pos)
        {
            float[] distances = Distances();
            if (MaxPos <= 0f)
                return 0f;
            float f = StandardizePos(pos) / MaxPos * (distances.Length - 1);
            int i = Mathf.Min(Mathf.FloorToInt(f), distances.Length - 2);
            return Mathf.Lerp(distances[i], distances[i + 1], f - i);
        }

        float PosAtDistance(float distance)
        {
            float[] distances = Distances();
            if (MaxPos <= 0f)
                return 0f;
            int low = 0;
            int high = distances.Length - 1;
            while (high - low > 1)
            {
                int mid = (low + high) / 2;
                if (distances[mid] <= distance)
                    low = mid;
                else
                    high = mid;
            }
            float span = distances[high] - distances[low];
            float t = span > 0f ? (distance - distances[low]) / span : 0f;
            return (low + Mathf.Clamp01(t)) * MaxPos / (distances.Length - 1);
        }
    }
}
