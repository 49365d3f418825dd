/*
 * Loops scene music on six AudioSources used in pairs (0-1 normal, 2-3 battle, 4-5 puzzle). Within
 * a pair, the idle source is scheduled on the DSP clock to start at the loop end and is crossfaded
 * in, while Update fades whole pairs in or out by mode. Clips come from a static Addressables
 * cache keyed by address, which records the GameObjects using each clip and releases an entry once
 * no live user remains. InitMusicManager must run first: it either hands the scene to an earlier
 * looper playing the same track and destroys itself, or fades earlier loopers out and starts its
 * own music.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Cinemachine;
using System.Linq;
using Rewired;
using System;
using Sirenix.OdinInspector;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class MusicLooper : TormentedManager
{
    /// <summary>
    /// One cache entry: the Addressables handle of a single clip plus the GameObjects that use it,
    /// so the clip can be released once none of them is alive.
    /// </summary>
    public class MusicClipAddressableData
    {
        /// <summary>
        /// AddUser keeps this list free of duplicates; destroyed GameObjects compare equal to null
        /// through Unity's overloaded ==, which is how CleanNullUsages finds them.
        /// </summary>
        List<GameObject> usages = new List<GameObject>();
        AsyncOperationHandle<AudioClip> handle;

        /// <summary>
        /// Ignores null and unknown users, so calling it twice for the same GameObject is harmless.
        /// </summary>
        public void RemoveGO(GameObject go)
        {
            if (go == null)
                return;

            if (!usages.Contains(go))
                return;

            usages.Remove(go);
        }

        public void SetHandler(AsyncOperationHandle<AudioClip> returnHandle)
        {
            handle = returnHandle;
        }

        public void AddUser(GameObject user)
        {
            if (!usages.Contains(user))
            {
                usages.Add(user);
            }
        }

        public AsyncOperationHandle<AudioClip> GetHandler()
        {
            return handle;
        }

        /// <summary>
        /// Prunes destroyed users first, so an entry whose users were all destroyed without calling
        /// RemoveGO still counts as ready.
        /// </summary>
        public bool IsReadyToClean()
        {
            CleanNullUsages();

            return usages.Count == 0;
        }

        void CleanNullUsages()
        {
            usages.RemoveAll(o => o == null);
        }

        /// <summary>
        /// Releases the handle once and leaves the usages list null, so the entry must not be used
        /// afterwards; RemoveUnussedAddressables drops it from the dictionary right after calling
        /// this.
        /// </summary>
        public void Clean()
        {
            usages?.Clear();
            usages = null;
            Addressables.ResourceManager.Release(handle);
            handle = new AsyncOperationHandle<AudioClip>();
        }
    }

    /// <summary>
    /// Static, so it is shared by every MusicLooper across scene loads; one Addressables load per
    /// key, with sharing tracked by each entry's usages list.
    /// </summary>
    protected static Dictionary<string, MusicClipAddressableData> AddressablesMusicClips = new Dictionary<string, MusicClipAddressableData>();

    [Header("Music Looper")]
    public AudioSource[] audioSources = new AudioSource[6];
    [Space(10f)]
    [Header("Extra Settings")]
    public float crossfadeFactor = 0.1f;
    /// <summary>
    /// Applied once per Update call with no frame-time scaling: at 0.1, a source fades from 1 to 0
    /// in ten frames.
    /// </summary>
    public float fadePerSecond = 0.1f;
    /// <summary>
    /// Lead time added to dspTime so the first PlayScheduled lands slightly in the future.
    /// </summary>
    float StartDelay = 0.1f;
    /// <summary>
    /// Battle source to schedule next; it alternates between 2 and 3, as nextSourcePuzzle does
    /// between 4 and 5.
    /// </summary>
    int nextSourceBattle = 2;
    int nextSourcePuzzle = 4;

    public AudioMixer masterMixer;
    public AudioMixerGroup defaultMusicGroup;
    public AudioMixerGroup defaultShadowMusicGroup;
    public SceneDataSO data;
    [HideInInspector]
    public SceneDataSO.SceneMusic musicData;
    /// <summary>
    /// SceneMusicClip instances by id for the second system; each clip removes its own entry
    /// through the CleanReference callback.
    /// </summary>
    Dictionary<string, SceneMusicClip> references = new Dictionary<string, SceneMusicClip>();


    public GameObject musicPrefab;
    public GameplaySceneManager gameplayManager;
    public bool DisableMusic = false;
    /// <summary>
    /// Set by FinishMusic; Update then fades every pair out and destroys this GameObject once all
    /// six sources are silent.
    /// </summary>
    bool EndMusic;

    /// <summary>
    /// While true, Update fades the looped pairs out and stops advancing their loops.
    /// </summary>
    bool isPlayingPhantasmMusic;

    bool playingNormal = false;
    bool playingBattle = false;
    bool playingPuzzle = false;
    /// <summary>
    /// DSP time at which the most recently scheduled source of each pair starts; every loop adds
    /// one segment length to it.
    /// </summary>
    double timeNormal;
    double timeBattle;
    double timePuzzle;
    int nextSourceNormal = 0;
    /// <summary>
    /// True right after an Init call, because the first segment starts at 0 and so runs the full
    /// loop-end time, while later segments run only from loop start to loop end.
    /// </summary>
    bool firstPlaybackNormal;
    bool firstPlaybackBattle;
    bool firstPlaybackPuzzle;

    bool initialized = false;

    //audio clips
    AudioClip normalClip;
    AudioClip battleClip;
    AudioClip puzzleClip;
    /// <summary>
    /// Used in place of normalClip once FinalBossKilled returns true.
    /// </summary>
    AudioClip annaClip;

    /// <summary>
    /// Read by a later looper in InitMusicManager, which then compares afterAnnaClip instead of
    /// normalclip.
    /// </summary>
    bool annaMusicIsPlaying;

    GameObject m_ownGO;

    /// <summary>
    /// Set in SetInstance; the static LoadAudioClipFromAdressable dereferences it, so it must be
    /// set before that call.
    /// </summary>
    public static MusicLooper instance;
    /// <summary>
    /// Does not touch the static clip cache; the entries this looper used become releasable through
    /// null pruning on a later RemoveUnussedAddressables.
    /// </summary>
    void OnDestroy()
    {
        masterMixer = null;
        defaultMusicGroup = null;
        defaultShadowMusicGroup = null;
        audioSources = null;
        data = null;
        musicData = null;
        gameplayManager = null;
        normalClip = null;
        battleClip = null;
        puzzleClip = null;
        annaClip = null;

        if (references != null)
        {
            references.Clear();
        }

        references = null;
        m_ownGO = null;
    }
    void Awake()
    {
        m_ownGO = gameObject;
    }
    /// <summary>
    /// When the scene has no music data, it returns before setting instance or loading anything.
    /// </summary>
    public void InitMusicManager()
    {
        Debug.Log("Init Music Manager");
        // The tag search can include this GameObject, which the loop skips.
        GameObject[] managers = GameObject.FindGameObjectsWithTag("MusicManager");
        string currsceneDataString = data.GetSceneName(SceneManager.GetActiveScene().name);
        musicData = data.GetSceneMusic(currsceneDataString);
        if (musicData == null)
        {
            return;
        }


        if (managers.Length > 0)
        {
            foreach (var item in managers)
            {
                if (item != this.gameObject)
                {
                    MusicLooper looper = item.GetComponent<MusicLooper>();
                    SceneDataSO.AudioClipWithLoop clip = looper.musicData.normalclip;
                    SceneDataSO.AudioClipWithLoop normalclip = musicData.normalclip;
                    Debug.Log("Final Boss Dead?: " + FinalBossKilled().ToString());
                    // If the older looper was already playing the after-boss clip, both sides
                    // compare afterAnnaClip so the same track is not faded out and restarted.
                    if (FinalBossKilled())
                    {

                        if (looper.annaMusicIsPlaying)
                        {
                            Debug.Log("Final Boss Theme is Playing!! Changing the clips so themes dont fade");
                            clip = looper.musicData.afterAnnaClip;
                            normalclip = musicData.afterAnnaClip;
                        }
                        else
                        {
                            Debug.Log("Anna Music wasnt Playing!!!");
                        }
                    }
                    Debug.Log("Same Music Between Scenes? " + (clip.adressableClipName == normalclip.adressableClipName).ToString());
                    Debug.Log("Old Music is Ending?" + looper.EndMusic.ToString());
                    // Same track and the old looper is not ending: the old looper keeps playing
                    // without a break and takes over this scene, and this one destroys itself.
                    if (clip.adressableClipName == normalclip.adressableClipName && !looper.EndMusic)
                    {
                        looper.musicData.battleclip = musicData.battleclip;
                        // Clearing battleClip makes the next InitBattleMusic call
                        // LoadSceneMusicFromAdressables(true), which rereads musicData for the
                        // active scene.
                        looper.battleClip = null;
                        looper.ChangeToNormalMusic();
                        looper.gameplayManager = this.gameplayManager;

                        try
                        {
                            looper.gameplayManager.managerRefs.musicManager = looper;
                        }
                        catch (Exception e)
                        {
                            Debug.Log("el error es " + e);
                        }
                        // Carries the phantasm state over so the surviving looper can stop that
                        // music and keeps its pairs faded meanwhile.
                        if (isPlayingPhantasmMusic && this.references.ContainsKey("PhantasmMusic"))
                        {
                            Debug.Log("Posicion C 4");
                            looper.isPlayingPhantasmMusic = this.isPlayingPhantasmMusic;
                            looper.references["PhantasmMusic"] = this.references["PhantasmMusic"];
                        }
                        Debug.Log("Posicion C 5");
                        Destroy(this.gameObject);

                        return;
                    }
                    else
                    {
                        Debug.Log("Posicion D");
                        // Different track: the old looper fades out and destroys itself in its own
                        // Update while this one starts.
                        looper.FinishMusic();
                    }
                }
            }
        }

        SetInstance();
        // Loading first registers m_ownGO as a user of this scene's clips, so pruning right after
        // cannot release a clip this looper is about to play.
        LoadSceneMusicFromAdressables();
        RemoveUnussedAddressables();
        initialized = true;

        if (!DisableMusic)
        {
            // DontDestroyOnLoad only applies to root objects, so the parent is cleared first.
            transform.parent = null;
            DontDestroyOnLoad(m_ownGO);
            if (musicData == null)
            {
                return;
            }

            InitNormalMusic();
        }
    }

    public override void InitialSetup(ManagerRefs managerRefs, Action<bool> onManagerReady)
    {
        // The base gets no callback; readiness is reported here at once, synchronously.
        base.InitialSetup(managerRefs, null);
        onManagerReady?.Invoke(true);
    }
    public override void OnSceneEnter(Action<bool> onManagerReady)
    {
        base.OnSceneEnter(onManagerReady);
        onManagerReady?.Invoke(true);
    }

    void SetInstance()
    {
        instance = this;
    }

    /// <summary>
    /// Blocks until the clip loads and registers parent as a user; returns null when the name is
    /// empty or the load fails.
    /// </summary>
    static public AudioClip LoadAudioClipFromAdressable(string adressName, GameObject parent)
    {
        AsyncOperationHandle<AudioClip> handle = instance.GetMusicAudioClipHandler(adressName, parent);
        if(!handle.IsValid() || handle.Result == null)
        {
            Debug.LogError("Failed to load music adressable! Result is null!");
            return null;
        }
        
        return handle.Result;
    }

    /// <summary>
    /// Each GetMusicAudioClipHandler call waits for completion, so this blocks; a clip whose name
    /// is empty or whose load fails keeps its previous value.
    /// </summary>
    public void LoadSceneMusicFromAdressables(bool forceReload =false)
    {
        if (musicData == null)
        {
            Debug.LogError("Music Data is Null!");
            return;
        }


        if (forceReload)
        {
            string currsceneDataString = data.GetSceneName(SceneManager.GetActiveScene().name);
            musicData = data.GetSceneMusic(currsceneDataString);
        }
        AsyncOperationHandle<AudioClip> normalHandle = GetMusicAudioClipHandler(musicData.normalclip.adressableClipName, m_ownGO);
        AsyncOperationHandle<AudioClip> battleHandle = GetMusicAudioClipHandler(musicData.battleclip.adressableClipName, m_ownGO);
        AsyncOperationHandle<AudioClip> annaHandle = GetMusicAudioClipHandler(musicData.afterAnnaClip.adressableClipName, m_ownGO);

        if (normalHandle.IsValid() && normalHandle.Result != null)
        {
            normalClip = normalHandle.Result;
        }

        if(battleHandle.IsValid() && battleHandle.Result != null)
        {
            battleClip = battleHandle.Result;
        }

        if(annaHandle.IsValid() && annaHandle.Result != null)
        {
            annaClip = annaHandle.Result;
        }
    }

    bool FinalBossKilled()
    {
        // False whenever any link in the chain is missing, so the after-boss music is only chosen
        // when user data can be read.
        return gameplayManager != null  && gameplayManager.managerRefs != null && 
            gameplayManager.managerRefs.userDataManager != null && gameplayManager.managerRefs.userDataManager.GetFinalBossState();
    }
    /// <summary>
    /// Starts the normal pair from 0: source 0 begins at dspTime + StartDelay, and source 1 is
    /// scheduled on the next UpdateNormalMusic call.
    /// </summary>
    public void InitNormalMusic()
    {
        nextSourceNormal = 0;
        firstPlaybackNormal = false;

        if (FinalBossKilled())
        {
            audioSources[0].clip = annaClip;
            audioSources[1].clip = annaClip;
            // normalClip is replaced as well, so later uses of it refer to the after-boss clip.
            normalClip = annaClip;
            annaMusicIsPlaying = true;
        }
        else
        {
            audioSources[0].clip = normalClip;
            audioSources[1].clip = normalClip;
        }
        timeNormal = AudioSettings.dspTime + StartDelay;
        audioSources[0].time = 0;
        audioSources[1].time = 0;
        audioSources[nextSourceNormal].PlayScheduled(timeNormal);
        // Source 1 is not playing, so the next UpdateNormalMusic schedules it at the first loop
        // end.
        nextSourceNormal = 1;
        firstPlaybackNormal = true;

        playingNormal = true;
    }

    /// <summary>
    /// Restarts the battle pair from 0 on every call; the clip is reloaded only when battleClip is
    /// null.
    /// </summary>
    public void InitBattleMusic()
    {
        Debug.Log("Started Battle Music???");
        if (battleClip == null)
        {
            Debug.Log("Battleclip is null!");
            LoadSceneMusicFromAdressables(true);
        }

        if (musicData == null)
        {
            Debug.LogWarning("Music data not added to managers, please add for scene: " + SceneManager.GetActiveScene().name);
            return;
        }
        nextSourceBattle = 2;
        firstPlaybackBattle = false;



        audioSources[2].clip = battleClip;
        audioSources[3].clip = battleClip;
        timeBattle = AudioSettings.dspTime + StartDelay;
        audioSources[2].time = 0;
        audioSources[3].time = 0;
        audioSources[nextSourceBattle].PlayScheduled(timeBattle);
        nextSourceBattle = 3;
        firstPlaybackBattle = true;

        playingBattle = true;
    }

    public void InitPuzzleMusic(SceneDataSO.AudioClipWithLoop newclip)
    {
        nextSourcePuzzle = 4;
        firstPlaybackPuzzle = false;

        // Stored so UpdatePuzzleMusic reads the loop points of the new clip; loading blocks and
        // registers this looper as a user.
        musicData.puzzleclip = newclip;
        puzzleClip = LoadAudioClipFromAdressable(newclip.adressableClipName, m_ownGO);

        audioSources[4].clip = puzzleClip;
        audioSources[5].clip = puzzleClip;
        timePuzzle = AudioSettings.dspTime + StartDelay;
        audioSources[4].time = 0;
        audioSources[5].time = 0;
        audioSources[nextSourcePuzzle].PlayScheduled(timePuzzle);
        nextSourcePuzzle = 5;
        firstPlaybackPuzzle = true;

        playingPuzzle = true;
    }

    public void FinishMusic()
    {
        EndMusic = true;
    }

    /// <summary>
    /// Volumes are clamped to [0, 1]; unlike the battle and puzzle fades, this one never stops its
    /// sources, so the normal pair keeps its place in the loop while silent.
    /// </summary>
    void FadeNormalMusic(bool fadein = false)
    {
        audioSources[0].volume = fadein ? Mathf.Min(audioSources[0].volume + fadePerSecond, 1f) : Mathf.Max(audioSources[0].volume - fadePerSecond, 0f);
        audioSources[1].volume = fadein ? Mathf.Min(audioSources[1].volume + fadePerSecond, 1f) : Mathf.Max(audioSources[1].volume - fadePerSecond, 0f);
    }

    void FadeBattleMusic(bool fadein = false)
    {
        audioSources[2].volume = fadein ? Mathf.Min(audioSources[2].volume + fadePerSecond, 1f) : Mathf.Max(audioSources[2].volume - fadePerSecond, 0f);
        audioSources[3].volume = fadein ? Mathf.Min(audioSources[3].volume + fadePerSecond, 1f) : Mathf.Max(audioSources[3].volume - fadePerSecond, 0f);
        // Stopping silent battle sources frees them until the next InitBattleMusic restarts the
        // pair.
        if (audioSources[2].volume == 0)
        {
            audioSources[2].Stop();
        }

        if (audioSources[3].volume == 0)
        {
            audioSources[3].Stop();
        }
    }

    void FadePuzzleMusic(bool fadein = false)
    {
        audioSources[4].volume = fadein ? Mathf.Min(audioSources[4].volume + fadePerSecond, 1f) : Mathf.Max(audioSources[4].volume - fadePerSecond, 0f);
        audioSources[5].volume = fadein ? Mathf.Min(audioSources[5].volume + fadePerSecond, 1f) : Mathf.Max(audioSources[5].volume - fadePerSecond, 0f);

        if (audioSources[4].volume == 0)
        {
            audioSources[4].Stop();
        }

        if (audioSources[5].volume == 0)
        {
            audioSources[5].Stop();
        }
    }

    /// <summary>
    /// Worked case: loop start 0:10.50 and end 1:30.00 give start = 10 + 50/100 = 10.5 s and end =
    /// 90 s. Source 1 is scheduled at T0 + 90 from 10.5; source 0 then follows at T0 + 169.5,
    /// because later segments add 90 - 10.5 = 79.5.
    /// </summary>
    void UpdateNormalMusic()
    {
        if (musicData == null)
        {

            return;
        }
        // Play next source in queue
        if (!audioSources[nextSourceNormal].isPlaying)
        {
            float clipRealStartTime = (musicData.normalclip.loopStartMinutes * 60) + musicData.normalclip.loopStartSeconds + musicData.normalclip.loopStartCents / 100.0f;
            float clipRealEndTime = (musicData.normalclip.loopEndMinutes * 60) + musicData.normalclip.loopEndSeconds + musicData.normalclip.loopEndCents / 100.0f;
            if (FinalBossKilled())
            {

                clipRealStartTime = (musicData.afterAnnaClip.loopStartMinutes * 60) + musicData.afterAnnaClip.loopStartSeconds + musicData.afterAnnaClip.loopStartCents / 100.0f;
                clipRealEndTime = (musicData.afterAnnaClip.loopEndMinutes * 60) + musicData.afterAnnaClip.loopEndSeconds + musicData.afterAnnaClip.loopEndCents / 100.0f;
            }
            if (firstPlaybackNormal)
            {
                firstPlaybackNormal = false;
            }
            else
            {
                clipRealEndTime -= clipRealStartTime;
            }

            timeNormal += clipRealEndTime;
            audioSources[nextSourceNormal].PlayScheduled(timeNormal);
            // Setting time after PlayScheduled sets the start offset to the loop start; volume 0
            // lets the crossfade below and Update's fade-in bring it up.
            audioSources[nextSourceNormal].time = clipRealStartTime;
            audioSources[nextSourceNormal].volume = 0;

            //last move:
            nextSourceNormal = 1 - nextSourceNormal;
        }

        // for 2 normal sources:
        for (int i = 0; i < 2; i++)
        {
            // Worked case with both factors at 0.1: a source past its loop end loses 0.2 here and
            // gains 0.1 from Update's fade-in, a net 0.1 per frame, so it reaches silence in about
            // ten frames.
            float clipRealEndTime = (musicData.normalclip.loopEndMinutes * 60) + musicData.normalclip.loopEndSeconds + musicData.normalclip.loopEndCents / 100.0f;
            if (FinalBossKilled())
            {
                clipRealEndTime = (musicData.afterAnnaClip.loopEndMinutes * 60) + musicData.afterAnnaClip.loopEndSeconds + musicData.afterAnnaClip.loopEndCents / 100.0f;
            }
            // do cross-fade on audio source 1 or 2 depending on where we need to swap, when their end time has reached
            if (audioSources[i].time > clipRealEndTime)
            {
                // The fade-in step applied later in Update is offset here so the old source still fades out.
                audioSources[i].volume -= crossfadeFactor + fadePerSecond;
                audioSources[1 - i].volume += crossfadeFactor;

                // Stopping is what makes isPlaying false, and that is the signal the scheduling
                // branch above uses to queue this source for the next loop.
                if (audioSources[i].volume <= 0)
                {
                    audioSources[i].Stop();
                }
            }
        }
    }

    /// <summary>
    /// Same scheme as UpdateNormalMusic for sources 2 and 3, where 5 minus an index gives its
    /// partner.
    /// </summary>
    void UpdateBattleMusic()
    {
        if (musicData == null)
        {
            Debug.Log("music data null, returning...");
            return;
        }
        // Play next source in queue
        if (!audioSources[nextSourceBattle].isPlaying)
        {
            float clipRealStartTime = (musicData.battleclip.loopStartMinutes * 60) + musicData.battleclip.loopStartSeconds + musicData.battleclip.loopStartCents / 100.0f;
            float clipRealEndTime = (musicData.battleclip.loopEndMinutes * 60) + musicData.battleclip.loopEndSeconds + musicData.battleclip.loopEndCents / 100.0f;

            if (firstPlaybackBattle)
            {
                firstPlaybackBattle = false;
            }
            else
            {
                clipRealEndTime -= clipRealStartTime;
            }

            // Adds the full end time for the first queued segment and the loop length after that,
            // as in the normal pair.
            timeBattle += clipRealEndTime;
            audioSources[nextSourceBattle].PlayScheduled(timeBattle);
            audioSources[nextSourceBattle].time = clipRealStartTime;
            audioSources[nextSourceBattle].volume = 0;
            //last move:
            nextSourceBattle = 5 - nextSourceBattle;
        }

        // for 2 battle sources:
        for (int i = 2; i < 4; i++)
        {
            if (audioSources[i].time > (musicData.battleclip.loopEndMinutes * 60) + musicData.battleclip.loopEndSeconds + musicData.battleclip.loopEndCents / 100.0f)
            {
                audioSources[i].volume -= crossfadeFactor + fadePerSecond;
                // 5 - i maps 2 to 3 and 3 to 2.
                audioSources[5 - i].volume += crossfadeFactor;

                if (audioSources[i].volume <= 0)
                {
                    audioSources[i].Stop();
                }
            }
        }
    }

    /// <summary>
    /// Same scheme for sources 4 and 5, where 9 minus an index gives its partner.
    /// </summary>
    void UpdatePuzzleMusic()
    {
        // Play next source in queue
        if (!audioSources[nextSourcePuzzle].isPlaying)
        {
            float clipRealStartTime = (musicData.puzzleclip.loopStartMinutes * 60) + musicData.puzzleclip.loopStartSeconds + musicData.puzzleclip.loopStartCents / 100.0f;
            float clipRealEndTime = (musicData.puzzleclip.loopEndMinutes * 60) + musicData.puzzleclip.loopEndSeconds + musicData.puzzleclip.loopEndCents / 100.0f;

            if (firstPlaybackPuzzle)
            {
                firstPlaybackPuzzle = false;
            }
            else
            {
                clipRealEndTime -= clipRealStartTime;
            }

            timePuzzle += clipRealEndTime;
            audioSources[nextSourcePuzzle].PlayScheduled(timePuzzle);
            audioSources[nextSourcePuzzle].time = clipRealStartTime;
            audioSources[nextSourcePuzzle].volume = 0;
            //last move:
            nextSourcePuzzle = 9 - nextSourcePuzzle;
        }

        // for 2 puzzle sources:
        for (int i = 4; i < 6; i++)
        {
            if (audioSources[i].time > (musicData.puzzleclip.loopEndMinutes * 60) + musicData.puzzleclip.loopEndSeconds + musicData.puzzleclip.loopEndCents / 100.0f)
            {
                audioSources[i].volume -= crossfadeFactor + fadePerSecond;
                audioSources[9 - i].volume += crossfadeFactor;

                if (audioSources[i].volume <= 0)
                {
                    audioSources[i].Stop();
                }
            }
        }
    }
    /// <summary>
    /// Keys are collected first and removed after the loop, because changing a Dictionary while
    /// enumerating it throws.
    /// </summary>
    protected void RemoveUnussedAddressables()
    {
        List<string> removeClips = new List<string>();

        foreach (var item in AddressablesMusicClips)
        {
            string addy = item.Key;
            MusicClipAddressableData data = item.Value;

            // A null entry has no handle to release, so only its key is dropped.
            if (data == null)
            {
                removeClips.Add(addy);
                continue;
            }
            if(data.IsReadyToClean())
            {
                data.Clean();
                removeClips.Add(addy);
            }
        }

        foreach (var item in removeClips)
        {
            AddressablesMusicClips.Remove(item);
        }
    }

    /// <summary>
    /// Only removes this looper as a user; the release itself happens in a later
    /// RemoveUnussedAddressables. The lookup uses the clip's name, so it only finds entries whose
    /// address key equals that name.
    /// </summary>
    void MarkAudioClipHasUnused(AudioClip audioclip)
    {
        if(audioclip == null)
        {
            return;
        }
        if(string.IsNullOrEmpty(audioclip.name))
        {
            return;
        }

        MusicClipAddressableData data = null;
        AddressablesMusicClips.TryGetValue(audioclip.name, out data);

        data?.RemoveGO(m_ownGO.gameObject);
    }

    /// <summary>
    /// Returns a default, invalid handle for an empty name. On a miss, it loads synchronously and
    /// caches only a successful result, so a failed name is retried on the next call. On a hit, it
    /// just adds the user and returns the shared handle.
    /// </summary>
    AsyncOperationHandle<AudioClip> GetMusicAudioClipHandler(string clipName, GameObject user)
    {
        AsyncOperationHandle<AudioClip> clipHandle = new AsyncOperationHandle<AudioClip>();

        if(string.IsNullOrEmpty(clipName))
        {
            return clipHandle;
        }

        MusicClipAddressableData handleData = null;
        AddressablesMusicClips.TryGetValue(clipName, out handleData);


        if (handleData == null)
        {
            //create handle data and populate dictionary

            //do addressable load
            clipHandle = Addressables.LoadAssetAsync<AudioClip>(clipName);
            clipHandle.WaitForCompletion();

            if (!clipHandle.IsValid() || clipHandle.Result == null)
            {
                
                return new AsyncOperationHandle<AudioClip>();
            }

            handleData = new MusicClipAddressableData();
            handleData.SetHandler(clipHandle);
            

            AddressablesMusicClips.Add(clipName, handleData);
        }

        handleData.AddUser(user);
        return handleData.GetHandler();
    }
    /// <summary>
    /// Three modes in priority order: ending (fade everything, then destroy), phantasm music (fade
    /// everything, keep the looper), and normal play (advance loops, then fade the active pair in
    /// and the others out).
    /// </summary>
    void Update()
    {
        if (EndMusic)
        {
            FadeNormalMusic();
            FadeBattleMusic();
            FadePuzzleMusic();
            // The check uses volumes only, so the normal pair, which the fade never stops, still
            // counts once it is silent.
            if (audioSources[0].volume <= 0 && audioSources[1].volume <= 0 && audioSources[2].volume <= 0
                && audioSources[3].volume <= 0 && audioSources[4].volume <= 0 && audioSources[5].volume <= 0)
            {

                // Removes this looper as user of every assigned clip before Destroy, so the next
                // pruning can release them.
                MarkAudioClipHasUnused(audioSources[0].clip);
                MarkAudioClipHasUnused(audioSources[1].clip);
                MarkAudioClipHasUnused(audioSources[2].clip);
                MarkAudioClipHasUnused(audioSources[3].clip);
                MarkAudioClipHasUnused(audioSources[4].clip);
                MarkAudioClipHasUnused(audioSources[5].clip);
                Destroy(m_ownGO);
            }
        }
        else
        {
            if (isPlayingPhantasmMusic)
            {
                FadeNormalMusic();
                FadeBattleMusic();
                FadePuzzleMusic();
                return;
            }
            if (!DisableMusic)
            {
                // Runs even when normal music is not selected, so the silent normal pair keeps
                // looping on schedule and fades back in at its current position.
                UpdateNormalMusic();
                if(playingNormal)
                {
                    FadeNormalMusic(true);
                }
                else
                {
                    FadeNormalMusic();
                }
                if (playingBattle)
                {
                    UpdateBattleMusic();
                    FadeBattleMusic(true);
                }
                else
                {
                    FadeBattleMusic();
                }
                if (playingPuzzle)
                {
                    UpdatePuzzleMusic();
                    FadePuzzleMusic(true);
                }
                else
                {
                    FadePuzzleMusic();
                }
            }
        }
    }

    /// <summary>
    /// Only flags change here: normal music fades back in where it is, and battle and puzzle fade
    /// out and stop.
    /// </summary>
    public void ChangeToNormalMusic()
    {
        playingNormal = true;
        playingBattle = false;
        playingPuzzle = false;
    }

    /// <summary>
    /// Each call restarts the battle track from its beginning.
    /// </summary>
    public void ChangeToBattleMusic()
    {
        playingBattle = true;
        playingNormal = false;
        playingPuzzle = false;

        InitBattleMusic();
    }
    public void ChangeToPuzzleMusic(SceneDataSO.AudioClipWithLoop newclip)
    {
        playingBattle = false;
        playingNormal = false;
        playingPuzzle = true;

        InitPuzzleMusic(newclip);
    }

    /// <summary>
    /// Flags only: all pairs fade to silence, but the looper is neither destroyed nor released from
    /// the cache.
    /// </summary>
    public void StopAllMusic()
    {
        playingNormal = false;
        playingBattle = false;
        playingPuzzle = false;
    }


    //******NEW SYSTEM*******//
    public SceneMusicClip InstantiateMusic(string id, SceneDataSO.AudioClipWithLoop musicClip, float crossfadeTime = .1f, float endTime = 0.1f, AudioMixerGroup group = null)
    {
        // Creates a persistent GameObject holding the clip; Dictionary.Add throws if the id is
        // already present.
        GameObject newInstance = new GameObject();
        SceneMusicClip musicInstance = newInstance.AddComponent<SceneMusicClip>();
        musicInstance.SetupAudio(musicClip, id, crossfadeTime, endTime, group);
        // Gives the clip a way to remove its own entry from references.
        musicInstance.CleanMusicManagerArrays = CleanReference;
        newInstance.name = "Music Instance:" + musicClip.adressableClipName;
        this.references.Add(id, musicInstance);
        DontDestroyOnLoad(newInstance);
        return musicInstance;
    }

    /// <summary>
    /// Returns false only when references is null; an unknown id is ignored and still returns true.
    /// </summary>
    public bool StopMusicByID(string id, float newStopTime = 0.1f)
    {
        if (references == null)
        {
            Debug.LogError("Musiclooper - no references to clean STOPMUSICBYID, this is only a stability patch");
            return false;
        }

        if (this.references.ContainsKey(id))
        {
            this.references[id].stopTime = newStopTime;
            this.references[id].Stop();
        }
        return true;
    }

    public void CleanReference(string id)
    {
        if (references == null)
        {
            Debug.LogError("Musiclooper - CleanReference , this is only a stability patch");
            return;
        }

        if (this.references.ContainsKey(id))
        {
            this.references.Remove(id);
        }
    }
    #region TEMAS

    public void StartPhantasmMusic(float endTime = 2f)
    {
        Debug.Log("Start Phantasm Music!!!");
        // Only one phantasm instance is allowed at a time, because the id is the dictionary key.
        if (references.ContainsKey("PhantasmMusic"))
        {
            Debug.LogError("Phantasm music is already playing, aborting!!");
            return;
        }
        InstantiateMusic("PhantasmMusic", data.GetGeneralMusic("PhantasmMusic").clip, 0.1f, endTime);
        // Makes Update fade the looped pairs out until StopPhantasmMusic clears this flag.
        isPlayingPhantasmMusic = true;
    }


    /// <summary>
    /// Logs the phantasm flag and whether its reference exists; it can be called from the Inspector
    /// context menu.
    /// </summary>
    [ContextMenu("Check Tema Guatona")]
    void PhantasmMusicState()
    {
        Debug.Log("State" + this.isPlayingPhantasmMusic.ToString() + "         Reference?" + this.references.ContainsKey("PhantasmMusic").ToString());
    }


    [ContextMenu("Stop Tema Guatona")]
    public void StopPhantasmMusic(float stopTime = 2f)
    {
        // Clearing the flag first lets the looped pairs fade back in on the next Update.
        isPlayingPhantasmMusic = false;
        StopMusicByID("PhantasmMusic", stopTime);
    }

    public void StartShadowMusic(float endTime = 2f)
    {
        // A second call before the first instance removes itself throws from Dictionary.Add.
        InstantiateMusic("ShadowLoop", data.GetGeneralMusic("ShadowLoop").clip, 0.1f, endTime, defaultShadowMusicGroup);
        // Starts the mixer parameter at -80 so UpdateShadowMusic raises it from there.
        this.masterMixer.SetFloat("ShadowMusicVolume", -80f);
    }
    public void StopShadowMusic()
    {
        StopMusicByID("ShadowLoop", 1.5f);
    }

    public void UpdateShadowMusic(float value, float maxDuration)
    {
        // Worked case: value 3 and maxDuration 6 give 0.5, so Lerp yields -15; Lerp clamps the
        // ratio, so values past maxDuration stay at 10.
        float percent = value / maxDuration;

        float newValue = Mathf.Lerp(-40.0f, 10.0f, percent);

        this.masterMixer.SetFloat("ShadowMusicVolume", newValue);
    }

    public void DeadByShadowsMusic()
    {
    }

    public void EscapedShadowsMusic()
    {
    }

    /// <summary>
    /// Id of the running high-pass tween; it is cancelled before a new one starts so two tweens
    /// never write the parameter at once.
    /// </summary>
    int highpassTweenID;
    /// <summary>
    /// Tweens the mixer parameter over 1.5 s, from -80 to 0 when on and back when off, starting
    /// from the end value regardless of where a cancelled tween stopped.
    /// </summary>
    public void SetHighpassFilter(bool on = true)
    {
        if (LeanTween.isTweening(highpassTweenID))
        {
            LeanTween.cancel(highpassTweenID);
        }
        if (on)
        {
            highpassTweenID = LeanTween.value(m_ownGO, -80, 0, 1.5f).setOnUpdate((float val) =>
            {
                this.masterMixer.SetFloat("MusicHighPass", val);
            }).id;
        }
        else
        {
            highpassTweenID = LeanTween.value(m_ownGO, 0, -80, 1.5f).setOnUpdate((float val) =>
            {
                this.masterMixer.SetFloat("MusicHighPass", val);
            }).id;
        }
    }
    int musicDuckTweenID;
    /// <summary>
    /// Same cancel-then-tween pattern as SetHighpassFilter: 0 to -6 over 1 s when on, and -6 to 0
    /// when off.
    /// </summary>
    public void SetMusicDucking(bool on = true)
    {
        if (LeanTween.isTweening(musicDuckTweenID))
        {
            LeanTween.cancel(musicDuckTweenID);
        }
        if (on)
        {
            musicDuckTweenID = LeanTween.value(m_ownGO, 0, -6, 1).setOnUpdate((float val) =>
            {
                this.masterMixer.SetFloat("MusicDuckVolume", val);
            }).id;
        }
        else
        {
            musicDuckTweenID = LeanTween.value(m_ownGO, -6, 0, 1).setOnUpdate((float val) =>
            {
                this.masterMixer.SetFloat("MusicDuckVolume", val);
            }).id;
        }
    }

    #endregion
}
//END OF MUSICLOOPER
