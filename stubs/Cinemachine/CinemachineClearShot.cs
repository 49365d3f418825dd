// Stand-in for Cinemachine's CinemachineClearShot: manages the virtual cameras that are its direct children and goes live on the one with the best shot quality.
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineClearShot : CinemachineVirtualCameraBase
    {
        Transform m_LookAt;
        Transform m_Follow;
        CinemachineVirtualCameraBase m_LiveChild;

        public override Transform LookAt
        {
            get { return m_LookAt; }
            set { m_LookAt = value; }
        }

        public override Transform Follow
        {
            get { return m_Follow; }
            set { m_Follow = value; }
        }

        // The child chosen in the last update.
        public CinemachineVirtualCameraBase LiveChild
        {
            get { return m_LiveChild; }
        }

        // Every enabled child runs its pipeline (extensions included); the best shot quality wins,
        // a tie going to the higher priority, then to the first child.
        internal override CameraState CalculateNewState(int update, float deltaTime)
        {
            var children = new List<CinemachineVirtualCameraBase>();
            foreach (Transform child in transform)
            {
                var vcam = child.GetComponent<CinemachineVirtualCameraBase>();
                if (vcam != null && vcam.isActiveAndEnabled)
                    children.Add(vcam);
            }

            CinemachineVirtualCameraBase best = null;
            float bestQuality = 0f;
            foreach (var vcam in children)
            {
                vcam.UpdateCameraStateOnce(update, deltaTime);
                float quality = vcam.State.ShotQuality;
                if (best == null || quality > bestQuality || (quality == bestQuality && vcam.Priority > best.Priority))
                {
                    best = vcam;
                    bestQuality = quality;
                }
            }
            m_LiveChild = best;

            if (best != null)
                return best.State;
            var state = new CameraState();
            state.RawPosition = transform.position;
            state.RawOrientation = transform.rotation;
            state.ReferenceLookAt = m_LookAt != null ? m_LookAt.position : CameraState.NoPoint;
            state.ShotQuality = 1f;
            return state;
        }
    }
}
