// Stand-in for Unity's AnimatorStateInfo and AnimatorTransitionInfo: what an Animator layer is playing, matched by name or hash.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private int m_FullPath;
        private int m_ShortName;
        private float m_NormalizedTime;
        private float m_Length;

        internal AnimatorStateInfo(int fullPath, int shortName, float normalizedTime, float length)
        {
            m_FullPath = fullPath;
            m_ShortName = shortName;
            m_NormalizedTime = normalizedTime;
            m_Length = length;
        }

        public int fullPathHash => m_FullPath;

        public int shortNameHash => m_ShortName;

        // Grows past 1 as the state keeps playing (1.5 = half way through the second time).
        public float normalizedTime => m_NormalizedTime;

        // Seconds the state takes once through, after the state's speed.
        public float length => m_Length;

        // "Layer.State" (full path) or "State".
        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return m_FullPath != 0 && (hash == m_FullPath || hash == m_ShortName);
        }
    }

    public struct AnimatorTransitionInfo
    {
        private int m_FullName;
        private int m_ShortName;

        internal AnimatorTransitionInfo(int fullName, int shortName)
        {
            m_FullName = fullName;
            m_ShortName = shortName;
        }

        // "Base Layer.A -> Base Layer.B" or "A -> B".
        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return m_FullName != 0 && (hash == m_FullName || hash == m_ShortName);
        }
    }
}
