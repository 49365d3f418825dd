/*
 * Each frame, projects the brush texture onto the target renderer from this object's position and
 * forward direction, using the shared decal projector singleton.
 */
using UnityEngine;

namespace Knife.RealBlood.Decals
{
    public class DecalProjectorTester : MonoBehaviour
    {
        [SerializeField] Texture2D brush;
        [SerializeField] Renderer target;
        [SerializeField] RenderTexture rt;

        [SerializeField] float size = 0.5f;
        [SerializeField] float zDepth = 1f;

        void Update()
        {
            DecalsProjector.Instance.Project(transform.position, transform.forward, target, brush, rt, size, zDepth);
        }
    }
}
