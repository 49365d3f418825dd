// Stand-in for Unity's AudioSettings: the audio clock, which runs with the frame loop's unscaled time.
namespace UnityEngine
{
    public sealed class AudioSettings
    {
        public static double dspTime
        {
            get { return Time.s_UnscaledTime; }
        }
    }
}
