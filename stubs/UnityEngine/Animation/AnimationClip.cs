// Stand-in for Unity's AnimationClip and AnimationEvent: a named length with events that call methods on the animated object, and Transform scale curves.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        // Seconds; set by the host (Unity reads it from the clip's curves).
        public float length { get; set; } = 1f;
        // Looping clips start over and fire their events on every loop.
        public bool isLooping { get; set; }
        private AnimationEvent[] m_Events = new AnimationEvent[0];
        private readonly List<(string path, string property, AnimationCurve curve)> m_Curves = new List<(string, string, AnimationCurve)>();

        // Only Transform "localScale.x/y/z" curves are sampled; relativePath names a child of the animated object ("" itself).
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            m_Curves.Add((relativePath, propertyName, curve));
        }

        // Writes the curves' values at this time (seconds since the clip started, held at the last key) onto the target's transforms.
        internal void SampleCurves(float time, GameObject target)
        {
            foreach (var (path, property, curve) in m_Curves)
            {
                Transform t = string.IsNullOrEmpty(path) ? target.transform : target.transform.Find(path);
                if (t == null)
                {
                    continue;
                }
                float value = curve.Evaluate(time);
                Vector3 scale = t.localScale;
                if (property == "localScale.x")
                {
                    scale.x = value;
                }
                else if (property == "localScale.y")
                {
                    scale.y = value;
                }
                else if (property == "localScale.z")
                {
                    scale.z = value;
                }
                t.localScale = scale;
            }
        }

        public AnimationEvent[] events
        {
            get { return m_Events; }
            set { m_Events = value ?? new AnimationEvent[0]; }
        }

        // Sends the events whose time lies in (from, to] (seconds since the clip started, growing past its length).
        internal void FireEvents(float from, float to, GameObject target)
        {
            if (to <= from || m_Events.Length == 0 || target == null)
            {
                return;
            }
            foreach (AnimationEvent animationEvent in m_Events)
            {
                if (animationEvent == null || string.IsNullOrEmpty(animationEvent.functionName))
                {
                    continue;
                }
                int times = 0;
                if (isLooping && length > 0f)
                {
                    float first = animationEvent.time + Mathf.Max(0f, Mathf.Floor((from - animationEvent.time) / length)) * length;
                    for (float t = first; t <= to; t += length)
                    {
                        if (t > from)
                        {
                            times++;
                        }
                    }
                }
                else if (animationEvent.time > from && animationEvent.time <= to)
                {
                    times = 1;
                }
                for (int i = 0; i < times && target != null; i++)
                {
                    animationEvent.Send(target);
                }
            }
        }
    }

    public class AnimationEvent
    {
        public string functionName { get; set; } = "";
        public string stringParameter { get; set; } = "";
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        // Seconds from the clip's start.
        public float time { get; set; }

        // As Unity: the receiver's parameter type picks which value is passed.
        internal void Send(GameObject target)
        {
            object value = null;
            foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
            {
                MethodInfo method = FindMethod(behaviour.GetType());
                if (method == null)
                {
                    continue;
                }
                ParameterInfo[] parameters = method.GetParameters();
                if (parameters.Length == 1)
                {
                    Type type = parameters[0].ParameterType;
                    if (type == typeof(int))
                    {
                        value = intParameter;
                    }
                    else if (type == typeof(float))
                    {
                        value = floatParameter;
                    }
                    else if (type == typeof(AnimationEvent))
                    {
                        value = this;
                    }
                    else
                    {
                        value = stringParameter;
                    }
                }
                break;
            }
            target.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
        }

        private MethodInfo FindMethod(Type type)
        {
            for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == functionName && method.GetParameters().Length <= 1)
                    {
                        return method;
                    }
                }
            }
            return null;
        }
    }
}
