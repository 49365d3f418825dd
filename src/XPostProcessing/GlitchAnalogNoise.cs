/*
 * Settings for an analog noise glitch applied after the post-processing stack, with three controls
 * from 0 to 1 for noise speed, fading and luminance jitter threshold, defaulting to 0.5, 0.5 and
 * 0.8.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
namespace XPostProcessing
{
    [Serializable]
    [PostProcess(typeof(GlitchAnalogNoiseRenderer), PostProcessEvent.AfterStack, "X-PostProcessing/Glitch/AnalogNoise",
        true)]
    public class GlitchAnalogNoise : PostProcessEffectSettings
    {
        [Range(0.0f, 1f)] public FloatParameter NoiseSpeed = new FloatParameter {value = 0.5f};
        [Range(0.0f, 1f)] public FloatParameter NoiseFading = new FloatParameter {value = 0.5f};
        [Range(0.0f, 1f)] public FloatParameter LuminanceJitterThreshold = new FloatParameter {value = 0.8f};
    }
}
