// Stand-in for Cinemachine's CameraState: the result of one virtual camera's pipeline in a frame.
using UnityEngine;

namespace Cinemachine
{
    public struct CameraState
    {
        // Where the camera sits before corrections (shakes) are added.
        public Vector3 RawPosition;
        // The look-at target's position, or a point of NaNs when the camera has no look-at target.
        public Vector3 ReferenceLookAt;
        // How good the shot is, 1 by default; extensions lower it (0 = unusable) and the clear shot keeps the best.
        public float ShotQuality;

        internal Quaternion RawOrientation;
        internal Vector3 PositionCorrection;

        internal static readonly Vector3 NoPoint = new Vector3(float.NaN, float.NaN, float.NaN);

        internal Vector3 FinalPosition
        {
            get { return RawPosition + PositionCorrection; }
        }
    }
}
