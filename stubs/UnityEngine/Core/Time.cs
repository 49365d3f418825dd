// Stand-in for Unity's Time: advanced only by the frame loop (EngineHost.Step), a fixed step per frame, so runs repeat exactly.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static double s_FixedTime;
        internal static float s_DeltaTime;
        internal static float s_UnscaledDeltaTime;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;
        static float s_TimeScale = 1f;
        static float s_FixedDeltaTime = 0.02f;

        // Inside FixedUpdate, time and deltaTime are the fixed step's, as in Unity.
        public static float time => (float)(s_InFixedStep ? s_FixedTime : s_Time);

        public static float deltaTime => s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime;

        public static float unscaledDeltaTime => s_UnscaledDeltaTime;

        public static float realtimeSinceStartup => (float)s_UnscaledTime;

        public static double realtimeSinceStartupAsDouble => s_UnscaledTime;

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = Math.Max(0f, value); }
        }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = Math.Max(0.0001f, value); }
        }

        internal static void BeginFrame(float step)
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = step;
            s_UnscaledTime += step;
            s_DeltaTime = step * s_TimeScale;
            s_Time += s_DeltaTime;
        }

        // Moves on to the next fixed step if one is due this frame.
        internal static bool NextFixedStep()
        {
            if (s_FixedTime + s_FixedDeltaTime <= s_Time + 1e-6)
            {
                s_FixedTime += s_FixedDeltaTime;
                s_InFixedStep = true;
                return true;
            }
            s_InFixedStep = false;
            return false;
        }

        internal static void Reset()
        {
            s_Time = s_UnscaledTime = s_FixedTime = 0;
            s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_FrameCount = 0;
            s_InFixedStep = false;
            s_TimeScale = 1f;
            s_FixedDeltaTime = 0.02f;
        }
    }
}
