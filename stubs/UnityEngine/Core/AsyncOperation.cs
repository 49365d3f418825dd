// Stand-in for Unity's AsyncOperation: progress of a scene load/unload advanced by the frame loop.
using System;

namespace UnityEngine
{
    /// <summary>
    /// No priority property is declared here, unlike Unity's AsyncOperation; progress and isDone
    /// change only through Complete or the internal field.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal float m_Progress;
        bool m_IsDone;
        bool m_Fired;
        Action<AsyncOperation> m_Completed;

        internal AsyncOperation()
        {
        }

        public float progress => m_Progress;

        public bool isDone => m_IsDone;

        public bool allowSceneActivation { get; set; } = true;

        // A handler added after completion is called at once, as in Unity.
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (m_Fired)
                {
                    Call(value);
                }
                else
                {
                    m_Completed += value;
                }
            }
            remove
            {
                m_Completed -= value;
            }
        }

        internal void Complete()
        {
            m_Progress = 1f;
            m_IsDone = true;
            m_Fired = true;
            var handlers = m_Completed;
            m_Completed = null;
            if (handlers != null)
            {
                foreach (Action<AsyncOperation> h in handlers.GetInvocationList())
                {
                    Call(h);
                }
            }
        }

        void Call(Action<AsyncOperation> handler)
        {
            try
            {
                handler(this);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
