/*
 * Renders the box blur by ping-ponging a downscaled copy of the frame between two temporary
 * targets, then blitting the result to the destination. Init must run before Render, because
 * Render gets its property sheet from the shader that Init looks up.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

namespace XPostProcessing
{
    public sealed class BoxBlurRenderer : PostProcessEffectRenderer<BoxBlur>
    {
        private Shader shader;

        #region Pass
        //shader中的pass次序
        private enum Pass
        {
            Kawase_Pass0 = 0,//Kawase
            GuassBlur_Pass1,//GuassBlur
        }
        #endregion

        #region ProfilerTag
        // ProgilerTag:
        private const string PROFILER_TAG = "X-BoxBlur";
        #endregion

        //一系列属性的ID（shader中的属性名）
        #region ShaderIDs
        private static class ShaderIDs
        {
            internal static readonly int BlurRadius = Shader.PropertyToID("_BlurOffset");
            internal static readonly int BufferRT1 = Shader.PropertyToID("_BufferRT1");
            internal static readonly int BufferRT2 = Shader.PropertyToID("_BufferRT2");
        }
        #endregion

        public override void Init()
        {
            // Render relies on this shader being found; Shader.Find returns null if the hidden
            // shader is not included in the build.
            shader = Shader.Find("Hidden/X-PostProcessing/BoxBlur");

        }
        public override void Release()
        {
            base.Release();
            
        }
        public override void Render(PostProcessRenderContext context)
        {
            var command = context.command;
            var propertySheet = context.propertySheets.Get(shader);

            command.BeginSample(PROFILER_TAG);
            // Division by the scaling factor truncates: a 1920x1080 screen at scaling 2 gives
            // 960x540 buffers.
            int rtW = (int)(context.screenWidth / settings.RTDownScaling);
            int rtH = (int)(context.screenHeight / settings.RTDownScaling);

            // 创建两块临时
            command.GetTemporaryRT(ShaderIDs.BufferRT1, rtW, rtH, 0, FilterMode.Bilinear);
            command.GetTemporaryRT(ShaderIDs.BufferRT2, rtW, rtH, 0, FilterMode.Bilinear);

            //第一块RT直接持有PP栈的结果
            RuntimeUtilities.BlitFullscreenTriangle(context.command, context.source, ShaderIDs.BufferRT1);


            //Kawase Blur


            for (int i = 0; i < settings.Iteration; i++)
            {
                // With more than 20 iterations, Render returns from inside the loop, before the
                // final blit, the buffer releases and EndSample.
                if (settings.Iteration > 20)
                    return;


                // Offsets are in UV units of the full screen, not of the smaller buffer: radius 3
                // on a width of 1920 gives 3/1920, about 0.0016.
                var offset = new Vector4(settings.BlurRadius / context.screenWidth, settings.BlurRadius / context.screenHeight, 0, 0);
                propertySheet.properties.SetVector(ShaderIDs.BlurRadius, offset);

                // Each iteration blurs RT1 into RT2 and back again, so after any number of
                // iterations the latest result sits in RT1.
                RuntimeUtilities.BlitFullscreenTriangle(context.command, ShaderIDs.BufferRT1, ShaderIDs.BufferRT2, propertySheet, (int)Pass.Kawase_Pass0);
                propertySheet.properties.SetVector(ShaderIDs.BlurRadius, offset);
                RuntimeUtilities.BlitFullscreenTriangle(context.command, ShaderIDs.BufferRT2, ShaderIDs.BufferRT1, propertySheet, (int)Pass.Kawase_Pass0);

              
                
            }



            //合成
            RuntimeUtilities.BlitFullscreenTriangle(command, ShaderIDs.BufferRT1, context.destination,
               propertySheet, (int)Pass.GuassBlur_Pass1
              );


            //释放临时纹理
            command.ReleaseTemporaryRT(ShaderIDs.BufferRT1);
            command.ReleaseTemporaryRT(ShaderIDs.BufferRT2);

            command.EndSample(PROFILER_TAG);
        }
    }
}
