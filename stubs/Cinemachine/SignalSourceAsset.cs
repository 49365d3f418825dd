// Stand-in for Cinemachine's SignalSourceAsset (the raw shake of an impulse): the stand-in's impulses all use one decaying shake, so a signal only has to be there.
using UnityEngine;

namespace Cinemachine
{
    public class SignalSourceAsset : ScriptableObject
    {
    }
}
