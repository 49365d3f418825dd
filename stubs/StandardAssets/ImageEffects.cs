// Stand-in for Standard Assets' ImageEffects helpers: a distortion sets its material's angle; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public static class ImageEffects
    {
        public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
        {
            material.SetFloat("_Angle", angle * Mathf.Deg2Rad);
        }
    }
}
