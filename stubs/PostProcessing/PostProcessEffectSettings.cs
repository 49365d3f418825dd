// Stand-in for PostProcessing v2's PostProcessEffectSettings: the values of one effect in a profile.
namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessEffectSettings : ScriptableObject
    {
        // Whether the effect is on in its profile.
        public bool active = true;
    }
}
