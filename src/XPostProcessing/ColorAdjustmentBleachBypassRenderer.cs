using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace XPostProcessing
{
    /// <summary>
    /// Hands the bleach bypass strength to its shader and draws the source through it into the
    /// destination.
    /// </summary>
    public sealed class ColorAdjustmentBleachBypassRenderer : PostProcessEffectRenderer<ColorAdjustmentBleachBypass>
    {
        private Shader shader;

        private static class ShaderIDs
        {
            internal static readonly int Indensity = Shader.PropertyToID("_Indensity");
        }

        public override void Init()
        {
            shader = Shader.Find("Hidden/X-PostProcessing/ColorAdjustment/BleachBypass");
        }

        public override void Render(PostProcessRenderContext context)
        {
            var sheet = context.propertySheets.Get(shader);
            sheet.properties.SetFloat(ShaderIDs.Indensity, settings.Indensity);
            RuntimeUtilities.BlitFullscreenTriangle(context.command, context.source, context.destination, sheet, 0);
        }
    }
}
