/*
 * Holds only a color, yellow by default, and a size of 1.
 */
using UnityEngine;
public class SphereGismo : MonoBehaviour
{
    public Color color = Color.yellow;
    public float size = 1.0f;
}
