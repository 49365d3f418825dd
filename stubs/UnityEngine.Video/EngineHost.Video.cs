// Stand-in host part for video assets: the host makes the clips the data asset holds.
using UnityEngine.Video;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        public static VideoClip CreateVideoClip(string name, double length = 1.0)
        {
            return new VideoClip(name, length);
        }
    }
}
