using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// Settings for the analog glitch, applied before the stack. Every value defaults to 0, which
/// leaves the image unaffected, and is limited to 0..1.
/// </summary>
[Serializable]
[PostProcess(typeof(AnalogGlitchRenderer), PostProcessEvent.BeforeStack, "Custom/Kino/AnalogGlitch", true)]
public class AnalogGlitch : PostProcessEffectSettings
{
    [Tooltip("Scan line jitter")] [Range(0f, 1f)]
    public FloatParameter scanLineJitter = new FloatParameter { value = 0f };

    [Tooltip("Vertical jump")] 
    [Range(0f, 1f)] public FloatParameter verticalJump = new FloatParameter { value = 0f };
    
    [Tooltip("Vertical jump")] 
    [Range(0f, 1f)] public FloatParameter horizontalShake = new FloatParameter { value = 0f };
    
    [Tooltip("Color Drift")]
    [Range(0f, 1f)] public FloatParameter colorDrift = new FloatParameter { value = 0f };
}
