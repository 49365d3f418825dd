/*
 * A scene-level proxy passes sound requests to a GlobalSFXManager, finding that manager by search
 * the first time one is needed. On Start it publishes itself as the static instance and asks every
 * BaseSceneSFX in the scene to initialise its sound.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SFXManagerProxy : MonoBehaviour
{
    public GlobalSFXManager sfxManager;

    /// <summary>
    /// Assigned in Start rather than Awake, so code running in other objects' Awake may still see
    /// the previous value.
    /// </summary>
    public static SFXManagerProxy Instance;

    private void Start()
    {
        Instance = this;
		
        // Runs after Instance is set, so InitSound implementations can use the proxy.
        foreach (var sceneSfx in FindObjectsOfType<BaseSceneSFX>())
        {
            sceneSfx.InitSound();
        }
    }

    /// <summary>
    /// Searches the scene only while no manager is assigned, so the first call that finds one
    /// caches it.
    /// </summary>
    void CheckForNull()
    {
        if (sfxManager == null)
        {
            sfxManager = FindObjectOfType<GlobalSFXManager>();
        }
    }

    //Wrapper methods
    public void PlaySFX(string id, float volume = 1f)
    {
        CheckForNull();
        // With no manager found, the play wrappers do nothing and those that return a string give
        // null.
        sfxManager?.PlaySFX(id, volume);
    }
    
    public string PlaySFXWithLocation(string id, GameObject obj, float volumeMultiplier = 1, bool loop = false,
        float pitchMultiplier = 1, AudioMixerGroup sfxGroup = null)
    {
        CheckForNull();
        return sfxManager?.PlaySFXWithLocation(id, obj, volumeMultiplier, loop, pitchMultiplier, sfxGroup);
    }

    public string PlayMonolithicSFXWithLocation(string monolithicId, string id, GameObject obj,
        float volumeMultiplier = 1, bool loop = false, float pitch = 1, AudioMixerGroup sfxGroup = null, bool cancelPrev = false, float seekTime = 0)
    {
        CheckForNull();
        return sfxManager?.PlayMonolithicSFXWithLocation(monolithicId, id, obj, volumeMultiplier, loop, pitch, sfxGroup, cancelPrev, seekTime);
    }

    public string PlayMonolithicSFX(string monolithicId, string id, float volume = 1,
        bool loop = false,
        float pitch = 1, GlobalSFXManager.SoundChannels sfxGroup = GlobalSFXManager.SoundChannels.Default, bool cancelPrev = false)
    {
        CheckForNull();
        return sfxManager?.PlayMonolithicSFX(monolithicId, id, volume, loop, pitch, sfxGroup, cancelPrev);
    }

    public string PlaySFXWithLocationProbability(string[] ids, float[] probabilities, GameObject obj,
        float volumeMultiplier =
            1, bool loop = false, float pitchMultiplier = 1, AudioMixerGroup sfxGroup = null)
    {
        CheckForNull();
        return sfxManager?.PlaySFXWithLocationProbability(ids, probabilities, obj, volumeMultiplier, loop,
            pitchMultiplier, sfxGroup);
    }

    public string PlayMonolithicSFXConditional(string monolithicId, string monolithicConditionalId, string id,
        float volume = 1, bool loop = false, float pitch = 1, AudioMixerGroup sfxGroup = null, bool cancelPrev = false)
    {
        CheckForNull();
        return sfxManager?.PlayMonolithicSFXConditional(monolithicId, monolithicConditionalId, id, volume, loop,
            pitch, sfxGroup, cancelPrev);
    }

    public bool StopMonolithicSFX(string monolithicId)
    {
        CheckForNull();
        // This wrapper and the ones below call the manager directly, so they need a
        // GlobalSFXManager to exist.
        return sfxManager.StopMonolithicSFX(monolithicId);
    }

    public bool PauseMonoliticSFX(string monolithicId, bool pause = true)
    {
        CheckForNull();
        return sfxManager.PauseMonolithicSFX(monolithicId, pause);
    }

    public bool StopMonolithicSFXWithFade(string monolithicId)
    {
        CheckForNull();
        return sfxManager.StopMonolithicSFXWithFade(monolithicId);
    }

    public AudioSource GetMonolithicReference(string monolithicId)
    {
        CheckForNull();
        return sfxManager.GetMonolithicReference(monolithicId);
    }
    
    public bool MarkMonolithicSFX(string monolithicId, bool marked = true)
    {
        CheckForNull();
        return sfxManager.MarkMonolithicSFX(monolithicId, marked);
    }

    public bool SetDelayMonolithicSFX(string monolithicId, float delay)
    {
        CheckForNull();
        return sfxManager.SetDelayMonolithicSFX(monolithicId, delay);
    }

    public void KillAllSounds()
    {
        CheckForNull();
        sfxManager.KillAllSounds();
    }
}
