/*
 * Sets _Gamma from these settings each frame and redraws the full source through the Tonemap
 * shader into the destination; the last attribute argument lets the effect show in the scene view
 * too.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// Gamma applied after the stack; the brightness options write it (1 leaves the image unchanged).
/// </summary>
[Serializable]
[PostProcess(typeof(TonemapRenderer), PostProcessEvent.AfterStack, "Custom/Tonemap", true)]
public sealed class Tonemap : PostProcessEffectSettings
{
    [Range(0.5f, 2f), Tooltip("Gamma")]
    public FloatParameter gamma = new FloatParameter { value = 1f };
}

public sealed class TonemapRenderer : PostProcessEffectRenderer<Tonemap>
{
    public override void Render(PostProcessRenderContext context)
    {
        var sheet = context.propertySheets.Get(Shader.Find("Hidden/PostProcessing/Tonemap"));
        sheet.properties.SetFloat(ShaderPropertyID.Gamma, settings.gamma);
        RuntimeUtilities.BlitFullscreenTriangle(context.command, context.source, context.destination, sheet, 0);
    }

    private static class ShaderPropertyID
    {
        /// <summary>
        /// The property id is looked up once, when the class is first used, and reused by every
        /// Render.
        /// </summary>
        internal static readonly int Gamma = Shader.PropertyToID("_Gamma");
    }
}
