/*
 * Holds inspector settings for one light: indirect multiplier, shadow type and a forced turn-off
 * flag.
 */
using UnityEngine;

public class LightOptimizationOlderPlatforms : MonoBehaviour
{
    public Light currentLight;
    public float indirectMultiplier;
    public LightShadows shadowType;
    public bool forceTurnOffLight;

    void Start()
    {
    }
}
