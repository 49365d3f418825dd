// Stand-in for Unity's AudioMixer and AudioMixerGroup: the mixer keeps the values set on its exposed parameters; no sound is mixed.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();

        internal AudioMixer(string name)
        {
            this.name = name;
        }

        public bool SetFloat(string name, float value)
        {
            m_Values[name] = value;
            return true;
        }

        // False for a parameter never set.
        public bool GetFloat(string name, out float value)
        {
            return m_Values.TryGetValue(name, out value);
        }
    }

    public class AudioMixerGroup : Object
    {
        internal AudioMixerGroup(string name)
        {
            this.name = name;
        }
    }
}
