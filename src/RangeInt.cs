/*
 * Holds an int min and max; nothing checks that min ≤ max.
 */
using UnityEngine;

public class RangeInt
{
    public int min;
    public int max;

    public RangeInt(int min, int max)
    {
        this.min = min;
        this.max = max;
    }
}
