/*
 * Holds inspector-set rendering options for one skinned mesh renderer: shadow casting and
 * receiving, light and reflection probe usage, skinned motion vectors and dynamic occlusion.
 */
using UnityEngine;

public class CarolineSkinnedMeshOlderPlatforms : MonoBehaviour
{
    public SkinnedMeshRenderer skinMesh;
    public UnityEngine.Rendering.ShadowCastingMode shadowCasting;
    public bool receiveShadows;
    public UnityEngine.Rendering.LightProbeUsage lightProbes;
    public UnityEngine.Rendering.ReflectionProbeUsage reflectionProbe;
    public bool skinnedMotionVectors;
    public bool dynamicOcclusion;

    void Start()
    {
    }

   
}
