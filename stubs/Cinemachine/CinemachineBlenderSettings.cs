// Stand-in for Cinemachine's CinemachineBlenderSettings: the stand-in's brain cuts between cameras, so blends are only held.
using UnityEngine;

namespace Cinemachine
{
    public sealed class CinemachineBlenderSettings : ScriptableObject
    {
    }
}
