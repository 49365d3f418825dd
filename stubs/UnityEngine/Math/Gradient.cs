// Stand-in for Unity's Gradient: src only holds it as a post-processing parameter value, so it carries no keys.
using System;

namespace UnityEngine
{
    [Serializable]
    public class Gradient
    {
    }
}
