/*
 * Registers a full-screen grayscale post effect that runs after the built-in stack. Each frame the
 * renderer passes the blend value to the shader and blits source to destination through its first
 * pass; the inspector limits blend to 0–1, and it defaults to 0.5.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

[Serializable]
[PostProcess(typeof(GrayscaleRenderer), PostProcessEvent.AfterStack, "Custom/Grayscale", true)]
public sealed class Grayscale : PostProcessEffectSettings
{
    [Range(0.0f, 1f), Tooltip("Grayscale effect intensity.")]
    public FloatParameter blend = new FloatParameter { value = 0.5f };
}

public sealed class GrayscaleRenderer : PostProcessEffectRenderer<Grayscale>
{
    public override void Render(PostProcessRenderContext context)
    {
        var sheet = context.propertySheets.Get(Shader.Find("Hidden/PostProcessing/Grayscale"));
        sheet.properties.SetFloat(ShaderPropertyID.Blend, settings.blend);
        RuntimeUtilities.BlitFullscreenTriangle(context.command, context.source, context.destination, sheet, 0);
    }
    private static class ShaderPropertyID {
        internal static readonly int Blend = Shader.PropertyToID("_Blend");
    }
}
