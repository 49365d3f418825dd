// Stand-in for Rewired's InputManager component: the scene object that holds Rewired; the input itself comes from the host.
using UnityEngine;

namespace Rewired
{
    public class InputManager : MonoBehaviour
    {
    }
}
