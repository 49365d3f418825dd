// Stand-in for Unity's VideoPlayer and VideoClip: preparing, starting and reaching the end of a clip raise their events over frames as game time passes; no picture is decoded.
using System.Collections.Generic;

namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        private readonly double m_Length;

        internal VideoClip(string name, double length)
        {
            this.name = name;
            m_Length = length;
        }

        public double length
        {
            get { return m_Length; }
        }
    }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        private static readonly List<VideoPlayer> s_Busy = new List<VideoPlayer>();
        private static bool s_Hooked;

        // Playing state is not copied by Instantiate.
        [System.NonSerialized] private bool m_Preparing;
        [System.NonSerialized] private bool m_Prepared;
        [System.NonSerialized] private bool m_Playing;
        [System.NonSerialized] private bool m_StartSent;
        [System.NonSerialized] private double m_Time;

        public event EventHandler prepareCompleted;

        public event EventHandler started;

        public event EventHandler loopPointReached;

        public event ErrorEventHandler errorReceived;

        public VideoClip clip { get; set; }

        /// <summary>
        /// Only held: no frames are written to it, whereas Unity draws each decoded frame into this
        /// texture when rendering to a render texture.
        /// </summary>
        public RenderTexture targetTexture { get; set; }

        public void Prepare()
        {
            if (!m_Prepared)
            {
                m_Preparing = true;
            }
            Watch();
        }

        public void Play()
        {
            if (!m_Prepared)
            {
                m_Preparing = true;
            }
            m_Playing = true;
            Watch();
        }

        public void Pause()
        {
            m_Playing = false;
        }

        public void Stop()
        {
            m_Preparing = false;
            m_Prepared = false;
            m_Playing = false;
            m_StartSent = false;
            m_Time = 0;
        }

        private void Watch()
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                PlayerLoopHooks.Update += Tick;
                PlayerLoopHooks.Reset += () => s_Busy.Clear();
            }
            if (!s_Busy.Contains(this))
            {
                s_Busy.Add(this);
            }
        }

        private static void Tick()
        {
            foreach (VideoPlayer player in s_Busy.ToArray())
            {
                if (player == null || !player.isActiveAndEnabled)
                {
                    if (player != null)
                    {
                        player.Stop();
                    }
                    s_Busy.Remove(player);
                    continue;
                }
                player.Step();
                if (!player.m_Preparing && !player.m_Playing)
                {
                    s_Busy.Remove(player);
                }
            }
        }

        // One step a frame: prepared, then started, then playing until the clip's end.
        private void Step()
        {
            if (m_Preparing)
            {
                m_Preparing = false;
                if (clip == null)
                {
                    m_Playing = false;
                    errorReceived?.Invoke(this, "VideoPlayer has no clip to play");
                    return;
                }
                m_Prepared = true;
                prepareCompleted?.Invoke(this);
                return;
            }
            if (!m_Playing)
            {
                return;
            }
            if (!m_StartSent)
            {
                m_StartSent = true;
                started?.Invoke(this);
                return;
            }
            m_Time += Time.deltaTime;
            if (m_Time >= clip.length)
            {
                m_Time = clip.length;
                m_Playing = false;
                // Playback always ends here; Unity starts the clip over at this point when the
                // player's isLooping is set.
                loopPointReached?.Invoke(this);
            }
        }
    }
}
