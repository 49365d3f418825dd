// Stand-in for Unity's coroutine and Invoke scheduling: resumed once per frame after Update, stopped with their owner.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Scheduler
    {
        sealed class PendingInvoke
        {
            internal MonoBehaviour owner;
            internal string name;
            internal double time;
        }

        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            var co = new Coroutine(owner, routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        // Runs the coroutine up to its next yield and records what it waits for.
        static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (co.m_Stopped)
            {
                return;
            }
            if (!more)
            {
                Finish(co);
                return;
            }
            // Any yielded value other than those below, including WaitForEndOfFrame, resumes next
            // frame here, while Unity resumes WaitForEndOfFrame within the same frame.
            var y = co.m_Routine.Current;
            co.m_ResumeFrame = Time.s_FrameCount + 1;
            co.m_ResumeTime = 0;
            co.m_Child = null;
            co.m_Operation = null;
            if (y is WaitForSeconds)
            {
                co.m_ResumeTime = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
            }
            else if (y is Coroutine)
            {
                co.m_Child = (Coroutine)y;
            }
            else if (y is IEnumerator)
            {
                co.m_Child = StartCoroutine(co.m_Owner, (IEnumerator)y);
            }
            else if (y is AsyncOperation)
            {
                co.m_Operation = (AsyncOperation)y;
            }
        }

        // A finished coroutine resumes the coroutines waiting on it at once.
        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            foreach (var parent in s_Coroutines.ToArray())
            {
                if (parent.m_Child == co && !parent.m_Done && !parent.m_Stopped)
                {
                    parent.m_Child = null;
                    Advance(parent);
                }
            }
        }

        static bool Ready(Coroutine co)
        {
            if (co.m_Child != null)
            {
                return co.m_Child.m_Done || co.m_Child.m_Stopped;
            }
            if (co.m_Operation != null)
            {
                return co.m_Operation.isDone;
            }
            return Time.s_FrameCount >= co.m_ResumeFrame && Time.s_Time >= co.m_ResumeTime;
        }

        internal static void RunCoroutines()
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done || co.m_Stopped)
                {
                    continue;
                }
                if (!co.m_Owner.IsAlive || !co.m_Owner.m_GameObject.activeInHierarchy)
                {
                    co.m_Stopped = true;
                    continue;
                }
                if (Ready(co))
                {
                    Advance(co);
                }
            }
            s_Coroutines.RemoveAll(c => c.m_Done || c.m_Stopped);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in s_Coroutines)
            {
                if (ReferenceEquals(co.m_Owner, owner))
                {
                    co.m_Stopped = true;
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay)
        {
            s_Invokes.Add(new PendingInvoke { owner = owner, name = name, time = Time.s_Time + Math.Max(0f, delay) });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (name == null || i.name == name));
        }

        // The Invoke calls that are due, earliest first.
        internal static void RunInvokes()
        {
            var due = new List<PendingInvoke>();
            foreach (var i in s_Invokes)
            {
                if (i.time <= Time.s_Time)
                {
                    due.Add(i);
                }
            }
            if (due.Count == 0)
            {
                return;
            }
            s_Invokes.RemoveAll(due.Contains);
            foreach (var i in due.OrderBy(i => i.time))
            {
                if (!i.owner.IsAlive)
                {
                    continue;
                }
                var m = Messages.Parameterless(i.owner.GetType(), i.name);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
                    continue;
                }
                Messages.Call(i.owner, m);
            }
        }

        // The owner is destroyed: its coroutines and pending Invoke calls go.
        internal static void Forget(MonoBehaviour owner)
        {
            StopCoroutines(owner);
            CancelInvoke(owner, null);
        }

        internal static void Reset()
        {
            s_Coroutines.Clear();
            s_Invokes.Clear();
        }
    }
}
