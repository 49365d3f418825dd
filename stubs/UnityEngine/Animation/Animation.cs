// Stand-in for Unity's legacy Animation component and AnimationState: named clips whose time runs while playing, sending clip events.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        [SerializeField] private AnimationClip m_Clip;
        [SerializeField] private bool m_PlayAutomatically = true;
        [SerializeField] private List<AnimationClip> m_Clips = new List<AnimationClip>();
        [SerializeField] private List<string> m_ClipNames = new List<string>();
        [NonSerialized] private List<AnimationState> m_States;

        // The default clip, played by Play() and on enable when playAutomatically.
        public AnimationClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool playAutomatically
        {
            get { return m_PlayAutomatically; }
            set { m_PlayAutomatically = value; }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in States())
                {
                    if (state.enabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public AnimationState this[string name] => Find(States(), name);

        public bool Play()
        {
            return m_Clip != null && Play(m_Clip.name);
        }

        // Stops the other clips; a clip already playing goes on from where it is.
        public bool Play(string animation)
        {
            AnimationState target = this[animation];
            if (target == null)
            {
                return false;
            }
            foreach (AnimationState state in States())
            {
                if (state != target)
                {
                    state.Stop();
                }
            }
            if (!target.enabled)
            {
                target.enabled = true;
                // Events at the very time it starts from are sent too.
                target.eventCursor = target.time - 0.0001f;
            }
            return true;
        }

        // Stops every clip and rewinds it.
        public void Stop()
        {
            foreach (AnimationState state in States())
            {
                state.Stop();
            }
        }

        public IEnumerator GetEnumerator()
        {
            return States().GetEnumerator();
        }

        private List<AnimationState> States()
        {
            if (m_States == null)
            {
                m_States = new List<AnimationState>();
                for (int i = 0; i < m_Clips.Count; i++)
                {
                    if (m_Clips[i] != null && Find(m_States, m_ClipNames[i]) == null)
                    {
                        m_States.Add(new AnimationState(m_Clips[i], m_ClipNames[i]));
                    }
                }
            }
            // The default clip is one of the states too, under its own name.
            if (m_Clip != null && Find(m_States, m_Clip.name) == null)
            {
                m_States.Insert(0, new AnimationState(m_Clip, m_Clip.name));
            }
            return m_States;
        }

        private static AnimationState Find(List<AnimationState> states, string name)
        {
            foreach (AnimationState state in states)
            {
                if (state.name == name)
                {
                    return state;
                }
            }
            return null;
        }

        private void Step(float deltaTime)
        {
            foreach (AnimationState state in States().ToArray())
            {
                if (this == null)
                {
                    return;
                }
                if (!state.enabled)
                {
                    continue;
                }
                state.Advance(deltaTime, gameObject);
                bool ended = state.speed > 0f ? state.time >= state.length : state.speed < 0f && state.time <= 0f;
                if (ended && !state.clip.isLooping)
                {
                    state.Stop();
                }
            }
        }

        // Enabled Animation components on active objects, kept by OnEnable/OnDisable.
        private static readonly List<Animation> s_Active = new List<Animation>();

        static Animation()
        {
            PlayerLoopHooks.Update += TickAll;
            PlayerLoopHooks.Reset += () => s_Active.Clear();
        }

        private static void TickAll()
        {
            foreach (Animation animation in s_Active.ToArray())
            {
                if (animation != null && animation.isActiveAndEnabled)
                {
                    animation.Step(Time.deltaTime);
                }
            }
        }

        private void OnEnable()
        {
            if (!s_Active.Contains(this))
            {
                s_Active.Add(this);
            }
            if (m_PlayAutomatically)
            {
                Play();
            }
        }

        private void OnDisable()
        {
            s_Active.Remove(this);
        }
    }

    // A clip as the Animation component plays it.
    public class AnimationState
    {
        internal readonly AnimationClip clip;
        internal bool enabled;
        // Clip seconds up to which events were sent.
        internal float eventCursor;

        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
        }

        internal string name { get; }

        private float m_Time;

        // Seconds into the clip; setting it sends no events.
        public float time
        {
            get { return m_Time; }
            set
            {
                m_Time = value;
                eventCursor = value;
            }
        }

        public float speed { get; set; } = 1f;

        public float length => clip.length;

        public float normalizedTime
        {
            get { return clip.length > 0f ? time / clip.length : 0f; }
            set { time = value * clip.length; }
        }

        internal void Advance(float deltaTime, GameObject target)
        {
            m_Time += deltaTime * speed;
            clip.FireEvents(eventCursor, m_Time, target);
            eventCursor = m_Time;
        }

        // A clip that is not looping stops at its end and is rewound, as Unity's default wrap mode does.
        internal void Stop()
        {
            enabled = false;
            time = 0f;
        }
    }
}
