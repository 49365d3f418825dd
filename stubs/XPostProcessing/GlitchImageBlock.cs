// Stand-in for X-PostProcessing's GlitchImageBlock settings: the image block glitch's fade, held in a profile.
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace XPostProcessing
{
    [Serializable]
    public class GlitchImageBlock : PostProcessEffectSettings
    {
        [Range(0f, 1f)]
        public FloatParameter Fade = new FloatParameter { value = 1f };
    }
}
