/*
 * Holds the settings for the box blur that BoxBlurRenderer draws after the stack. The Iteration
 * slider stops at 20, the count above which the renderer returns early.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace XPostProcessing
{
    [Serializable]
    [PostProcess(typeof(BoxBlurRenderer), PostProcessEvent.AfterStack, "X-PostProcessing/Blur/BoxBlur", true)]
    public class BoxBlur : PostProcessEffectSettings
    {
        [Range(0, 5)]
        public FloatParameter BlurRadius = new FloatParameter { value = 3f };
        [Range(1, 20)]
        public IntParameter Iteration = new IntParameter { value = 6 };
        [Range(1, 8)]
        public FloatParameter RTDownScaling = new FloatParameter { value = 2 };
    }
}
