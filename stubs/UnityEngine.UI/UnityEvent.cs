// Stand-in for Unity's UnityEvent: a list of listeners added in code, called in order by Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Listeners.Add(call);
        }

        public void Invoke()
        {
            // A copy, so a listener may add another without disturbing this call.
            foreach (UnityAction call in m_Listeners.ToArray())
            {
                call();
            }
        }
    }
}
