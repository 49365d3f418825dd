// Stand-in for Standard Assets' legacy DepthOfField image effect: its focus values are held; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class DepthOfField : MonoBehaviour
    {
        public float focalLength = 10f;
        public float focalSize = 0.05f;
    }
}
