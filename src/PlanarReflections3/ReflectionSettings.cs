/*
 * Serializable set of reflection options with default values, such as clip distances, resolution
 * and which layers to reflect; it holds no logic of its own.
 */
using System;
using UnityEngine;

namespace PlanarReflections3
{
    [Serializable]
    public class ReflectionSettings
    {
        public ResolutionMode resolutionMode;
        public Vector2 explicitResolution = new Vector2(1024f, 1024f);
        public float resolutionDownscale = 0.5f;
        public ReflectionClipMode reflectionClipMode;
        /// <summary>
        /// Starts as an empty array rather than null, so it can be enumerated without a null check.
        /// </summary>
        public string[] customComponentNames = new string[0];
        public float nearClipDistance = 0.05f;
        public float farClipDistance = 100f;
        public float shadowDistance = 25f;
        public int targetFramerate;
        public RenderingPath renderingPath = RenderingPath.Forward;
        public int pixelLights = -1;
        /// <summary>
        /// Assigning 1 gives a mask with only bit 0 set, which selects Unity's Default layer alone.
        /// </summary>
        public LayerMask reflectLayers = 1;
        public bool useCustomComponents;
        public bool autoSynchComponents;
        public bool customShadowDistance;
        public bool updateOnCastOnly;
        public bool usePostFX;
        public PostFXSettingsMode PostFXSettingsMode;
        public bool useDepth;
        public bool trackCamerasWithTag;
        public string CamerasTag = "MainCamera";

        public ReflectionSettings()
        {
        }
    }
}
