using UnityEngine;

public static class Mathf2
{
    /// <summary>
    /// Exponential interpolation between a and b, based on value t.
    /// </summary>
    public static float logerp(float a, float b, float t)
    {
        return a * Mathf.Pow(b / a, t);
    }
}
