// Stand-in host part for audio assets: the host makes the clips and mixers a scene or the data asset holds.
using UnityEngine.Audio;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        public static AudioClip CreateAudioClip(string name, float length)
        {
            return new AudioClip(name, length);
        }

        public static AudioMixer CreateAudioMixer(string name)
        {
            return new AudioMixer(name);
        }

        public static AudioMixerGroup CreateAudioMixerGroup(string name)
        {
            return new AudioMixerGroup(name);
        }
    }
}
