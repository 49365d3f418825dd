/*
 * Settings choices for planar reflections: post-effects source, resolution source and clipping
 * accuracy.
 */
namespace PlanarReflections3
{
	public enum PostFXSettingsMode
	{
		CopyFromCamera,
		CustomSettings,
	}
	
	public enum ResolutionMode
	{
		ScreenBased,
		ExplicitValue,
	}
	
	public enum ReflectionClipMode
	{
		AccurateClipping,
		SimpleApproximation,
	}
}
