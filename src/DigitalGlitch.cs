/*
 * Registers a full-screen post-processing effect that runs before the built-in stack. The settings
 * class exposes one intensity value, and the renderer copies it into a shader property, then blits
 * the source image to the destination through that shader's first pass.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

[Serializable]
[PostProcess(typeof(DigitalGlitchRenderer), PostProcessEvent.BeforeStack, "Custom/Kino/DigitalGlitch", true)]
public class DigitalGlitch : PostProcessEffectSettings
{
    [Range(0f, 1f), Tooltip("Intensity")]
    public FloatParameter intensity = new FloatParameter { value = 0f };
}

public sealed class DigitalGlitchRenderer : PostProcessEffectRenderer<DigitalGlitch>
{
    public override void Render(PostProcessRenderContext context)
    {
        var sheet = context.propertySheets.Get(Shader.Find("Hidden/PostProcessing/DigitalGlitch"));
        sheet.properties.SetFloat(ShaderPropertyID.Intensity, settings.intensity);
        RuntimeUtilities.BlitFullscreenTriangle(context.command, context.source, context.destination, sheet, 0);
    }

    private static class ShaderPropertyID
    {
        /// <summary>
        /// The property ID is looked up once, when this class is first used, and is reused on every
        /// frame.
        /// </summary>
        internal static readonly int Intensity = Shader.PropertyToID("_Intensity");
    }
}
