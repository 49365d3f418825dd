// Stand-in for Cinemachine's LensSettings: the lens a virtual camera hands to the brain (only the roll here).
using System;

namespace Cinemachine
{
    [Serializable]
    public struct LensSettings
    {
        // Roll of the camera around its forward axis, in degrees.
        public float Dutch;
    }
}
