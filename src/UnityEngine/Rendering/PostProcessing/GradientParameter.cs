/*
 * Lets a Unity Gradient serve as an overridable post-processing parameter.
 */
using System;

namespace UnityEngine.Rendering.PostProcessing
{
    [Serializable]
    public sealed class GradientParameter : ParameterOverride<Gradient>
    {

    }
}
