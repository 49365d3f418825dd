// Stand-in for Cinemachine's CinemachineTransposer body component: src only holds a reference to one, the stand-in's cameras take their transform's position.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineTransposer : MonoBehaviour
    {
    }
}
