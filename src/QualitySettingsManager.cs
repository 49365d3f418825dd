/*
 * Applies and stores graphics, audio, resolution and time-scale settings. InitialSetup caps the
 * frame rate and runs Setup, which sets the singleton, takes the tonemap, motion blur and grain
 * effects from the post-process volume profile, and pushes the stored settings into
 * QualitySettings, the screen, the audio mixer and those effects. The Iterate methods step a
 * setting cyclically from its stored value, apply it, write it back and, except for resolution,
 * call Save. Update does nothing until OnSceneEnter; afterwards it re-fetches the main camera's
 * post-process layer once OnSceneExit has cleared it, and in testing mode the M key toggles slow
 * motion.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.Audio;

public class QualitySettingsManager : TormentedManager
{
    /// <summary>
    /// A time scale of 0.01; it is copied into baseSlomo at setup and used by the M-key toggle.
    /// </summary>
    public float BaseSlomo = 1 / 100f;
    
    public PostProcessLayer mainPPLayer;
    public AudioMixer masterBus;
    public PostProcessVolume volume;

    public static QualitySettingsManager instance;

    /// <summary>
    /// A value of -1 means no fixed step has been saved yet, so UnsetSlowMo leaves
    /// Time.fixedDeltaTime alone until SetSlowMo has run.
    /// </summary>
    float latestFixedDeltaTime = -1;

    float debugGamma = 1;
    public static float minGamma = 0.5f;
    public static float maxGamma = 2;
    int debugResolution = 1;
    Tonemap tonemap;
    MotionBlur motionblur;
    UnityEngine.Rendering.PostProcessing.Grain grain;
    bool slowMoEnable = false;

    float baseSlomo;
    bool m_initialised;

    public override void InitialSetup(ManagerRefs managerRefs, Action<bool> onManagerReady)
    {
        base.InitialSetup(managerRefs);
        baseSlomo = BaseSlomo;

        Application.targetFrameRate = 90;

        Setup();
        onManagerReady?.Invoke(true);
    }

    public override void OnSceneEnter(System.Action<bool> onManagerReady)
    {
        base.OnSceneEnter(onManagerReady);

        m_initialised = true;
        onManagerReady?.Invoke(true);
    }

    public override void OnSceneExit(Action<bool> onManagerReady)
    {
        base.OnSceneExit(onManagerReady);

        mainPPLayer = null;

        m_initialised = false;

        onManagerReady?.Invoke(true);
    }

    private void Update()
    {
        if (!m_initialised)
            return;

        //HOTFIX
        if (mainPPLayer == null && Camera.main != null)
        {
            // Retried every frame while the layer is null and a main camera exists, which picks up
            // the new camera after a scene change.
            mainPPLayer = Camera.main.GetComponent<PostProcessLayer>();
            SetAntialias();
        }

        //Debugging stuff
        if (GameplaySceneManager.testingFeaturesEnabled)
        {
            if (Input.GetKeyDown(KeyCode.M))
            {
                if (!slowMoEnable)
                    SetSlowMo(baseSlomo);
                else
                    UnsetSlowMo();
            }
            
            return;
        }
    }

    public void SetSlowMo(float speed)
    {
        Time.timeScale = speed;

        // The old fixed step is saved so it can be restored; the new one scales the 0.02 s base
        // with time scale, e.g. 0.01 gives 0.0002 s, keeping physics steps in step with slowed
        // time.
        latestFixedDeltaTime = Time.fixedDeltaTime;
        Time.fixedDeltaTime = Time.timeScale * .02f;
        slowMoEnable = true;
    }

    public void UnsetSlowMo()
    {
        Time.timeScale = 1;

        if (latestFixedDeltaTime >= 0)
            Time.fixedDeltaTime = latestFixedDeltaTime;

        slowMoEnable = false;
    }

    #region QUALITIES
    #region BASICS
    /// <summary>
    /// This loads all the data from the settings
    /// </summary>
    public void Setup()
    {
        //Setup singleton
        instance = this;

        //Get all volumes from post prossessing
        volume.profile.TryGetSettings(out tonemap);
        // Each effect is read from the volume profile; if the profile lacks one, its field stays
        // null and later calls that use it fail.
        volume.profile.TryGetSettings(out motionblur);
        volume.profile.TryGetSettings(out grain);

        //Get the data from the settings for loading the data
        var loadedData = PersistentData.GetSettingsData();

        //HARDCODED BASIC SETTINGS
        //Texture fidelity
        QualitySettings.masterTextureLimit = loadedData.masterTextureLimit;
        //Set shadows enable and resolution
        QualitySettings.shadows = loadedData.shadows;
        QualitySettings.shadowResolution = loadedData.shadowResolution;
        //VSYNC
        QualitySettings.vSyncCount = loadedData.vSyncCount;
        //GAMMA
        tonemap.gamma.value = loadedData.currentGamma;
        //RESOLUTION
        debugResolution = loadedData.currentResolution;
        // SetupResolution reads debugResolution, so the stored index must be assigned first.
        SetupResolution();
        //AUDIO
        SetMusicVolume(loadedData.musicVolume);
        SetSFXVolume(loadedData.SFXVolume);
        //POST POSSES ENABLE
        SetMotionBlur();
        // Motion blur and grain come from their stored flags in the settings data.
        SetGrain();
    }

    /// <summary>
    /// This saves all the processed data onto the settingsdata
    /// </summary>
    public void Save()
    {
        var settingsData = PersistentData.GetSettingsData();

        settingsData.masterTextureLimit = QualitySettings.masterTextureLimit;
        //Set shadows enable and resolution
        settingsData.shadows = QualitySettings.shadows;
        settingsData.shadowResolution = QualitySettings.shadowResolution;
        //VSYNC
        settingsData.vSyncCount = QualitySettings.vSyncCount;
        //GAMMA
        settingsData.currentGamma = tonemap.gamma.value;

        // Only texture limit, shadows, shadow resolution, vsync and gamma are copied here;
        // volumes, effect flags, antialias mode and resolution are written straight into the
        // settings data by their own methods.
        PersistentData.SettingsSoftSave(settingsData);
    }
    #endregion
    #region POST

    public bool SetMotionBlur()
    {
        motionblur.active = PersistentData.GetSettingsData().motionblur;
        return motionblur.active;
    }

    public bool SetGrain()
    {
        grain.active = PersistentData.GetSettingsData().grain;
        return grain.active;
    }
    public bool IterateGrain()
    {
        // Toggles from the stored flag rather than the effect's current state, then writes the new
        // state back.
        grain.active = !PersistentData.GetSettingsData().grain;
        PersistentData.GetSettingsData().grain = grain.active;
        Save();
        return grain.active;
    }

    public bool GetGrain()
    {
        return PersistentData.GetSettingsData().grain;
    }

    public bool IterateMotionBlur()
    {
        motionblur.active = !PersistentData.GetSettingsData().motionblur;
        PersistentData.GetSettingsData().motionblur = motionblur.active;
        Save();
        return motionblur.active;
    }
    public bool GetMotionBlur()
    {
        return PersistentData.GetSettingsData().motionblur;
    }
    #endregion
    #region ANTIALIAS

    public void SetAntialias()
    {
        if (mainPPLayer == null)
        {
            Debug.LogError("Antialias cant be set: There is no PP Layer as a target!");
            return;
        }
    }
    public int IterateAntialias()
    {
        // Mathf.Repeat wraps the mode index into 0–3, so stepping from mode 3 gives 4, which wraps
        // to 0.
        var nextAntialiasMode = (PostProcessLayer.Antialiasing)((int)Mathf.Repeat((int)PersistentData.GetSettingsData().currentAntialiasMode + 1, 4));

        if (mainPPLayer != null)
            mainPPLayer.antialiasingMode = nextAntialiasMode;

        PersistentData.GetSettingsData().currentAntialiasMode = nextAntialiasMode;
        Save();
        return (int)nextAntialiasMode;
    }

    public int IterateAntialias(int pos)
    {
        // pos may be negative: from mode 0 with pos -1, Repeat(-1, 4) gives 3.
        var nextAntialiasMode = (PostProcessLayer.Antialiasing)((int)Mathf.Repeat((int)PersistentData.GetSettingsData().currentAntialiasMode + pos, 4));

        if (mainPPLayer != null)
            mainPPLayer.antialiasingMode = nextAntialiasMode;

        PersistentData.GetSettingsData().currentAntialiasMode = nextAntialiasMode;
        Save();
        return (int)nextAntialiasMode;
    }

    public int GetAntialias()
    {
        return (int)PersistentData.GetSettingsData().currentAntialiasMode;
    }
    #endregion
    #region AUDIO
    public int IterateMusicVolume(bool add = true)
    {
        int aux = add ? 1 : -1;
        var currentMusic = PersistentData.GetSettingsData().musicVolume;

        // Example: stored 0.5 with add gives Round(50) + 10 = 60, so 0.6, and the method returns
        // 60.
        var newVolume = StepVolume(currentMusic, aux);

        SetMusicVolume(newVolume);
        Save();
        return RoundNum(newVolume * 100);
    }

    public int GetMusicVolume()
    {
        return RoundNum(PersistentData.GetSettingsData().musicVolume * 100);
    }

    public int IterateSFXVolume(bool add = true)
    {
        int aux = add ? 1 : -1;

        var currentSFX = PersistentData.GetSettingsData().SFXVolume;

        var newVolume = StepVolume(currentSFX, aux);

        SetSFXVolume(newVolume);
        Save();
        return RoundNum(newVolume * 100);
    }

    public int GetSFXVolume()
    {
        return RoundNum(PersistentData.GetSettingsData().SFXVolume * 100);
    }

    public void SetMusicVolume(float newValue)
    {
        // Converts linear volume to decibels: 1 gives 0 dB, 0.1 gives -20 dB, and the 0.001 floor
        // from StepVolume gives -60 dB, keeping the logarithm away from zero.
        masterBus.SetFloat("MusicSlider", Mathf.Log10(newValue) * 20);
        PersistentData.GetSettingsData().musicVolume = newValue;
    }
    public void SetSFXVolume(float newValue)
    {
        masterBus.SetFloat("SFXSlider", Mathf.Log10(newValue) * 20);
        PersistentData.GetSettingsData().SFXVolume = newValue;
    }

    public Vector2 GetMusicSFXVolume()
    {
        // A step of 0 only rounds and clamps the stored value, without changing it.
        float music = StepVolume(PersistentData.GetSettingsData().musicVolume, 0);
        float SFX = StepVolume(PersistentData.GetSettingsData().SFXVolume, 0);

        music = RoundNum(music * 100);
        SFX = RoundNum(SFX * 100);

        return new Vector2(music, SFX);
    }
    #endregion

    #region PARAMETER_BASED_BEHAVIOUR
    /// <summary>
    /// Steps a normalized value by tenths, clamped between 0.001 and 1
    /// </summary>
    public float StepVolume(float input, int aux)
    {
        // Example: 0.05 stepped down gives (5 - 10) / 100 = -0.05, clamped to 0.001; 0.95 stepped
        // up gives 1.05, clamped to 1.
        return Mathf.Clamp((Mathf.Round(input * 100) + (10 * aux)) / 100, 0.001f, 1);
    }
    /// <summary>
    /// Rounding to the nearest multiple of 10
    /// </summary>
    public int RoundNum(float n)
    {
        // The cast truncates before rounding, and remainders of 5 or more round up: 64.9 becomes
        // 64 and then 60, 65 becomes 70, and 0.1 from the 0.001 floor becomes 0.
        int num = (int)n;
        int rem = num % 10;

        if (rem < 5)
            return (num - rem);
        else
            return (num - rem + 10);
    }
    #endregion
    #region MEDIUM
    public int IterateTextureQuality()
    {
        // Wraps into 0–2; a limit of 0 minus 1 wraps to 2. Higher limits load smaller texture mip
        // levels.
        QualitySettings.masterTextureLimit = (int)Mathf.Repeat(PersistentData.GetSettingsData().masterTextureLimit - 1, 3);
        Save();
        return QualitySettings.masterTextureLimit;
    }
    public int IterateTextureQuality(int direction)
    {
        // Subtracts direction and wraps into 0–3, e.g. a limit of 3 with direction -1 gives
        // Repeat(4, 4) = 0.
        QualitySettings.masterTextureLimit = (int)Mathf.Repeat(PersistentData.GetSettingsData().masterTextureLimit - direction, 4);
        Save();
        return QualitySettings.masterTextureLimit;
    }

    public int GetTextureQuality()
    {
        return QualitySettings.masterTextureLimit;
    }

    public int IterateShadowResolution()
    {
        // Steps the shadow resolution enum index and wraps it into 0–3, so 3 goes back to 0.
        QualitySettings.shadowResolution = ((ShadowResolution)Mathf.Repeat((int)PersistentData.GetSettingsData().shadowResolution + 1, 4));
        Save();
        return (int)QualitySettings.shadowResolution;
    }

    public int IterateShadowResolution(int pos)
    {
        QualitySettings.shadowResolution = ((ShadowResolution)Mathf.Repeat((int)PersistentData.GetSettingsData().shadowResolution + pos, 4));
        Save();
        return (int)QualitySettings.shadowResolution;
    }

    public int GetShadowResolution()
    {
        return (int)QualitySettings.shadowResolution;
    }

    public int IterateVsync()
    {
        // Toggles between 0 and 1 using the stored value: 0 becomes 1 and 1 becomes 0.
        QualitySettings.vSyncCount = 1 - PersistentData.GetSettingsData().vSyncCount;
        Save();
        return QualitySettings.vSyncCount;
    }
    public int IterateVsync(int pos)
    {
        QualitySettings.vSyncCount = 1 - PersistentData.GetSettingsData().vSyncCount;
        Save();
        return QualitySettings.vSyncCount;
    }

    public int GetVsync()
    {
        return QualitySettings.vSyncCount;
    }
    #endregion
    #region HARD
    public float IterateGamma(Vector2 input, bool reset = false)
    {
        // Starts from the stored gamma, so each call changes the saved value rather than a local
        // copy.
        debugGamma = PersistentData.GetSettingsData().currentGamma;

        if (!reset)
        {
            // Scaling by deltaTime makes held input change gamma by input.x per second, e.g. 0.5
            // per second at input.x 0.5.
            debugGamma += input.x * Time.deltaTime;
        }
        else
        {
            debugGamma = 1f;
        }
        // Keeps gamma between 0.5 and 2; reset puts it back to 1.
        debugGamma = Mathf.Clamp(debugGamma, minGamma, maxGamma);
        tonemap.gamma.value = debugGamma;
        PersistentData.GetSettingsData().currentGamma = debugGamma;
        Save();
        return debugGamma;
    }

    public int IterateResolution()
    {
        // Wraps the resolution index into 0–3 and applies it before storing it; this method does
        // not call Save.
        debugResolution = (int)Mathf.Repeat((int)PersistentData.GetSettingsData().currentResolution + 1, 4);
        SetupResolution();
        PersistentData.GetSettingsData().currentResolution = debugResolution;
        return debugResolution;
    }
    public int IterateResolution(int pos)
    {
        debugResolution = (int)Mathf.Repeat((int)PersistentData.GetSettingsData().currentResolution + pos, 4);
        SetupResolution();
        PersistentData.GetSettingsData().currentResolution = debugResolution;
        return debugResolution;
    }

    public int GetResolution()
    {
        return PersistentData.GetSettingsData().currentResolution;
    }

    public void SetupResolution()
    {
        // Maps index 3 to 3840×2160, 2 to 2560×1440, 1 to 1920×1080 and 0 to 1280×720, all
        // fullscreen; any other index leaves the screen unchanged.
        if (debugResolution == 3)
            Screen.SetResolution(3840, 2160, true);

        if (debugResolution == 2)
            Screen.SetResolution(2560, 1440, true);

        if (debugResolution == 1)
            Screen.SetResolution(1920, 1080, true);

        if (debugResolution == 0)
            Screen.SetResolution(1280, 720, true);
    }

    #endregion
    #endregion
    private void OnGUI()
    {
    }
}
