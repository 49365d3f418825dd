/*
 * Serializable holder that pairs a reflection camera, its assigned render texture and a depth
 * camera, with no logic of its own.
 */
using System;
using UnityEngine;

namespace PlanarReflections3
{
    [Serializable]
    public class InternalReflectionRenderer
    {
        public Camera refCamera;
        public RenderTexture assignedTexture;
        public Camera depthCamera;

        public InternalReflectionRenderer()
        {
        }
    }
}
