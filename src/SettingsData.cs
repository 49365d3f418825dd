/*
 * Serializable record of graphics, audio, input and language settings. The constructor overrides
 * the field initializers with defaults chosen by the amount of system RAM. There are four tiers:
 * up to 4096 MB, up to 6144 MB, up to 8192 MB, and above that.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

[System.Serializable]
public class SettingsData
{
	public bool rumbleEnabled = true;
	public ShadowQuality shadows = ShadowQuality.All;
	public ShadowResolution shadowResolution = ShadowResolution.VeryHigh;
	public int vSyncCount = 1;
	public float currentGamma = 1f;
	public int currentResolution = 1;
	public PostProcessLayer.Antialiasing currentAntialiasMode = PostProcessLayer.Antialiasing.TemporalAntialiasing;
	public int masterTextureLimit;
	public bool grain = true;
	public bool motionblur;
	public float musicVolume=1;
	public float SFXVolume=1;
	public bool brightnessShown = true;
	public SceneDataSO.LanguagesEnum currentLanguage;

	public int joysticConfig;
	public string selectedSaveSlot;

	/// <summary>
	/// SystemInfo.systemMemorySize reports megabytes.
	/// </summary>
	int ram = SystemInfo.systemMemorySize;
	public SettingsData()
	{
		ram = SystemInfo.systemMemorySize;
		masterTextureLimit = 0;
		shadows = ShadowQuality.All;
		shadowResolution = ShadowResolution.VeryHigh;
		// This overrides the initializer value of 1; only the two upper tiers set it back to 1.
		vSyncCount = 0;
		currentGamma = 1f;
		currentResolution = 1;
		currentAntialiasMode = PostProcessLayer.Antialiasing.TemporalAntialiasing;
		grain = true;
		motionblur = false;
		musicVolume=1;
		SFXVolume=1;
		brightnessShown = true;

		Debug.Log("La memoria es "+ram);

		// Example: 8192 MB lands in the third tier, giving vSync 1, texture limit 1, High shadows
		// and temporal antialiasing. 4096 MB gets limit 3 and the Downgrade values.
		if (ram <= 4096)
		{
			masterTextureLimit = 3;
			Downgrade();
		}
		else if (ram > 4096 && ram <= 6144)
		{
			masterTextureLimit = 2;
			shadows = ShadowQuality.All;
			shadowResolution = ShadowResolution.Medium;
			currentResolution = 1;
			currentAntialiasMode = PostProcessLayer.Antialiasing.None;


		}
		else if (ram > 6144 && ram <= 8192)
		{
			vSyncCount = 1;
			masterTextureLimit = 1;
			shadows = ShadowQuality.All;
			shadowResolution = ShadowResolution.High;
			currentResolution = 1;
			currentAntialiasMode = PostProcessLayer.Antialiasing.TemporalAntialiasing;
		}
		else
		{
			vSyncCount = 1;
			shadows = ShadowQuality.All;
			shadowResolution = ShadowResolution.VeryHigh;
			currentResolution = 1;
			currentAntialiasMode = PostProcessLayer.Antialiasing.TemporalAntialiasing;
		}
    }
    /// <summary>
    /// Lowest-tier values: low shadow resolution, resolution index 0 and no antialiasing.
    /// </summary>
    void Downgrade()
	{
		shadows = ShadowQuality.All;
		shadowResolution = ShadowResolution.Low;
		currentResolution = 0;
		currentAntialiasMode = PostProcessLayer.Antialiasing.None;
	}


	public void RewriteForXboxScarlett()
    {
    }

}
