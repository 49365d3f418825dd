// Stand-in for Cinemachine's CinemachineBrain: each frame it cuts to the live virtual camera and puts its own transform (and its Camera) there.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineBrain : MonoBehaviour
    {
        public CinemachineBlenderSettings m_CustomBlends;
        // When set, the cameras are updated with the unscaled frame time.
        public bool m_IgnoreTimeScale;

        // The enabled top-level virtual camera with the highest priority (on a tie, the one enabled last).
        public CinemachineVirtualCameraBase ActiveVirtualCamera
        {
            get { return CinemachineCore.TopCamera(); }
        }

        public Camera OutputCamera
        {
            get { return GetComponent<Camera>(); }
        }

        protected virtual void OnEnable()
        {
            CinemachineCore.AddBrain(this);
        }

        protected virtual void OnDisable()
        {
            CinemachineCore.RemoveBrain(this);
        }

        internal void MoveToLiveCamera()
        {
            var vcam = ActiveVirtualCamera;
            if (vcam == null)
                return;
            CameraState state = vcam.State;
            transform.position = state.FinalPosition;
            transform.rotation = state.RawOrientation;
        }
    }
}
