// Stand-in for Unity's object lifecycle: Awake/OnEnable/Start/OnDisable/OnDestroy, the update lists and deferred Destroy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        static int s_DeferDepth;
        static readonly List<Component> s_Deferred = new List<Component>();
        static readonly List<Object> s_StartQueue = new List<Object>();
        static readonly List<Component> s_Updatables = new List<Component>();
        static readonly List<KeyValuePair<Object, double>> s_PendingDestroy = new List<KeyValuePair<Object, double>>();

        // While a scene builder (or prefab builder) runs, Awake/OnEnable wait until it returns, as after Unity loads a scene.
        internal static void BeginDefer()
        {
            s_DeferDepth++;
        }

        internal static void EndDefer()
        {
            if (--s_DeferDepth > 0)
            {
                return;
            }
            var list = s_Deferred.ToArray();
            s_Deferred.Clear();
            foreach (var c in list)
            {
                if (c.IsAlive && c.m_GameObject.activeInHierarchy)
                {
                    AwakeAndEnable(c);
                }
            }
        }

        internal static void OnComponentAdded(Component c)
        {
            if (s_DeferDepth > 0)
            {
                s_Deferred.Add(c);
            }
            else if (c.m_GameObject.activeInHierarchy)
            {
                AwakeAndEnable(c);
            }
        }

        static bool IsEnabled(Component c)
        {
            var b = c as Behaviour;
            return b == null || b.m_Enabled;
        }

        static void AwakeAndEnable(Component c)
        {
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Messages.Call(c, Messages.For(c.GetType()).Awake);
            }
            if (c.IsAlive && !c.m_EnabledState && IsEnabled(c) && c.m_GameObject.activeInHierarchy)
            {
                Enable(c);
            }
        }

        static void Enable(Object o)
        {
            o.m_EnabledState = true;
            if (!o.m_Started && !o.m_StartQueued && o is Component)
            {
                o.m_StartQueued = true;
                s_StartQueue.Add(o);
            }
            Messages.Call(o, Messages.For(o.GetType()).OnEnable);
        }

        static void Disable(Object o)
        {
            o.m_EnabledState = false;
            Messages.Call(o, Messages.For(o.GetType()).OnDisable);
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (!b.IsAlive || s_DeferDepth > 0 || !b.m_Awoken || !b.m_GameObject.activeInHierarchy)
            {
                return;
            }
            if (b.m_Enabled && !b.m_EnabledState)
            {
                Enable(b);
            }
            else if (!b.m_Enabled && b.m_EnabledState)
            {
                Disable(b);
            }
        }

        // The object just became active in the hierarchy: Awake (first time) and OnEnable, parents before children.
        internal static void ActivateHierarchy(GameObject go)
        {
            if (s_DeferDepth > 0)
            {
                var all = new List<GameObject>();
                GameObject.AddHierarchy(go, all);
                foreach (var g in all)
                {
                    s_Deferred.AddRange(g.m_Components);
                }
                return;
            }
            foreach (var c in go.m_Components.ToArray())
            {
                if (c.IsAlive && go.activeInHierarchy)
                {
                    AwakeAndEnable(c);
                }
            }
            foreach (var child in go.m_Transform.m_Children.ToArray())
            {
                if (child.IsAlive && child.m_GameObject.activeInHierarchy)
                {
                    ActivateHierarchy(child.m_GameObject);
                }
            }
        }

        // The object just became inactive: OnDisable, and its coroutines stop.
        internal static void DeactivateHierarchy(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (c.m_EnabledState)
                {
                    Disable(c);
                }
                if (c is MonoBehaviour)
                {
                    Scheduler.StopCoroutines((MonoBehaviour)c);
                }
            }
            foreach (var child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    DeactivateHierarchy(child.m_GameObject);
                }
            }
        }

        internal static void InitScriptableObject(ScriptableObject so)
        {
            so.m_Awoken = true;
            Messages.Call(so, Messages.For(so.GetType()).Awake);
            if (so.IsAlive)
            {
                Enable(so);
            }
        }

        // Start once, before the first Update, for every enabled component not started yet.
        internal static void RunStarts()
        {
            for (int pass = 0; pass < 10 && s_StartQueue.Count > 0; pass++)
            {
                var list = s_StartQueue.ToArray();
                s_StartQueue.Clear();
                foreach (var o in list)
                {
                    o.m_StartQueued = false;
                    if (!o.IsAlive || o.m_Started || !o.m_EnabledState)
                    {
                        continue;
                    }
                    o.m_Started = true;
                    var set = Messages.For(o.GetType());
                    if (set.HasUpdates)
                    {
                        s_Updatables.Add((Component)o);
                    }
                    Messages.CallStart(o, set.Start);
                }
            }
        }

        internal static void RunFixedUpdate()
        {
            Run(s => s.FixedUpdate);
        }

        internal static void RunUpdate()
        {
            Run(s => s.Update);
        }

        internal static void RunLateUpdate()
        {
            Run(s => s.LateUpdate);
        }

        static void Run(Func<MessageSet, System.Reflection.MethodInfo> pick)
        {
            s_Updatables.RemoveAll(c => !c.IsAlive);
            foreach (var c in s_Updatables.ToArray())
            {
                if (c.IsAlive && c.m_EnabledState)
                {
                    var m = pick(Messages.For(c.GetType()));
                    if (m != null)
                    {
                        Messages.Call(c, m);
                    }
                }
            }
        }

        internal static void SendApplicationQuit()
        {
            foreach (var o in Object.LiveObjects())
            {
                if (o is Component || o is ScriptableObject)
                {
                    Messages.Call(o, Messages.For(o.GetType()).OnApplicationQuit);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + Math.Max(0f, delay)));
        }

        // End of frame: the Destroy calls that are due.
        internal static void RunPendingDestroys()
        {
            var due = new List<Object>();
            for (int i = 0; i < s_PendingDestroy.Count; i++)
            {
                if (s_PendingDestroy[i].Value <= Time.s_Time)
                {
                    due.Add(s_PendingDestroy[i].Key);
                    s_PendingDestroy.RemoveAt(i--);
                }
            }
            foreach (var o in due)
            {
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj.IsAlive || obj.m_Destroying)
            {
                return;
            }
            if (obj is GameObject)
            {
                DestroyGameObject((GameObject)obj);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component of '" + ((Transform)obj).m_GameObject.m_Name + "' is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component)
            {
                // Unity refuses to remove a component that another component needs through
                // RequireComponent; this stub removes it without checking.
                var c = (Component)obj;
                c.m_Destroying = true;
                if (c.m_EnabledState)
                {
                    Disable(c);
                }
                if (c.m_Awoken)
                {
                    Messages.Call(c, Messages.For(c.GetType()).OnDestroy);
                }
                c.m_GameObject.m_Components.Remove(c);
                Forget(c);
            }
            else if (obj is ScriptableObject)
            {
                obj.m_Destroying = true;
                if (obj.m_EnabledState)
                {
                    Disable(obj);
                }
                Messages.Call(obj, Messages.For(obj.GetType()).OnDestroy);
                obj.MarkDestroyed();
            }
            else
            {
                obj.MarkDestroyed();
            }
        }

        // OnDisable on the whole hierarchy, then OnDestroy, then the objects are gone.
        static void DestroyGameObject(GameObject go)
        {
            var all = new List<GameObject>();
            GameObject.AddHierarchy(go, all);
            foreach (var g in all)
            {
                g.m_Destroying = true;
            }
            foreach (var g in all)
            {
                foreach (var c in g.m_Components.ToArray())
                {
                    c.m_Destroying = true;
                    if (c.m_EnabledState)
                    {
                        Disable(c);
                    }
                }
            }
            foreach (var g in all)
            {
                foreach (var c in g.m_Components.ToArray())
                {
                    if (c.m_Awoken)
                    {
                        Messages.Call(c, Messages.For(c.GetType()).OnDestroy);
                    }
                }
            }
            var t = go.m_Transform;
            if (t.m_Parent != null)
            {
                t.m_Parent.m_Children.Remove(t);
            }
            else
            {
                SceneManagement.SceneManager.RemoveRoot(go);
            }
            foreach (var g in all)
            {
                foreach (var c in g.m_Components)
                {
                    Forget(c);
                }
                g.MarkDestroyed();
            }
        }

        static void Forget(Component c)
        {
            c.MarkDestroyed();
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                Scheduler.Forget(mb);
            }
        }

        internal static void Reset()
        {
            s_DeferDepth = 0;
            s_Deferred.Clear();
            s_StartQueue.Clear();
            s_Updatables.Clear();
            s_PendingDestroy.Clear();
        }
    }
}
