/*
 * Screen twirl effect: each rendered frame is passed to the shared distortion routine with the
 * angle, center and radius set here.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    [ExecuteInEditMode]
    [AddComponentMenu("Image Effects/Displacement/Twirl")]
    public class Twirl : ImageEffectBase
    {
        public Vector2 radius = new Vector2(0.3F, 0.3F);

        /// <summary>
        /// Limits the angle in the inspector only; values set from code are not clamped.
        /// </summary>
        [Range(0, 360)]
        public float angle = 50;

        public Vector2 center = new Vector2(0.5F, 0.5F);

        // Called by the camera to apply the image effect
        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            ImageEffects.RenderDistortion(material, source, destination, angle, center, radius);
        }
    }
}
