/*
 * Floor surface kinds used for picking sounds; Default is the zero value.
 */
using UnityEngine;

public enum FloorSoundType
{
    Default, Wood, Tile, Concrete, Metal, Carpet, Water, Blood, Grass, Rock
}
