// Stand-in for Cinemachine's CinemachineImpulseListener: an extension that offsets its virtual camera by the live impulses.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineImpulseListener : CinemachineExtension
    {
        protected override void PostPipelineStageCallback(
            CinemachineVirtualCameraBase vcam,
            CinemachineCore.Stage stage, ref CameraState state, float deltaTime)
        {
            if (stage == CinemachineCore.Stage.Noise)
                state.PositionCorrection += CinemachineImpulseManager.CurrentDisplacement();
        }
    }
}
