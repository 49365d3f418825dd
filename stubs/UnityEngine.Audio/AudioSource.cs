// Stand-in for Unity's AudioSource: plays its clip on the audio clock (AudioSettings.dspTime), so it is playing until the clip's length has passed; no sound is made.
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private enum State
        {
            Stopped,
            Scheduled,
            Playing
        }

        // Playing state is not copied by Instantiate.
        [System.NonSerialized] private State m_State = State.Stopped;
        [System.NonSerialized] private bool m_Paused;
        [System.NonSerialized] private double m_Position;
        [System.NonSerialized] private double m_ScheduledStart;
        // The audio clock time up to which m_Position has been moved on.
        [System.NonSerialized] private double m_ClockAt;
        private float m_Volume = 1f;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public bool playOnAwake { get; set; } = true;

        public float pitch { get; set; } = 1f;

        public float spatialBlend { get; set; }

        public float spread { get; set; }

        public float minDistance { get; set; } = 1f;

        public float maxDistance { get; set; } = 500f;

        public AudioRolloffMode rolloffMode { get; set; } = AudioRolloffMode.Logarithmic;

        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        // True from Play (or PlayScheduled) until the clip has played to its end; false while paused.
        public bool isPlaying
        {
            get
            {
                Advance();
                return m_State != State.Stopped && !m_Paused;
            }
        }

        // The playback position in seconds.
        public float time
        {
            get
            {
                Advance();
                return (float)m_Position;
            }
            set
            {
                Advance();
                float end = clip != null ? clip.length : float.MaxValue;
                m_Position = Mathf.Clamp(value, 0f, end);
            }
        }

        public void Play()
        {
            if (!CanPlay())
            {
                return;
            }
            Advance();
            if (m_State != State.Stopped && !m_Paused)
            {
                m_Position = 0;
            }
            m_State = State.Playing;
            m_Paused = false;
            double now = AudioSettings.dspTime;
            m_ClockAt = now;
            if (m_State == State.Scheduled && m_ScheduledStart < now)
            {
                m_ScheduledStart = now;
            }
        }

        // Starts playing at the given audio clock time, from the position set on `time`.
        public void PlayScheduled(double time)
        {
            if (!CanPlay())
            {
                return;
            }
            Advance();
            if (m_State == State.Playing && !m_Paused)
            {
                m_Position = 0;
            }
            m_State = State.Scheduled;
            m_Paused = false;
            m_ScheduledStart = time;
        }

        public void Pause()
        {
            Advance();
            m_Paused = m_State != State.Stopped;
        }

        public void UnPause()
        {
            if (!m_Paused)
            {
                return;
            }
            m_Paused = false;
            double now = AudioSettings.dspTime;
            m_ClockAt = now;
            if (m_State == State.Scheduled && m_ScheduledStart < now)
            {
                m_ScheduledStart = now;
            }
        }

        public void Stop()
        {
            m_State = State.Stopped;
            m_Paused = false;
            m_Position = 0;
        }

        private void OnEnable()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        // A source stops when it or its object is switched off.
        private void OnDisable()
        {
            Stop();
        }

        private bool CanPlay()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return false;
            }
            return clip != null;
        }

        // Moves the playback on to the audio clock's present time.
        private void Advance()
        {
            if (m_State == State.Stopped || m_Paused)
            {
                return;
            }
            double now = AudioSettings.dspTime;
            if (m_State == State.Scheduled)
            {
                if (now < m_ScheduledStart)
                {
                    return;
                }
                m_State = State.Playing;
                m_ClockAt = m_ScheduledStart;
            }
            m_Position += (now - m_ClockAt) * Mathf.Abs(pitch);
            m_ClockAt = now;
            double length = clip != null ? clip.length : 0;
            if (m_Position < length)
            {
                return;
            }
            if (loop && length > 0)
            {
                m_Position %= length;
            }
            else
            {
                Stop();
            }
        }
    }
}
