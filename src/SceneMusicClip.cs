/*
 * Loops a music clip between a loop start and a loop end using two AudioSources on its own
 * GameObject. Each pass starts one source at a given time, fades it in while the other fades out
 * over crossfadeTime, and starts a LeanTween timer for the segment's length. When that timer
 * completes, the next pass runs on the other source from the loop start. Stop cancels the pending
 * timer, notifies the music manager through CleanMusicManagerArrays, fades both sources out and
 * destroys the GameObject. SetupAudio must run first, because it creates the sources.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.AddressableAssets;
using System;

public class SceneMusicClip : MonoBehaviour {

    /// <summary>
    /// Two sources let one fade in while the other fades out at each loop point.
    /// </summary>
    AudioSource[] audioSources = new AudioSource[2];

    /// <summary>
    /// Loop start and loop end, in seconds, computed in SetupAudio.
    /// </summary>
    float seek;
    float loop;

    float crossfadeTime = 0.1f;
    public float stopTime = 0.1f;

    float maxValue = 1f;
    /// <summary>
    /// Id of the pending loop timer, so Stop can cancel it.
    /// </summary>
    int currentTween;

    float minValue = 0f;
    public bool isPlaying;

    public Action<string> CleanMusicManagerArrays;
    GameObject m_ownGO;
    public string musicClipID;

    private void Awake() {
        m_ownGO = gameObject;
    }

    private void OnDestroy() {
        m_ownGO = null;
        audioSources = null;
        CleanMusicManagerArrays = null;
        musicClipID = null;
    }

    public void SetupAudio(SceneDataSO.AudioClipWithLoop musicClip, string id, float newCrossfadeTime = 0.1f, float newStopTime = 0.1f, AudioMixerGroup audioGroup = null) {
        musicClipID = id;

        audioSources[0] = gameObject.AddComponent<AudioSource>();
        audioSources[1] = gameObject.AddComponent<AudioSource>();
        // Both sources play the same clip, loaded through MusicLooper from its addressable name.
        AudioClip clipToLoad = MusicLooper.LoadAudioClipFromAdressable(musicClip.adressableClipName, m_ownGO);
        audioSources[0].clip = clipToLoad;
        audioSources[1].clip = clipToLoad;

        audioSources[0].playOnAwake = false;
        audioSources[1].playOnAwake = false;
        audioSources[0].time = 0;
        audioSources[1].time = 0;

        if (audioGroup != null) {
            audioSources[0].outputAudioMixerGroup = audioGroup;
            audioSources[1].outputAudioMixerGroup = audioGroup;
        }

        // Example: a start of 0 min 12 s 50 cents gives 12.5, and an end of 1 min 30 s 0 cents
        // gives 90. The first pass then plays 0 to 90, and every later pass plays 12.5 to 90,
        // lasting 77.5 seconds.
        seek = musicClip.loopStartMinutes * 60 + musicClip.loopStartSeconds + musicClip.loopStartCents / 100f;
        loop = musicClip.loopEndMinutes * 60 + musicClip.loopEndSeconds + musicClip.loopEndCents / 100f;
        crossfadeTime = newCrossfadeTime;
        stopTime = newStopTime;
        // The first pass starts at 0 on source 0, so any intro before the loop start is heard
        // once.
        Play(musicClip, 0, loop, 0);
    }

    public void Play(SceneDataSO.AudioClipWithLoop musicClip, float seekTime, float loopTime, int source) {
        audioSources[source].Play();
        audioSources[source].time = seekTime;
        audioSources[source].volume = 0.0f;
        FadeSource(audioSources[source], minValue, maxValue, crossfadeTime);
        // The other source fades out over the same time. Passing 1 - source to the next pass
        // alternates sources 0 and 1.
        FadeSource(audioSources[1 - source], maxValue, minValue, crossfadeTime);
        float soundTime = loopTime - seekTime;
        // The timer only marks when the segment ends. Its completion starts the next pass from
        // seek on the other source, and currentTween is updated each time.
        currentTween = LeanTween.value(m_ownGO, 0.0f, 1.0f, soundTime).setOnComplete(() => {
            Play(musicClip, seek, loopTime, 1 - source);
        }).id;
    }

    public void Stop() {
        // Only the loop timer is cancelled. Fades already running continue.
        LeanTween.cancel(currentTween);
        FadeAndClean(stopTime);
    }

    public void FadeSource(AudioSource source, float startValue, float endValue, float time) {
        LeanTween.value(m_ownGO, startValue, endValue, time).setOnUpdate(val =>
            VolumeHelper(val, source));
    }

    void VolumeHelper(float val, AudioSource source) {
            source.volume = val;
    }

    void FadeAndClean(float time) {
        // Does nothing once OnDestroy has cleared the GameObject reference.
        if (m_ownGO == null) {
            return;
        }

        try
        {
            CleanMusicManagerArrays?.Invoke(musicClipID);
            // The sources can be null, for example before SetupAudio has run or after OnDestroy
            // cleared the array. The manager has already been notified at this point.
            if (audioSources[0] == null || audioSources[1] == null)
            {
                return;
            }
            FadeSource(audioSources[0], audioSources[0].volume, 0, time);
            FadeSource(audioSources[1], audioSources[1].volume, 0, time);

            // Destruction waits 0.1 s longer than the fade. With the default stopTime of 0.1, the
            // GameObject is destroyed after 0.2 s, once both volumes have reached 0.
            LeanTween.value(m_ownGO, 0.0f, 1.0f, time + 0.1f).setOnComplete(() => {
                Destroy(m_ownGO);
            });
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex);
        }

    }
}
