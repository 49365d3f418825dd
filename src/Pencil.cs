using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// Drawn at AfterStack, so edges are found on the final graded image.
/// </summary>
[Serializable]
[PostProcessAttribute (typeof (PencilRenderer), PostProcessEvent.AfterStack,      "Custom/ShaderLab/Pencil", true)]
public sealed class Pencil : PostProcessEffectSettings
{
    /// <summary>
    /// The lower bound sits just above zero. These limits apply only to the inspector slider.
    /// </summary>
    [Range (0.00001f, 0.01f), Tooltip ("Gradient Threshold")]
    public FloatParameter  gradThreshold = new FloatParameter  { value =  0.01f };

    [Range (0.0f, 1.0f), Tooltip ("Color Threshold")]
    public FloatParameter  colorThreshold = new FloatParameter  { value =  0.5f };

    [Range (0.0f, 100.0f)]
    public FloatParameter  sensivity = new FloatParameter  { value =  10f };
}
