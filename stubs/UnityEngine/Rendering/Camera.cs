// Stand-in for Unity's Camera: lens values and screen rays from its transform; it draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private bool m_Orthographic;
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private RenderTexture m_TargetTexture;

        // Cameras on active objects, kept by OnEnable/OnDisable, oldest first.
        private static readonly List<Camera> s_Active = new List<Camera>();

        static Camera()
        {
            PlayerLoopHooks.Reset += () => s_Active.Clear();
        }

        // The first enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera camera in s_Active)
                {
                    if (camera != null && camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        // Nothing renders here, so the camera that would have rendered last: the main one.
        public static Camera current => main;

        // Vertical, in degrees.
        public float fieldOfView
        {
            get { return m_FieldOfView; }
            set { m_FieldOfView = value; }
        }

        public bool orthographic
        {
            get { return m_Orthographic; }
            set { m_Orthographic = value; }
        }

        public RenderTexture targetTexture
        {
            get { return m_TargetTexture; }
            set { m_TargetTexture = value; }
        }

        public int pixelWidth => m_TargetTexture != null ? m_TargetTexture.width : Screen.width;

        public int pixelHeight => m_TargetTexture != null ? m_TargetTexture.height : Screen.height;

        // Draws nothing.
        public void Render()
        {
        }

        // Through the screen point (pixels, origin bottom-left) from the camera's position.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Transform t = transform;
            float width = Math.Max(1, pixelWidth);
            float height = Math.Max(1, pixelHeight);
            float x = 2f * pos.x / width - 1f;
            float y = 2f * pos.y / height - 1f;
            float aspect = width / height;
            if (m_Orthographic)
            {
                Vector3 origin = t.position + t.right * (x * m_OrthographicSize * aspect) + t.up * (y * m_OrthographicSize);
                return new Ray(origin, t.forward);
            }
            float tan = (float)Math.Tan(m_FieldOfView * 0.5f * Math.PI / 180.0);
            Vector3 direction = t.forward + t.right * (x * tan * aspect) + t.up * (y * tan);
            return new Ray(t.position, direction);
        }

        private void OnEnable()
        {
            if (!s_Active.Contains(this))
            {
                s_Active.Add(this);
            }
        }

        private void OnDisable()
        {
            s_Active.Remove(this);
        }
    }
}
