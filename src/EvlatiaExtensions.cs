/*
 * Yields integers from a start toward an exclusive end by a step, and a zero step becomes 1.
 */
using System.Collections.Generic;
using UnityEngine;

internal static class EvlatiaExtensions
{
    public static IEnumerable<int> To(this int from, int to, int step = 1)
    {
        if (step == 0)
        {
            Debug.Log("Step cannot be 0! Defaulting to 1.");
            step = 1;
        }
        // The loop runs while the step points toward the end, so 0.To(5, 2) yields 0, 2, 4, and a
        // start already past the end yields nothing.
        for (; !(step > 0 ^ from < to) && from != to; from += step)
        {
            yield return from;
        }
    }
}
