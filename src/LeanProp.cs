/*
 * Target properties: world or local position, single axes, scale or color.
 */
using UnityEngine;

public enum LeanProp
{
    position, localPosition, x, y, z, localX, localY, localZ, scale, color    
}   
