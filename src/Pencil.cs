/*
 * Registers a pencil post-processing effect that runs after the stack. Pencil exposes gradient
 * threshold, color threshold and sensitivity settings. On each Render, PencilRenderer copies all
 * three into the hidden Pencil shader's properties and blits source to destination in one
 * full-screen pass.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

[Serializable]
[PostProcessAttribute (typeof (PencilRenderer), PostProcessEvent.AfterStack,      "Custom/ShaderLab/Pencil", true)]
public sealed class Pencil : PostProcessEffectSettings
{
    /// <summary>
    /// The slider runs from 0.00001 to 0.01, and the default sits at its upper end.
    /// </summary>
    [Range (0.00001f, 0.01f), Tooltip ("Gradient Threshold")]
    public FloatParameter  gradThreshold = new FloatParameter  { value =  0.01f };

    [Range (0.0f, 1.0f), Tooltip ("Color Threshold")]
    public FloatParameter  colorThreshold = new FloatParameter  { value =  0.5f };

    [Range (0.0f, 100.0f)]
    public FloatParameter  sensivity = new FloatParameter  { value =  10f };
}

public sealed class PencilRenderer : PostProcessEffectRenderer<Pencil>
{
    /// <summary>
    /// These strings must match the shader's property names exactly, spelling included. A mismatch
    /// leaves the shader's own value in place without any error.
    /// </summary>
    static class ShaderPropertyID
    {
        internal static readonly int GradThreshold = Shader.PropertyToID ("_GradThreshold");
        internal static readonly int ColorThreshold = Shader.PropertyToID ("_ColorThreshold");
        internal static readonly int Sensivity = Shader.PropertyToID ("_Sensivity");
    }

    public override void Render (PostProcessRenderContext context)
    {
        // Shader.Find looks the shader up by name on each Render. The property sheet is fetched
        // from the context's cache for that shader.
        var sheet = context.propertySheets.Get (Shader.Find ("Hidden/PostProcessing/Pencil"));
        sheet.properties.SetFloat (ShaderPropertyID.GradThreshold, settings.gradThreshold);
        sheet.properties.SetFloat (ShaderPropertyID.ColorThreshold, settings.colorThreshold);
        sheet.properties.SetFloat (ShaderPropertyID.Sensivity, settings.sensivity);

        // Pass 0 of the shader runs once over a full-screen triangle.
        RuntimeUtilities.BlitFullscreenTriangle (context.command, context.source, context.destination, sheet, 0);
    }
}
