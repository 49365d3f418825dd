// Stand-in for Unity's ParticleSystem: playing, paused and stopped states and the shape module's values; no particles are made.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool m_Playing;
        private bool m_Paused;
        private SkinnedMeshRenderer m_ShapeSkinnedMeshRenderer;

        public bool isPaused => m_Paused;

        // A view on this system's shape settings; writes go to the system, as in Unity.
        public ShapeModule shape => new ShapeModule(this);

        public void Play()
        {
            m_Playing = true;
            m_Paused = false;
        }

        public void Pause()
        {
            if (m_Playing)
            {
                m_Paused = true;
            }
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem m_System;

            internal ShapeModule(ParticleSystem system)
            {
                m_System = system;
            }

            public SkinnedMeshRenderer skinnedMeshRenderer
            {
                get { return m_System.m_ShapeSkinnedMeshRenderer; }
                set { m_System.m_ShapeSkinnedMeshRenderer = value; }
            }
        }
    }
}
