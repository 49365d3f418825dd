// Stand-in for LeanTween's LTSpline: a Catmull-Rom path through the inner points, the first and last being control points.
using UnityEngine;

public class LTSpline
{
    private const int Samples = 100;

    private readonly Vector3[] m_pts;
    private readonly int m_segments;
    // arc length from the start at each of the Samples + 1 evenly spaced curve parameters
    private readonly float[] m_lengths = new float[Samples + 1];

    public LTSpline(params Vector3[] pts)
    {
        m_pts = pts;
        m_segments = Mathf.Max(1, pts.Length - 3);
        Vector3 last = Evaluate(0f);
        for (int i = 1; i <= Samples; i++)
        {
            Vector3 p = Evaluate((float)i / Samples);
            m_lengths[i] = m_lengths[i - 1] + Vector3.Distance(last, p);
            last = p;
        }
    }

    // The point at the given fraction of the path's length, so a tween moves along it at an even speed.
    public Vector3 point(float ratio)
    {
        float total = m_lengths[Samples];
        if (total <= 0f)
        {
            return Evaluate(Mathf.Clamp01(ratio));
        }
        float target = Mathf.Clamp01(ratio) * total;
        int i = 1;
        while (i < Samples && m_lengths[i] < target)
        {
            i++;
        }
        float span = m_lengths[i] - m_lengths[i - 1];
        float f = span > 0f ? (target - m_lengths[i - 1]) / span : 0f;
        return Evaluate((i - 1 + f) / Samples);
    }

    private Vector3 Evaluate(float u)
    {
        float s = u * m_segments;
        int seg = Mathf.Min((int)s, m_segments - 1);
        float t = s - seg;
        Vector3 p0 = At(seg);
        Vector3 p1 = At(seg + 1);
        Vector3 p2 = At(seg + 2);
        Vector3 p3 = At(seg + 3);
        float t2 = t * t;
        float t3 = t2 * t;
        return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
    }

    private Vector3 At(int i)
    {
        return m_pts[Mathf.Clamp(i, 0, m_pts.Length - 1)];
    }
}
