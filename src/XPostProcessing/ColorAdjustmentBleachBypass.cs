/*
 * Declares the bleach bypass colour adjustment, drawn by ColorAdjustmentBleachBypassRenderer after
 * the stack, with a single Indensity value from 0 to 1 that defaults to 0.5.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace XPostProcessing
{
    [Serializable]
    [PostProcess(typeof(ColorAdjustmentBleachBypassRenderer), PostProcessEvent.AfterStack, "X-PostProcessing/ColorAdjustment/BleachBypass", true)]
    public class ColorAdjustmentBleachBypass : PostProcessEffectSettings
    {
        [Range(0f, 1f)]
        public FloatParameter Indensity = new FloatParameter() { value = 0.5f };
    }
}
