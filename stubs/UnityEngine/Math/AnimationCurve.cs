// Stand-in for Unity's AnimationCurve and Keyframe: keys joined by Hermite segments, clamped outside the first and last key.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Keys are re-sorted by time on every assignment, so Evaluate finds a segment by walking
    /// forward from the first key. There are no wrap modes or weighted tangents here, unlike
    /// Unity's AnimationCurve and Keyframe, so a curve never loops or ping-pongs outside its keys.
    /// </summary>
    [Serializable]
    public struct Keyframe
    {
        [SerializeField] private float m_Time;
        [SerializeField] private float m_Value;
        [SerializeField] private float m_InTangent;
        [SerializeField] private float m_OutTangent;

        public Keyframe(float time, float value)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = 0f;
            m_OutTangent = 0f;
        }

        public float time
        {
            get { return m_Time; }
            set { m_Time = value; }
        }

        public float value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        public float inTangent
        {
            get { return m_InTangent; }
            set { m_InTangent = value; }
        }

        public float outTangent
        {
            get { return m_OutTangent; }
            set { m_OutTangent = value; }
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_Curve = new Keyframe[0];

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        // A copy of the keys, sorted by time; setting replaces them all.
        public Keyframe[] keys
        {
            get { return (Keyframe[])m_Curve.Clone(); }
            set
            {
                Keyframe[] sorted = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(sorted, (a, b) => a.time.CompareTo(b.time));
                m_Curve = sorted;
            }
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return new AnimationCurve(new Keyframe(timeStart, value), new Keyframe(timeEnd, value));
        }

        // 0 with no keys; the first/last value before/after the keys; a cubic Hermite segment between two keys
        // (an infinite tangent holds the left key's value, a stepped curve).
        public float Evaluate(float time)
        {
            Keyframe[] curve = m_Curve;
            if (curve == null || curve.Length == 0)
            {
                return 0f;
            }
            if (time <= curve[0].time)
            {
                return curve[0].value;
            }
            int last = curve.Length - 1;
            if (time >= curve[last].time)
            {
                return curve[last].value;
            }
            int i = 0;
            while (time >= curve[i + 1].time)
            {
                i++;
            }
            Keyframe k0 = curve[i];
            Keyframe k1 = curve[i + 1];
            float dt = k1.time - k0.time;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
            {
                return k0.value;
            }
            float s = (time - k0.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            float m0 = k0.outTangent * dt;
            float m1 = k1.inTangent * dt;
            return (2f * s3 - 3f * s2 + 1f) * k0.value
                + (s3 - 2f * s2 + s) * m0
                + (-2f * s3 + 3f * s2) * k1.value
                + (s3 - s2) * m1;
        }
    }
}
