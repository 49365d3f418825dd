using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// Runs at BeforeStack, so the built-in stack effects process its output. The last attribute
/// argument allows the effect in the scene view.
/// </summary>
[Serializable]
[PostProcessAttribute (typeof (TechnicolorRenderer), PostProcessEvent.BeforeStack,      "Custom/Reshade/Technicolor", true)]
public sealed class Technicolor : PostProcessEffectSettings
{
    [Tooltip ("Higher means darker and more intense colors")]
    public ColorParameter colorStrength = new ColorParameter { value = new Color (0.2f, 0.2f, 0.2f) };

    [Range (0.5f, 1.5f), Tooltip ("Higher means brighter image")]
    public FloatParameter brightness = new FloatParameter { value = 1f };

    [Range (0f, 1.5f), Tooltip ("Additional saturation control since this effect tends to oversaturate the image")]
    public FloatParameter saturation = new FloatParameter { value = 1f };

    /// <summary>
    /// The slider limits only the inspector. Values set from script are not clamped.
    /// </summary>
    [Range (0f, 1f)]
    public FloatParameter strength = new FloatParameter { value = 1f };
}
