/*
 * Defines a custom effect for Unity's post-processing stack. The settings class holds four sliders
 * from 0 to 1. Each frame the renderer copies them into a property sheet for the hidden
 * AnalogGlitch shader, then draws source into destination with that shader's pass 0. Shader
 * property IDs are resolved once and reused, so Render does no string lookups.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

[Serializable]
[PostProcess(typeof(AnalogGlitchRenderer), PostProcessEvent.BeforeStack, "Custom/Kino/AnalogGlitch", true)]
public class AnalogGlitch : PostProcessEffectSettings
{
    [Tooltip("Scan line jitter")] [Range(0f, 1f)]
    public FloatParameter scanLineJitter = new FloatParameter { value = 0f };

    [Tooltip("Vertical jump")] 
    [Range(0f, 1f)] public FloatParameter verticalJump = new FloatParameter { value = 0f };
    
    [Tooltip("Vertical jump")] 
    [Range(0f, 1f)] public FloatParameter horizontalShake = new FloatParameter { value = 0f };
    
    [Tooltip("Color Drift")]
    [Range(0f, 1f)] public FloatParameter colorDrift = new FloatParameter { value = 0f };
}

public sealed class AnalogGlitchRenderer : PostProcessEffectRenderer<AnalogGlitch>
{
    public override void Render(PostProcessRenderContext context)
    {
        // The context caches property sheets per shader, so fetching the sheet every frame reuses
        // the same one.
        var sheet = context.propertySheets.Get(Shader.Find("Hidden/PostProcessing/AnalogGlitch"));
        sheet.properties.SetFloat(ShaderPropertyID.ScanLineJitter, settings.scanLineJitter);
        sheet.properties.SetFloat(ShaderPropertyID.VerticalJump, settings.verticalJump);
        sheet.properties.SetFloat(ShaderPropertyID.HorizontalShake, settings.horizontalShake);
        sheet.properties.SetFloat(ShaderPropertyID.ColorDrift, settings.colorDrift);
        RuntimeUtilities.BlitFullscreenTriangle(context.command, context.source, context.destination, sheet, 0);
    }

    private static class ShaderPropertyID
    {
        internal static readonly int ScanLineJitter = Shader.PropertyToID("_ScanLineJitter");
        internal static readonly int VerticalJump = Shader.PropertyToID("_VerticalJump");
        internal static readonly int HorizontalShake = Shader.PropertyToID("_HorizontalShake");
        internal static readonly int ColorDrift = Shader.PropertyToID("_ColorDrift");
    }
}
