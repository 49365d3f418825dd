/*
 * Registers an oil-paint post-processing effect that runs after the stack. OilPaint holds the
 * brush radius. OilPaintRenderer passes the radius to the hidden OilPaint shader and draws one
 * full-screen pass from source to destination.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

[Serializable]
[PostProcessAttribute (typeof (OilPaintRenderer), PostProcessEvent.AfterStack,      "Custom/ShaderLab/OilPaint", true)]
public sealed class OilPaint : PostProcessEffectSettings
{
    [Tooltip ("Brush Radius"), Range (0f, 16f)]
    public IntParameter radius = new IntParameter { value = 1 };
}

public sealed class OilPaintRenderer : PostProcessEffectRenderer<OilPaint>
{
	static class ShaderPropertyID
	{
        /// <summary>
        /// The property ID is looked up once for the class rather than on every Render.
        /// </summary>
        internal static readonly int Radius = Shader.PropertyToID ("_Radius");
	}

	public override void Render (PostProcessRenderContext context)
	{
		var sheet = context.propertySheets.Get (Shader.Find ("Hidden/PostProcessing/OilPaint"));
        // The integer radius is converted to a float for the shader; for example, 3 becomes 3.0.
        sheet.properties.SetFloat (ShaderPropertyID.Radius, settings.radius); 			

		RuntimeUtilities.BlitFullscreenTriangle (context.command, context.source, context.destination, sheet, 0);
	}
}
