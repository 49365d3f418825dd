/*
 * Wraps one AudioSource on an object that destroys itself once the sound is over. A coroutine
 * checks every 0.3 seconds whether the source is neither playing nor paused, or is marked ready to
 * clean. When it is, the coroutine reports id and monolithicID through the callback and destroys
 * the object. A delayed sound is scheduled on the DSP clock. Pausing subtracts the elapsed time
 * from the remaining delay, and unpausing reschedules what is left. The justPaused and
 * justUnpaused flags keep repeated calls from counting twice.
 */
using System;
using System.Collections;
using UnityEngine;

public class CleanAudioSource : MonoBehaviour
{
    #region RunTime Variables
    public AudioSource currentSource;
    public Action<string, string> CleanSFXManagerArrays;
    public string id;
    public string monolithicID;
    public bool isMonolithic;
    public bool isPaused;
    public bool markedToDie, markedAndReadyToClean;
    #endregion

    #region Delayed Audios Variables
    public bool isDelayed;
    /// <summary>
    /// DSP-clock timestamps for the last pause, the point the current countdown started, and the
    /// target start time of a delayed sound.
    /// </summary>
    double pausedDSPTime, initialSFXTime, scheduledDSPTime;
    float delayInSeconds;
    bool justPaused, justUnpaused;
    #endregion

    #region Getters
    GameObject m_ownGO;
    #endregion
    private void Awake()
    {
        m_ownGO = gameObject;
    }

    private void OnDestroy()
    {
        m_ownGO = null;
        currentSource = null ;
        CleanSFXManagerArrays = null;
        id = null; 
        monolithicID = null;
    }

    public void ResetPauseTriggers()
    {
        justPaused = false;
        // Leaves justUnpaused true so an unpause before any pause does not reschedule, while the
        // next pause is still counted.
        justUnpaused = true;
    }

    public void SetDelay(float delay)
    {
        isDelayed = true;
        delayInSeconds = delay;
        initialSFXTime = AudioSettings.dspTime;
        scheduledDSPTime = initialSFXTime + delayInSeconds;
        currentSource.Stop();
        currentSource.PlayScheduled(scheduledDSPTime);
        Debug.LogFormat("Triggering a new delayed sound in:{0}",delayInSeconds);
        ResetPauseTriggers();
    }

    public void OnPauseUpdateDelayTime()
    {
        pausedDSPTime=AudioSettings.dspTime;
        Debug.LogFormat("Old Delated Time:{0}", delayInSeconds);
        // Example: a 5 second delay paused 2 seconds after scheduling leaves 3 seconds remaining.
        delayInSeconds-=(float)(pausedDSPTime-initialSFXTime);
        Debug.LogFormat("New Delated Time:{0}", delayInSeconds);
    }

    public void OnUnpauseUpdateDelayTime()
    {
        if (delayInSeconds > 0)
        {
            // The remaining delay is measured from now, so time spent paused is not counted;
            // initialSFXTime is reset so a later pause subtracts only from this point.
            scheduledDSPTime = AudioSettings.dspTime + delayInSeconds;
            Debug.LogFormat("Unpaused!! Playing the delayed sound in :{0} seconds", delayInSeconds);
            currentSource.Stop();
            currentSource.PlayScheduled(scheduledDSPTime);
            initialSFXTime = AudioSettings.dspTime;
        }
        else
        {
            Debug.LogError("Unpaused Delayed Sound that is already playing, it shouldnt retrigger anymore!!!");
        }
    }
    public CleanAudioSource(AudioSource source)
    {
        currentSource = source;
    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(CleanSource());
    }

    public void Stop()
    {
        isPaused = false;
        currentSource.Stop();
    }

    IEnumerator CleanSource()
    {
        while (true)
        {

            // A paused AudioSource reports not playing, so isPaused is what keeps a paused sound
            // from being cleaned up.
            if ((!currentSource.isPlaying && !isPaused)|| markedAndReadyToClean)
            {
                CleanSFXManagerArrays?.Invoke(id, monolithicID);
                Destroy(gameObject);
                break;
            }
            yield return new WaitForSeconds(.3f);
        }
    }

    public void StopAudioWithFade(float fadeSeconds=0.5f)
    {
        // Fades volume from 1 to 0 over fadeSeconds through a LeanTween on this object, then stops
        // the source, which lets the cleanup coroutine remove it.
        LeanTween.value(m_ownGO, 1f, 0f, fadeSeconds).setOnUpdate((float val) =>
        {
            currentSource.volume = val;
        }).setOnComplete(()=> { Stop(); });
    }
    public void PauseAudio(bool pause=true)
    {
        isPaused=pause;
        if (pause)
        {
            if (isDelayed&&!justPaused)
            {
                OnPauseUpdateDelayTime();
                justPaused = true;
                justUnpaused = false;
            }
            currentSource.Pause();
        }
        else
        {
            if (isDelayed&&!justUnpaused)
            {
                OnUnpauseUpdateDelayTime();
                justPaused = false;
                justUnpaused = true;
            }
            currentSource.UnPause();
           
        }
    }

}
