using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

/// <summary>
/// Managages Fx Sounds Sounds.
/// App Instance: Should be attached to the GlobalManager
/// GameScene Instance: INDEPENDENT (Will Destroy with scene, isn't DontDestroyOnLoad)
/// </summary>
public class GlobalSFXManager : MonoBehaviour
{
    /// <summary>
    /// Resolved in Start from the parent's GameplaySceneManager, else from InitMenuManager; every
    /// play call that reads it before Start has run will fail.
    /// </summary>
    private SceneDataSO data;
    
    public AudioMixerGroup defaultSFXGroup;
    public AudioMixerGroup stepsSFXGroup;
    public AudioMixerGroup MenuSFXGroup;
    public AudioMixerGroup VoiceOverSFXGroup;
    public AudioMixerGroup CinematicSFXGroup;
    public AudioMixerGroup CinematicMusicGroup;
    public AudioMixerGroup DefaultMusicGroup;
    

    public GameObject testPosition;

    /// <summary>
    /// Dictionary that keeps reference of each PositionalsFx currently ACTIVE.
    /// Each Dictionary item is removed when PositionalsFX dies
    /// </summary>
    public Dictionary<string, GameObject> references = new Dictionary<string, GameObject>();
    
    /// <summary>
    /// Dictionary that keeps reference of each monolithic postionalFx with custom ids (not generated ones), add this to keep track of them
    /// </summary>
    public Dictionary<string, string> monolithicReferences = new Dictionary<string, string>();
    
    
    /// <summary>
    /// cache mixer groups info in here, to make them match for each specific channel
    /// </summary>
    /// <seealso cref="SoundChannels"/>
    private Dictionary<SoundChannels, AudioMixerGroup> chanelToMixerDict = new Dictionary<SoundChannels, AudioMixerGroup>();

    /// <summary>
    /// Container class to store an audioSource Tag and the AudioSource reference
    /// </summary>
    public class AudioSourceWithId
    {
        public string id;
        public AudioSource audioSource;

        public AudioSourceWithId(string str, AudioSource source)
        {
            id = str;
            audioSource = source;
        }
    }

    public enum SoundChannels
    {
        Default = 0,
        VoiceOver = 1,
        Menu = 2,
        Cinematic = 3,
        Music = 4,
        CinematicMusic = 5,
    }

    #region AudioManager
    // Start is called before the first frame update
    void Start()
    {
      

        if (transform.parent != null)
        {
            GameplaySceneManager mng = transform.parent.gameObject.GetComponent<GameplaySceneManager>();
            if (mng != null)
                data = mng.GetSceneData();
        }

        // Covers both a missing parent and a parent without GameplaySceneManager, as well as a
        // manager that returned no scene data.
        if (data == null)
        {
            data = InitMenuManager.GetScenedata();
        }
        
        // Each channel must be added only once: Add throws on a duplicate key, so Start must not
        // run twice on the same dictionary.
        chanelToMixerDict.Add(SoundChannels.Default, defaultSFXGroup);
        chanelToMixerDict.Add(SoundChannels.Menu, MenuSFXGroup);
        chanelToMixerDict.Add(SoundChannels.VoiceOver, VoiceOverSFXGroup);
        chanelToMixerDict.Add(SoundChannels.Cinematic, CinematicSFXGroup);
        chanelToMixerDict.Add(SoundChannels.CinematicMusic, CinematicMusicGroup);
        chanelToMixerDict.Add(SoundChannels.Music, DefaultMusicGroup);
    }

    /// <summary>
    /// Plays a non-positional sound on a new object at this manager's position. The callback runs
    /// once when the source stops, or at once if the id is unknown.
    /// </summary>
    public void PlaySFX(string id, float volumeMultiplier = 1, float pitchMultiplier = 1, Action OnEndCallBack = null)
    {
        SFXSceneDetector.instance?.InsertSFX(SceneManager.GetActiveScene().name, id);

        // The object is created and registered in references before the id is checked, so an
        // unknown id leaves that object behind.
        var src = CreateEmptyWithSource(transform).audioSource;
        if (data.GetSFX(id) == null)
        {
            Debug.LogError("Sound with id: " + id + " not found");
            OnEndCallBack?.Invoke();
            return;
        }

        var sfx = data.GetSFX(id);

        src.clip = sfx.sfxClip;
        src.volume = sfx.volume;
        src.volume *= volumeMultiplier;
        src.pitch = sfx.pitch;
        src.pitch *= pitchMultiplier;

        if (src.clip != null)
        {
            src.Play();
        }

        // CleanSource destroys only the AudioSource component, not its GameObject, and does not
        // remove the entry from references.
        StartCoroutine(CleanSource(src, OnEndCallBack));
    }

    /// <summary>
    /// Play SFX with idID and TargetObject
    /// This version doesnt give any ID so cannot be used as Monolithic System
    /// </summary>
    /// <param name="id"></param>
    /// <param name="obj"></param>
    public string PlaySFXWithLocation(string id, GameObject obj, float volumeMultiplier = 1, bool loop = false, float pitchMultiplier = 1, AudioMixerGroup sfxGroup = null)
    {
        SFXSceneDetector.instance?.InsertSFX(SceneManager.GetActiveScene().name, id);

        // With no target object the sound is placed at the main camera; Camera.main must exist in
        // that case.
        Transform trans = Camera.main.transform;
        if (obj)
            trans = obj.transform;

        var audioObject = CreateEmptyWithSource(trans);
        var src = audioObject.audioSource;

        var sfx = data.GetSFX(id);
        if (sfx == null)
        {
            Debug.LogError(string.Format("SFXManager: Error Playing SFX!! (Null reference?). ID:{0}", id));
            return null;
        }

        src.clip = sfx.sfxClip;
        src.loop = loop;
        src.volume = sfx.volume;
        src.volume *= volumeMultiplier;
        src.pitch = sfx.pitch;
        src.pitch *= pitchMultiplier;
        // Overwritten by SetDefaultAudioSourceProperties, which sets spatialBlend from the same
        // sfx value.
        src.spatialBlend = sfx.spatialBlend;
        SetDefaultAudioSourceProperties(src, sfx);
        // An explicit group is applied after SetDefaultAudioSourceProperties so it overrides the
        // mixer group stored on the sfx.
        if (sfxGroup != null)
        {
            src.outputAudioMixerGroup = sfxGroup;
        }
        if (src.clip != null)
        {
            src.Play();
        }

        // A looping source keeps playing, so this cleanup waits until it is stopped elsewhere.
        StartCoroutine(CleanPositionalSource(audioObject));
        return audioObject.id;
    }

    #region MonolithicFX

    /// <summary>
    /// Picks one id by weighted chance. The weights are meant to sum to 100: a draw of 0 to 99 is
    /// reduced by each weight until it falls under one. For example, with weights {30, 70} and a
    /// draw of 45, 45 is not under 30, so it becomes 15, which is under 70, and ids[1] is chosen.
    /// </summary>
    public string PlaySFXWithLocationProbability(string[] ids, float[] probabilities, GameObject obj, float volumeMultiplier = 1, bool loop = false, float pitchMultiplier = 1, AudioMixerGroup sfxGroup = null)
    {
        // The integer overload of Random.Range is used, so the draw is a whole number in [0, 100),
        // excluding 100.
        float trackerProb = UnityEngine.Random.Range(0, 100);
        // If the weights sum to less than the draw, this stays empty and PlaySFXWithLocation logs
        // the lookup failure.
        string resultID = "";
        for (int i = 0; i < probabilities.Length; i++)
        {
            if (trackerProb < probabilities[i])
            {
                resultID = ids[i];
                break;
            }
            trackerProb -= probabilities[i];
        }

        return PlaySFXWithLocation(resultID, obj, volumeMultiplier, loop, pitchMultiplier, sfxGroup);

    }

    /// <summary>
    /// Plays sfx in monolithic mode.
    /// This needs monolithicID to be given when calling this
    /// This method will cleanup the SFX when it ends so it wont remain in memory
    /// Monolithic SFX might overlap with ay sfx if not handled correctly
    /// </summary>
    /// <param name="id">Sfx of the key effect to play.</param>
    /// <param name="obj">Sfx of the Gameobject who will play it.</param>
    public string PlayMonolithicSFXWithLocation(string monolithicId, string id, GameObject obj, float volumeMultiplier = 1, bool loop = false, float pitchMultiplier = 1, AudioMixerGroup sfxGroup = null, bool cancelPrev = false, float seekTime = 0)
    {
        // Only one sound per monolithic id may exist. A repeat call is ignored unless cancelPrev
        // is set, in which case the old sound is stopped first.
        if (monolithicReferences.ContainsKey(monolithicId))
        {
            if (cancelPrev)
            {
                StopMonolithicSFX(monolithicId);
            }
            else
            {
                return null;
            }
        }

        SFXSceneDetector.instance?.InsertSFX(SceneManager.GetActiveScene().name, id);

        
        // Registering here adds monolithicId to monolithicReferences; a failed lookup below
        // returns without removing it, so the id stays blocked.
        var audioObject = CreateEmptyWithSource(obj.transform, isMonolithic: true, monolithicID: monolithicId);
        var src = audioObject.audioSource;
        var sfx = data.GetSFX(id);
        if (sfx == null)
        {
            Debug.LogError("Sfx with id: " + id + " Not found");
            return null;
        }

        src.clip = sfx.sfxClip;
        src.loop = loop;
        src.volume = sfx.volume;
        src.volume *= volumeMultiplier;
        src.pitch = sfx.pitch;
        src.pitch *= pitchMultiplier;
        src.spatialBlend = sfx.spatialBlend;
        SetDefaultAudioSourceProperties(src, sfx);
        if (sfxGroup != null)
        {
            src.outputAudioMixerGroup = sfxGroup;
        }

        if (src.clip != null)
        {
            src.Play();

            // The seek is applied only when it lands inside the clip; zero or past the end plays
            // from the start.
            if (seekTime > 0 && src.clip.length > seekTime)
            {
                src.time = seekTime;
            }
        }

        return audioObject.id;
    }

    /// <summary>
    /// Maps a channel to its cached mixer group. Returns null without playing when the channel has
    /// no group, including before Start has filled the dictionary.
    /// </summary>
    public string PlayMonolithicSFX(string monolithicId, string id,  float volumeMultiplier = 1, bool loop = false, float pitchMultiplier = 1,SoundChannels sfxGroup = SoundChannels.Default, bool cancelPrev = false)
    {

        //in case this method is overriden bypassing default dictionary safeguards, throws null ref exceps of defaults cant be found        
        if (chanelToMixerDict != null && chanelToMixerDict.ContainsKey(sfxGroup))
        {
            var group = chanelToMixerDict.ContainsKey(sfxGroup) ? chanelToMixerDict[sfxGroup] : null;
            if(group != null)
                return PlayMonolithicSFX(monolithicId, id, volumeMultiplier, loop, pitchMultiplier, group, cancelPrev);
        }
        return null;
    }

    public string PlayMonolithicSFX(string monolithicId, string id, float volumeMultiplier = 1, bool loop = false, float pitchMultiplier = 1, AudioMixerGroup sfxGroup = null, bool cancelPrev = false)
    {
        if (monolithicReferences.ContainsKey(monolithicId))
        {
            if (cancelPrev)
            {
                StopMonolithicSFX(monolithicId);
            }
            else
            {
                return null;
            }
        }

        SFXSceneDetector.instance?.InsertSFX(SceneManager.GetActiveScene().name, id);


        // Unlike the located overload, this one is placed at the manager's own transform and gets
        // no cleanup coroutine, so it stays registered until it is stopped through its monolithic
        // id.
        var audioObject = CreateEmptyWithSource(gameObject.transform, true, monolithicId);
        var src = audioObject.audioSource;
        // The group is set before the clip. SetDefaultAudioSourceProperties is not called, so the
        // sfx's own mixer group and 3D settings are not used here.
        if (sfxGroup == null)
        {
            sfxGroup = defaultSFXGroup;
        }
        src.outputAudioMixerGroup = sfxGroup;

        if (data == null)
        {
            data = InitMenuManager.GetScenedata();
        }
        // No null check here: an unknown id throws on the next line after the object has already
        // been registered.
        var sfx = data.GetSFX(id);

        src.clip = sfx.sfxClip;
        src.loop = loop;
        src.volume = sfx.volume;
        src.volume *= volumeMultiplier;
        src.pitch = sfx.pitch;
        src.pitch *= pitchMultiplier;

        if (src.clip != null)
        {
            src.Play();
        }

        return audioObject.id;
    }

    /// <summary>
    /// Will Play monolithicSFX if no other source with the other ID exists
    /// </summary>
    public string PlayMonolithicSFXConditional(string monolithicId, string monolithicConditionalId, string id, float volumeMultiplier = 1, bool loop = false, float pitchMultiplier = 1, AudioMixerGroup sfxGroup = null, bool cancelPrev = false)
    {
        // Blocks while another monolithic id is registered, even when that sound has finished but
        // has not yet been deregistered.
        if (monolithicReferences.ContainsKey(monolithicConditionalId))
        {
            return null;
        }
        else
        {
             return PlayMonolithicSFX(monolithicId, id, volumeMultiplier, loop, pitchMultiplier, sfxGroup, cancelPrev);
        }

    }

    public AudioSource GetMonolithicReference(string id)
    {

        if (monolithicReferences.ContainsKey(id))
        {
            string sourceID = monolithicReferences[id];

            if (references.ContainsKey(sourceID))
            {
                return references[sourceID].GetComponent<AudioSource>();
            }
        }

        Debug.LogError("Couldnt get Monolithic SFX GameObject with id:" + id);
        return null;
    }

    /// <summary>
    /// Mark FX for stop as seen. 
    /// It will use the existing dictionary to find a match by ID. 
    /// </summary>
    /// <returns></returns>
    public bool MarkMonolithicSFX(string id, bool marked = true)
    {
        if (monolithicReferences.ContainsKey(id))
        {
            string sourceID = monolithicReferences[id];
            
            if (references.ContainsKey(sourceID))
            {
                references[sourceID].GetComponent<CleanAudioSource>().markedToDie = marked;
                return true;
            }
        }
        
        Debug.LogError("Couldnt get Monolithic SFX GameObject with id:" + id);
        return false;
    }
    
    /// <summary>
    /// Set delay FX for stop as seen. 
    /// It will use the existing dictionary to find a match by ID. 
    /// </summary>
    /// <returns></returns>
    public bool SetDelayMonolithicSFX(string id, float delay)
    {
        if (monolithicReferences.ContainsKey(id))
        {
            string sourceID = monolithicReferences[id];
            
            if (references.ContainsKey(sourceID))
            {
                references[sourceID].GetComponent<CleanAudioSource>().SetDelay(delay);
                return true;
            }
        }
        
        Debug.LogError("Couldnt get Monolithic SFX GameObject with id:" + id);
        return false;
    }
    
    /// <summary>
    /// Stop FX. 
    /// It will use the existing dictionary to find a match by ID. 
    /// </summary>
    /// <returns></returns>
    public bool StopMonolithicSFX(string monolithicId)
    {
        if (monolithicReferences.ContainsKey(monolithicId))
        {
            string sourceID = monolithicReferences[monolithicId];

            if (references.ContainsKey(sourceID))
            {
                //first cached the source component
                var source =  references[sourceID].GetComponent<CleanAudioSource>();
                
                //kill the couroutin so it cannot signal at any time
                source.StopAllCoroutines();
                
                //STOP AND REMOVE
                source.Stop();
                
                // Destroy is deferred to the end of the frame, so the deregistration callback
                // below still runs on a live object.
                Destroy(source.gameObject);
                
                //might still be called
                source.CleanSFXManagerArrays?.Invoke(source.id, source.monolithicID);
                return true;
            }
        }

        return false;
    }
    
    public bool PauseMonolithicSFX(string monolithicId, bool pause)
    {
        if (monolithicReferences.ContainsKey(monolithicId))
        {
            string sourceID = monolithicReferences[monolithicId];

            if (references.ContainsKey(sourceID))
            {
                references[sourceID].GetComponent<CleanAudioSource>().PauseAudio(pause);
                return true;
            }
        }

        return false;
    }
    
    public bool StopMonolithicSFXWithFade(string monolithicId)
    {
        if (monolithicReferences.ContainsKey(monolithicId))
        {
            string sourceID = monolithicReferences[monolithicId];

            if (references.ContainsKey(sourceID))
            {
                //first cached the source component
                var src = references[sourceID].GetComponent<CleanAudioSource>();
                src.StopAudioWithFade();
                
                // Deregisters immediately while the fade is still running, so the id is free again
                // and can no longer reach the fading source.
                src.CleanSFXManagerArrays?.Invoke(src.id, src.monolithicID);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Stop FX if it has the looping property as seen. 
    /// It will use the existing dictionary to find a match by ID. 
    /// </summary>
    /// <returns></returns>
    public bool StopMonolithicSFXIfLooping(string monolithicId)
    {
        if (monolithicReferences.ContainsKey(monolithicId))
        {
            string sourceID = monolithicReferences[monolithicId];

            if (references.ContainsKey(sourceID))
            {
                //first cached the source component
                var source =  references[sourceID].GetComponent<CleanAudioSource>();
                
                //check if the clip is set to loop
                if (source.currentSource.loop)
                {
                    //STOP AND REMOVE
                    source.Stop();
                    return true;
                }
            }
        }

        return false;
    }
    
    /// <summary>
    /// Stop FX if it is paused or marked to die. 
    /// It will use the existing dictionary to find a match by ID. 
    /// </summary>
    /// <returns></returns>
    public bool StopMonolithicSFXIfPausedOrMarked(string monolithicId)
    {
        if (monolithicReferences.ContainsKey(monolithicId))
        {
            string sourceID = monolithicReferences[monolithicId];

            if (references.ContainsKey(sourceID))
            {
                //first cached the source component
                var source =  references[sourceID].GetComponent<CleanAudioSource>();
                
                //check if the source is paused or marked
                if (source.isPaused || source.markedToDie)
                {
                    //STOP AND REMOVE
                    source.Stop();
                    source.isPaused = false;
                    // Flags the source for CleanAudioSource to dispose of; the dictionaries are
                    // not cleared here.
                    source.markedAndReadyToClean = true;
                    return true;
                }
            }
        }

        return false;
    }
    #endregion

    public void PlayDoorSFX(string doorID, GameObject obj, string sceneID)
    {

        // Door sounds get no cleanup coroutine, so their objects and reference entries are not
        // removed by this class.
        var src = CreateEmptyWithSource(obj.transform).audioSource;
        src.outputAudioMixerGroup = defaultSFXGroup;

        src.clip = data.GetDoorSFX(sceneID, doorID).clip;
        src.loop = false;

        if (src.clip != null)
        {
            src.Play();
        }
    }

    public void PlayCloseDoorSFX(string doorID, GameObject obj, string sceneID)
    {

        var src = CreateEmptyWithSource(obj.transform).audioSource;
        src.outputAudioMixerGroup = defaultSFXGroup;

        src.clip = data.GetDoorSFX(sceneID, doorID).closeClip;
        src.loop = false;

        if (src.clip != null)
        {
            src.Play();
        }
    }

    public void SetDefaultAudioSourceProperties(AudioSource source, SceneDataSO.SoundEffect sfx)
    {
        // These defaults are all overwritten by the sfx values below.
        source.spatialBlend = 1;
        source.minDistance = 1;
        source.maxDistance = 10;
        source.rolloffMode = AudioRolloffMode.Linear;
        source.spatialBlend = sfx.spatialBlend;
        source.minDistance = sfx.minDistance;
        source.maxDistance = sfx.maxDistance;
        source.spread = sfx.spread;
        source.rolloffMode = sfx.rolloffMode;
        if(sfx.mixerGroup == null)
            source.outputAudioMixerGroup = defaultSFXGroup;
        else
            source.outputAudioMixerGroup = sfx.mixerGroup;
    }


    /// <summary>
    /// Polls every 0.3 s. A source with no clip, or one that fails to play, ends on the first
    /// check.
    /// </summary>
    private IEnumerator CleanSource(AudioSource currentSource, Action OnAudioEndCallback = null)
    {
        while (true)
        {
            if (!currentSource.isPlaying)
            {
                try
                {
                    OnAudioEndCallback?.Invoke();

                }catch(Exception) { }

                Destroy(currentSource);
                break;
            }
            else
            {
                yield return new WaitForSeconds(0.3f);
            }
        }
    }

    private IEnumerator CleanPositionalSource(AudioSourceWithId currentSource)
    {
        while (true)
        {
            if (!currentSource.audioSource.isPlaying)
            {
                // The indexer throws if the id was already removed, for example after a stop that
                // deregistered it; the ContainsKey check comes only after it.
                Destroy(references[currentSource.id]);
                if (references.ContainsKey(currentSource.id))
                {
                    references.Remove(currentSource.id);
                }
                break;
            }
            else
            {
                yield return new WaitForSeconds(0.3f);
            }
        }
    }

    private IEnumerator CleanPositionalMonolithicSource(AudioSourceWithId currentSource, string monolithicId)
    {
        yield return null;
    }

    /// <summary>
    /// Method injected into the Audio owner so he can ask for the deregister properly
    /// </summary>
    /// <param name="id"></param>
    private void RemoveReference(string id, string monolithicID = null)
    {
        if (references.ContainsKey(id))
        {
            references.Remove(id);
        }
    }

    /// <summary>
    /// Method injected into the Audio owner so he can ask for the deregister properly
    /// </summary>
    /// <param name="id"></param>
    private void RemoveMonolithicReference(string id, string monolithicID)
    {
        if (references.ContainsKey(id))
        {
            references.Remove(id);
        }

        if (!string.IsNullOrEmpty(monolithicID) && monolithicReferences.ContainsKey(monolithicID))
        {
            monolithicReferences.Remove(monolithicID);
        }
    }
    
    public bool IsPlayingByID(string uid)
    {
        if (references.ContainsKey(uid) && references[uid].GetComponent<AudioSource>().isPlaying)
        {
            return true;
        }

        return false;
        
        
    }

    #region ObjPooling
    
    /// <summary>
    /// Generates a new GameObject with an AudioSource and a cleaning obj script
    /// to automatically delete the game object when the audio is done.
    /// This is NOT an object pool, should use a pooling logic
    /// </summary>
    /// <param name="trans">Reference Transform</param>
    /// <returns>Audio source with ID</returns>
    public AudioSourceWithId CreateEmptyWithSource(Transform trans, bool isMonolithic = false, string monolithicID = null)
    {
        // A fresh GUID keys references, so plain sounds never collide; monolithic ids are supplied
        // by callers instead.
        string id = Guid.NewGuid().ToString();

        var newObject = new GameObject();
        newObject.transform.position = trans.position;
        newObject.transform.rotation = trans.rotation;
        newObject.name = "SFX Instance:" + trans.name;
        var src = newObject.AddComponent<AudioSource>();
        var clnObj = newObject.AddComponent<CleanAudioSource>();
        clnObj.currentSource = src;
        clnObj.id = id;
        if (isMonolithic)
        {
            clnObj.CleanSFXManagerArrays = RemoveMonolithicReference;
            clnObj.monolithicID = monolithicID;
            // Add throws when monolithicID is already present. Callers check monolithicReferences
            // before this to avoid that.
            monolithicReferences.Add(monolithicID, id);
        }
        else
        {
            clnObj.CleanSFXManagerArrays = RemoveReference;
            clnObj.monolithicID = null;
        }


        references.Add(id, newObject);  

        // Outlives scene loads, so sounds not cleaned up persist across scenes.
        DontDestroyOnLoad(newObject);   
        return new AudioSourceWithId(id, src);
    }
    #endregion

    /// <summary>
    /// Stops every monolithic SFX that is looping, paused or marked to die
    /// </summary>
    public void KillAllSounds()
    {
        // The ids are copied first because the stop calls can remove entries from
        // monolithicReferences while looping over them.
        var listOfIDs = new List<string>();

        foreach (var kp in monolithicReferences)
        {
            listOfIDs.Add(kp.Key);
        }

        foreach (var id in listOfIDs)
        {
            StopMonolithicSFXIfLooping(id);
            StopMonolithicSFXIfPausedOrMarked(id);
        }
    }
    #endregion
}
