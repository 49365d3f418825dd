/*
 * Registers a technicolor post-processing effect that runs before the built-in stack, unlike the
 * after-stack OilPaint and Pencil. Technicolor holds a color strength plus brightness, saturation
 * and strength values. TechnicolorRenderer copies all four into the hidden Technicolor shader
 * before drawing one full-screen pass.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

[Serializable]
[PostProcessAttribute (typeof (TechnicolorRenderer), PostProcessEvent.BeforeStack,      "Custom/Reshade/Technicolor", true)]
public sealed class Technicolor : PostProcessEffectSettings
{
    [Tooltip ("Higher means darker and more intense colors")]
    public ColorParameter colorStrength = new ColorParameter { value = new Color (0.2f, 0.2f, 0.2f) };

    /// <summary>
    /// A brightness of 1 sits at the middle of the 0.5–1.5 slider.
    /// </summary>
    [Range (0.5f, 1.5f), Tooltip ("Higher means brighter image")]
    public FloatParameter brightness = new FloatParameter { value = 1f };

    [Range (0f, 1.5f), Tooltip ("Additional saturation control since this effect tends to oversaturate the image")]
    public FloatParameter saturation = new FloatParameter { value = 1f };

    [Range (0f, 1f)]
    public FloatParameter strength = new FloatParameter { value = 1f };
}

public sealed class TechnicolorRenderer : PostProcessEffectRenderer<Technicolor>
{
    static class ShaderPropertyID
    {
        /// <summary>
        /// These strings must match the shader's property names exactly, or the shader keeps its
        /// own values.
        /// </summary>
        internal static readonly int ColorStrength = Shader.PropertyToID ("_ColorStrength");
        internal static readonly int Brightness = Shader.PropertyToID ("_Brightness");
        internal static readonly int Saturation = Shader.PropertyToID ("_Saturation");
        internal static readonly int Strength = Shader.PropertyToID ("_Strength");
    }

    public override void Render (PostProcessRenderContext context)
    {
        var sheet = context.propertySheets.Get (Shader.Find ("Hidden/PostProcessing/Technicolor"));
        // The color setting goes through SetColor and the other three go through SetFloat, so each
        // shader property must be declared with the matching type.
        sheet.properties.SetColor (ShaderPropertyID.ColorStrength, settings.colorStrength);
        sheet.properties.SetFloat (ShaderPropertyID.Brightness, settings.brightness);
        sheet.properties.SetFloat (ShaderPropertyID.Saturation, settings.saturation);
        sheet.properties.SetFloat (ShaderPropertyID.Strength, settings.strength);

        // The settings are applied before this single blit of pass 0 from source to destination.
        RuntimeUtilities.BlitFullscreenTriangle (context.command, context.source, context.destination, sheet, 0);
    }
}
