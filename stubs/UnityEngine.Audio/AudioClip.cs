// Stand-in for Unity's AudioClip: a named sound of a given length in seconds (no samples); the host makes them.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private readonly float m_Length;

        internal AudioClip(string name, float length)
        {
            this.name = name;
            m_Length = length;
        }

        public float length
        {
            get { return m_Length; }
        }
    }
}
