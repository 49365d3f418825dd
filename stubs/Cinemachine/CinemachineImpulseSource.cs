// Stand-in for Cinemachine's CinemachineImpulseSource: GenerateImpulse starts a shake that every impulse listener's camera feels while it lasts.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineImpulseSource : MonoBehaviour
    {
        public CinemachineImpulseDefinition m_ImpulseDefinition = new CinemachineImpulseDefinition();

        // A shake downwards with a size of one unit.
        public void GenerateImpulse()
        {
            m_ImpulseDefinition.CreateEvent(Vector3.down);
        }
    }

    [Serializable]
    public class CinemachineImpulseDefinition
    {
        // Without a signal no impulse starts.
        public SignalSourceAsset m_RawSignal;
        // Starts the shake at a random point of its oscillation.
        public bool m_Randomize = true;

        internal void CreateEvent(Vector3 velocity)
        {
            if (m_RawSignal == null)
                return;
            float phase = m_Randomize ? UnityEngine.Random.Range(0f, 2f * Mathf.PI) : 0f;
            CinemachineImpulseManager.Add(velocity, phase);
        }
    }

    // The impulses alive now. Each holds full strength for SustainTime, then fades out over DecayTime
    // while it oscillates along its velocity.
    internal static class CinemachineImpulseManager
    {
        const float SustainTime = 0.2f;
        const float DecayTime = 0.7f;
        const float Frequency = 10f;

        struct ImpulseEvent
        {
            public float StartTime;
            public Vector3 Velocity;
            public float Phase;
        }

        static readonly List<ImpulseEvent> s_Events = new List<ImpulseEvent>();
        static bool s_Hooked;

        internal static void Add(Vector3 velocity, float phase)
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                PlayerLoopHooks.Reset += () => s_Events.Clear();
            }
            s_Events.Add(new ImpulseEvent { StartTime = Time.time, Velocity = velocity, Phase = phase });
        }

        // The summed displacement of the live impulses; ended ones are dropped.
        internal static Vector3 CurrentDisplacement()
        {
            Vector3 sum = Vector3.zero;
            float now = Time.time;
            s_Events.RemoveAll(e => now - e.StartTime > SustainTime + DecayTime);
            foreach (var e in s_Events)
            {
                float t = now - e.StartTime;
                float envelope = t <= SustainTime ? 1f : 1f - (t - SustainTime) / DecayTime;
                sum += e.Velocity * (envelope * Mathf.Cos(2f * Mathf.PI * Frequency * t + e.Phase));
            }
            return sum;
        }
    }
}
