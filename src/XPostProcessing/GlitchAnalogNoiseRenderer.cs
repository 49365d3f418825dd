using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace XPostProcessing
{
    /// <summary>
    /// Hands the noise speed, fading and jitter threshold (with the time) to its shader and draws
    /// the source through it into the destination.
    /// </summary>
    public sealed class GlitchAnalogNoiseRenderer : PostProcessEffectRenderer<GlitchAnalogNoise>
    {
        private Shader shader;

        private static class ShaderIDs
        {
            internal static readonly int Params = Shader.PropertyToID("_Params");
        }

        public override void Init()
        {
            shader = Shader.Find("Hidden/X-PostProcessing/Glitch/AnalogNoise");
        }

        public override void Render(PostProcessRenderContext context)
        {
            var sheet = context.propertySheets.Get(shader);
            sheet.properties.SetVector(ShaderIDs.Params, new Vector4(settings.NoiseSpeed, settings.NoiseFading,
                settings.LuminanceJitterThreshold, Time.time));
            RuntimeUtilities.BlitFullscreenTriangle(context.command, context.source, context.destination, sheet, 0);
        }
    }
}
