// Stand-in for PostProcessing v2's PostProcessVolume: holds a profile and how strongly it applies; nothing is drawn.
using UnityEngine;

namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile;
        public bool isGlobal;
        public float weight = 1f;
        public float priority;
    }
}
