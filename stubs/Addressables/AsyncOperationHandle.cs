// Stand-in for Addressables' AsyncOperationHandle: a handle on a load that completes on the next frame (or at once through WaitForCompletion), with its callbacks.
using System;
using System.Collections.Generic;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    // One load: finished by the frame loop, counted by the handles that hold it, destroyed when the last lets go.
    internal sealed class AssetOperation
    {
        private static readonly List<AssetOperation> s_Pending = new List<AssetOperation>();
        private static readonly List<Action> s_Delayed = new List<Action>();
        private static bool s_Hooked;

        private readonly Func<object> m_Load;
        private readonly List<KeyValuePair<Delegate, Action>> m_OnCompleted = new List<KeyValuePair<Delegate, Action>>();
        private readonly List<KeyValuePair<Delegate, Action>> m_OnDestroyed = new List<KeyValuePair<Delegate, Action>>();
        private int m_RefCount = 1;

        internal readonly string DebugName;
        internal object Result;
        internal bool IsDone;
        internal int Version;

        internal AssetOperation(string debugName, Func<object> load)
        {
            DebugName = debugName;
            m_Load = load;
            if (!s_Hooked)
            {
                s_Hooked = true;
                PlayerLoopHooks.Update += Tick;
                PlayerLoopHooks.Reset += () =>
                {
                    s_Pending.Clear();
                    s_Delayed.Clear();
                };
            }
            s_Pending.Add(this);
        }

        internal void Complete()
        {
            if (IsDone)
            {
                return;
            }
            s_Pending.Remove(this);
            Result = m_Load();
            IsDone = true;
            KeyValuePair<Delegate, Action>[] callbacks = m_OnCompleted.ToArray();
            m_OnCompleted.Clear();
            foreach (KeyValuePair<Delegate, Action> callback in callbacks)
            {
                callback.Value();
            }
        }

        // A callback added after the load has finished is called on the next frame.
        internal void AddCompleted(Delegate key, Action call)
        {
            if (IsDone)
            {
                s_Delayed.Add(call);
            }
            else
            {
                m_OnCompleted.Add(new KeyValuePair<Delegate, Action>(key, call));
            }
        }

        internal void RemoveCompleted(Delegate key)
        {
            m_OnCompleted.RemoveAll(pair => pair.Key == key);
        }

        internal void AddDestroyed(Delegate key, Action call)
        {
            m_OnDestroyed.Add(new KeyValuePair<Delegate, Action>(key, call));
        }

        internal void RemoveDestroyed(Delegate key)
        {
            m_OnDestroyed.RemoveAll(pair => pair.Key == key);
        }

        internal void Release()
        {
            m_RefCount--;
            if (m_RefCount > 0)
            {
                return;
            }
            s_Pending.Remove(this);
            KeyValuePair<Delegate, Action>[] callbacks = m_OnDestroyed.ToArray();
            m_OnDestroyed.Clear();
            m_OnCompleted.Clear();
            foreach (KeyValuePair<Delegate, Action> callback in callbacks)
            {
                callback.Value();
            }
            // Every handle on this load is now invalid.
            Version++;
            Result = null;
        }

        private static void Tick()
        {
            Action[] delayed = s_Delayed.ToArray();
            s_Delayed.Clear();
            foreach (AssetOperation operation in s_Pending.ToArray())
            {
                operation.Complete();
            }
            foreach (Action call in delayed)
            {
                call();
            }
        }
    }

    public struct AsyncOperationHandle
    {
        internal readonly AssetOperation m_Operation;
        internal readonly int m_Version;

        internal AsyncOperationHandle(AssetOperation operation, int version)
        {
            m_Operation = operation;
            m_Version = version;
        }

        internal bool Valid
        {
            get { return m_Operation != null && m_Operation.Version == m_Version; }
        }

        public string DebugName
        {
            get { return Valid ? m_Operation.DebugName : "InvalidHandle"; }
        }

        public object Result
        {
            get { return Valid ? m_Operation.Result : null; }
        }
    }

    public struct AsyncOperationHandle<TObject>
    {
        internal readonly AssetOperation m_Operation;
        internal readonly int m_Version;

        internal AsyncOperationHandle(AssetOperation operation)
        {
            m_Operation = operation;
            m_Version = operation.Version;
        }

        public static implicit operator AsyncOperationHandle(AsyncOperationHandle<TObject> handle)
        {
            return new AsyncOperationHandle(handle.m_Operation, handle.m_Version);
        }

        public bool IsValid()
        {
            return m_Operation != null && m_Operation.Version == m_Version;
        }

        public bool IsDone
        {
            get { return IsValid() && m_Operation.IsDone; }
        }

        // The loaded asset; null while loading, when the address is unknown, or for an invalid handle.
        public TObject Result
        {
            // Reading Result through an invalid handle gives default here, whereas Addressables
            // throws when an invalid handle is used.
            get { return IsValid() && m_Operation.Result is TObject result ? result : default(TObject); }
        }

        public TObject WaitForCompletion()
        {
            if (IsValid())
            {
                m_Operation.Complete();
            }
            return Result;
        }

        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add
            {
                // Subscribing through an invalid handle is silently ignored here; Addressables
                // throws for an invalid handle.
                if (IsValid())
                {
                    AsyncOperationHandle<TObject> self = this;
                    m_Operation.AddCompleted(value, () => value(self));
                }
            }
            remove
            {
                if (IsValid())
                {
                    m_Operation.RemoveCompleted(value);
                }
            }
        }

        public event Action<AsyncOperationHandle> CompletedTypeless
        {
            add
            {
                if (IsValid())
                {
                    AsyncOperationHandle self = this;
                    m_Operation.AddCompleted(value, () => value(self));
                }
            }
            remove
            {
                if (IsValid())
                {
                    m_Operation.RemoveCompleted(value);
                }
            }
        }

        public event Action<AsyncOperationHandle> Destroyed
        {
            add
            {
                if (IsValid())
                {
                    AsyncOperationHandle self = this;
                    m_Operation.AddDestroyed(value, () => value(self));
                }
            }
            remove
            {
                if (IsValid())
                {
                    m_Operation.RemoveDestroyed(value);
                }
            }
        }
    }
}
