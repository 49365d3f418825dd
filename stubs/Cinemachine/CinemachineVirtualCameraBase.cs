// Stand-in for Cinemachine's CinemachineVirtualCameraBase: a camera position the brain can go live on, chosen by priority.
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        public int m_Priority = 10;

        CameraState m_State;
        int m_LastUpdate = -1;

        internal int ActivationIndex;

        public int Priority
        {
            get { return m_Priority; }
            set { m_Priority = value; }
        }

        public abstract Transform LookAt { get; set; }
        public abstract Transform Follow { get; set; }

        // The state the camera's pipeline produced in its last update.
        public CameraState State
        {
            get { return m_State; }
        }

        public GameObject VirtualCameraGameObject
        {
            get { return this == null ? null : gameObject; }
        }

        // The camera that manages this one (a clear shot it is a direct child of), or null.
        internal CinemachineVirtualCameraBase ParentCamera
        {
            get
            {
                Transform parent = transform.parent;
                return parent == null ? null : parent.GetComponent<CinemachineClearShot>();
            }
        }

        protected virtual void OnEnable()
        {
            CinemachineCore.AddCamera(this);
        }

        protected virtual void OnDisable()
        {
            CinemachineCore.RemoveCamera(this);
        }

        // update is the number of the brains' update, so a camera reached twice in one is updated once.
        internal void UpdateCameraStateOnce(int update, float deltaTime)
        {
            if (m_LastUpdate == update)
                return;
            m_LastUpdate = update;
            m_State = CalculateNewState(update, deltaTime);
        }

        internal abstract CameraState CalculateNewState(int update, float deltaTime);

        // Calls the extensions on this camera, then those of the cameras managing it, for vcam's pipeline.
        internal void InvokeExtensions(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime)
        {
            foreach (var extension in GetComponents<CinemachineExtension>())
            {
                if (extension.enabled)
                    extension.InvokePostPipelineStageCallback(vcam, stage, ref state, deltaTime);
            }
            var parent = ParentCamera;
            if (parent != null)
                parent.InvokeExtensions(vcam, stage, ref state, deltaTime);
        }
    }
}
