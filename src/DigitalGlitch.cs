using System;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

[Serializable]
[PostProcess(typeof(DigitalGlitchRenderer), PostProcessEvent.BeforeStack, "Custom/Kino/DigitalGlitch", true)]
public class DigitalGlitch : PostProcessEffectSettings
{
    [Range(0f, 1f), Tooltip("Intensity")]
    public FloatParameter intensity = new FloatParameter { value = 0f };
}
