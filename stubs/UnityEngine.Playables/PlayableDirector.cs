// Stand-in for Unity's PlayableDirector and PlayableAsset: a timeline of a given length whose time runs on with game time and holds at its end; its tracks are not rebuilt.
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public class PlayableAsset : ScriptableObject
    {
        private double m_Duration;

        internal void SetDuration(double duration)
        {
            m_Duration = duration;
        }

        public virtual double duration
        {
            get { return m_Duration; }
        }
    }

    public class PlayableDirector : Behaviour
    {
        private static readonly List<PlayableDirector> s_Playing = new List<PlayableDirector>();
        private static bool s_Hooked;

        private double m_Time;

        public PlayableAsset playableAsset { get; set; }

        public double duration
        {
            get { return playableAsset != null ? playableAsset.duration : 0; }
        }

        public double time
        {
            get { return m_Time; }
            set { m_Time = value; }
        }

        public void Play()
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                PlayerLoopHooks.Update += Tick;
                PlayerLoopHooks.Reset += () => s_Playing.Clear();
            }
            if (!s_Playing.Contains(this))
            {
                s_Playing.Add(this);
            }
        }

        // Applies the timeline at the current time; with no tracks rebuilt there is nothing to apply.
        public void Evaluate()
        {
        }

        private static void Tick()
        {
            foreach (PlayableDirector director in s_Playing.ToArray())
            {
                if (director == null || !director.isActiveAndEnabled)
                {
                    s_Playing.Remove(director);
                    continue;
                }
                director.m_Time = System.Math.Min(director.m_Time + Time.deltaTime, director.duration);
            }
        }
    }
}
