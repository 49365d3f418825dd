/*
 * Init finds the shader once by name; each frame Render reuses it, packs the bokeh settings into
 * the single _Params vector and blits with pass 0 of that shader.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace XPostProcessing
{
    /// <summary>
    /// Hands the bokeh blur settings to its shader and draws the source through it into the
    /// destination.
    /// </summary>
    public sealed class BokehBlurRenderer : PostProcessEffectRenderer<BokehBlur>
    {
        private Shader shader;

        private static class ShaderIDs
        {
            internal static readonly int Params = Shader.PropertyToID("_Params");
        }

        public override void Init()
        {
            shader = Shader.Find("Hidden/X-PostProcessing/BokehBlur");
        }

        public override void Render(PostProcessRenderContext context)
        {
            var sheet = context.propertySheets.Get(shader);
            // x holds the iteration count and y the blur radius; z and w are RTDownScaling divided
            // by the screen width and height in pixels.
            sheet.properties.SetVector(ShaderIDs.Params, new Vector4(settings.Iteration, settings.BlurRadius,
                settings.RTDownScaling / context.screenWidth, settings.RTDownScaling / context.screenHeight));
            RuntimeUtilities.BlitFullscreenTriangle(context.command, context.source, context.destination, sheet, 0);
        }
    }
}
