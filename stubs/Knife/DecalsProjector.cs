// Stand-in for Knife RealBlood's DecalsProjector: projects a brush into a render texture; the stand-in draws nothing.
using UnityEngine;

namespace Knife.RealBlood.Decals
{
    public class DecalsProjector
    {
        public static DecalsProjector Instance { get; } = new DecalsProjector();

        public void Project(Vector3 position, Vector3 direction, Renderer target, Texture2D brush, RenderTexture renderTexture, float size, float zDepth)
        {
        }
    }
}
