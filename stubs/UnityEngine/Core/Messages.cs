// Stand-in for Unity's script messages: Awake, Start, Update... are plain methods found by reflection (cached per type).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class MessageSet
    {
        internal MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit;

        internal bool HasUpdates => FixedUpdate != null || Update != null || LateUpdate != null;
    }

    internal static class Messages
    {
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static readonly Dictionary<Type, MessageSet> s_Sets = new Dictionary<Type, MessageSet>();
        static readonly Dictionary<(Type, string), MethodInfo[]> s_ByName = new Dictionary<(Type, string), MethodInfo[]>();

        internal static MessageSet For(Type t)
        {
            MessageSet set;
            if (!s_Sets.TryGetValue(t, out set))
            {
                set = new MessageSet
                {
                    Awake = Parameterless(t, "Awake"),
                    OnEnable = Parameterless(t, "OnEnable"),
                    Start = Parameterless(t, "Start"),
                    FixedUpdate = Parameterless(t, "FixedUpdate"),
                    Update = Parameterless(t, "Update"),
                    LateUpdate = Parameterless(t, "LateUpdate"),
                    OnDisable = Parameterless(t, "OnDisable"),
                    OnDestroy = Parameterless(t, "OnDestroy"),
                    OnApplicationQuit = Parameterless(t, "OnApplicationQuit"),
                };
                s_Sets[t] = set;
            }
            return set;
        }

        internal static MethodInfo Parameterless(Type t, string name)
        {
            foreach (var m in Candidates(t, name))
            {
                if (m.GetParameters().Length == 0)
                {
                    return m;
                }
            }
            return null;
        }

        // Methods of that name taking at most one parameter, most-derived class first (private ones included).
        static MethodInfo[] Candidates(Type t, string name)
        {
            MethodInfo[] found;
            if (!s_ByName.TryGetValue((t, name), out found))
            {
                var list = new List<MethodInfo>();
                for (var k = t; k != null && !IsEngineBase(k); k = k.BaseType)
                {
                    foreach (var m in k.GetMethods(Declared))
                    {
                        if (m.Name == name && !m.IsAbstract && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                        {
                            list.Add(m);
                        }
                    }
                }
                found = list.ToArray();
                s_ByName[(t, name)] = found;
            }
            return found;
        }

        static bool IsEngineBase(Type k)
        {
            return k == typeof(object) || k == typeof(Object) || k == typeof(Component) || k == typeof(Behaviour)
                || k == typeof(MonoBehaviour) || k == typeof(ScriptableObject);
        }

        // Calls a message; an exception is logged (as Unity does) and the frame goes on.
        internal static object Call(Object target, MethodInfo method, object[] args = null)
        {
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        // Start may be a coroutine (IEnumerator Start()).
        internal static void CallStart(Object target, MethodInfo start)
        {
            var result = Call(target, start);
            var routine = result as IEnumerator;
            var mb = target as MonoBehaviour;
            if (routine != null && mb != null)
            {
                Scheduler.StartCoroutine(mb, routine);
            }
        }

        // SendMessage: the first method of that name whose parameters fit the value.
        internal static bool SendByName(Object target, string name, object value)
        {
            MethodInfo withValue = null, without = null;
            foreach (var m in Candidates(target.GetType(), name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    without = without ?? m;
                }
                else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))
                {
                    withValue = withValue ?? m;
                }
            }
            if (withValue != null)
            {
                Call(target, withValue, new[] { value });
                return true;
            }
            if (without != null)
            {
                Call(target, without);
                return true;
            }
            return false;
        }
    }
}
