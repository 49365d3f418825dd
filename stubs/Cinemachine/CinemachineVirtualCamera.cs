// Stand-in for Cinemachine's CinemachineVirtualCamera: a camera at its transform's position that aims at its look-at target.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        public Transform m_LookAt;
        public Transform m_Follow;
        public LensSettings m_Lens;

        // Unset targets are taken from the managing camera, as a clear shot's children do.
        public override Transform LookAt
        {
            get
            {
                if (m_LookAt != null)
                    return m_LookAt;
                var parent = ParentCamera;
                return parent == null ? null : parent.LookAt;
            }
            set { m_LookAt = value; }
        }

        public override Transform Follow
        {
            get
            {
                if (m_Follow != null)
                    return m_Follow;
                var parent = ParentCamera;
                return parent == null ? null : parent.Follow;
            }
            set { m_Follow = value; }
        }

        /// <summary>
        /// This stub has no Body or Aim components: it keeps the transform's position and, given a
        /// look-at target, turns straight at it without damping.
        /// </summary>
        internal override CameraState CalculateNewState(int update, float deltaTime)
        {
            var state = new CameraState();
            state.RawPosition = transform.position;
            state.RawOrientation = transform.rotation;
            state.ShotQuality = 1f;
            Transform lookAt = LookAt;
            state.ReferenceLookAt = lookAt != null ? lookAt.position : CameraState.NoPoint;

            InvokeExtensions(this, CinemachineCore.Stage.Body, ref state, deltaTime);

            if (lookAt != null)
            {
                Vector3 direction = state.ReferenceLookAt - state.RawPosition;
                if (direction.sqrMagnitude > 0.000001f)
                    state.RawOrientation = Quaternion.LookRotation(direction, Vector3.up);
            }
            InvokeExtensions(this, CinemachineCore.Stage.Aim, ref state, deltaTime);

            InvokeExtensions(this, CinemachineCore.Stage.Noise, ref state, deltaTime);

            if (m_Lens.Dutch != 0f)
                state.RawOrientation = state.RawOrientation * Quaternion.AngleAxis(m_Lens.Dutch, Vector3.forward);
            return state;
        }
    }
}
