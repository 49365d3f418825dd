// Stand-in for PostProcessing v2's built-in MotionBlur and Grain effects: only whether they are on is used.
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class MotionBlur : PostProcessEffectSettings
    {
    }

    public sealed class Grain : PostProcessEffectSettings
    {
    }
}
