/*
 * Holds the settings of a bokeh blur drawn by BokehBlurRenderer after the post-processing stack:
 * the blur radius, the iteration count, and the factor by which the render target is shrunk.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace XPostProcessing
{
    [Serializable]
    [PostProcess(typeof(BokehBlurRenderer), PostProcessEvent.AfterStack, "X-PostProcessing/Blur/BokehBlur", true)]
    public class BokehBlur : PostProcessEffectSettings
    {
        [Range(0f, 3f)]
        public FloatParameter BlurRadius = new FloatParameter { value = 1f };
        [Range(8, 128)]
        public IntParameter Iteration = new IntParameter { value = 32 };
        [Range(1, 10)]
        public FloatParameter RTDownScaling = new FloatParameter { value = 2 };
    }
}
