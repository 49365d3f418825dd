// Stand-in for the project's physics settings: the layer collision matrix, as the host sets it.
using System;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        // Colliders on these two layers pass through each other and send no trigger or collision messages.
        public static void IgnoreLayerCollision(int layerA, int layerB)
        {
            Physics.s_IgnoredLayers.Add((Math.Min(layerA, layerB), Math.Max(layerA, layerB)));
        }
    }
}
