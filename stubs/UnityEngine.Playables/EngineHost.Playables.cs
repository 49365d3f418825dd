// Stand-in host part for timelines: the host makes a timeline asset of a given length for a scene's director.
using UnityEngine.Playables;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        public static PlayableAsset CreatePlayableAsset(string name, double duration)
        {
            PlayableAsset asset = ScriptableObject.CreateInstance<PlayableAsset>();
            asset.name = name;
            asset.SetDuration(duration);
            return asset;
        }
    }
}
