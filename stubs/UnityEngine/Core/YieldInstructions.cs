// Stand-in for Unity's yield instructions: Coroutine (a running coroutine) and WaitForSeconds (scaled time).
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal bool m_Done;
        internal bool m_Stopped;
        // what the coroutine waits for
        internal int m_ResumeFrame;
        internal double m_ResumeTime;
        internal Coroutine m_Child;
        internal AsyncOperation m_Operation;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }
    }
}
