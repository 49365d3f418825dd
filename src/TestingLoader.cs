/*
 * Plays a random music clip loaded through Addressables, then loads another scene after a delay.
 * On the first Update it starts the async load and records a ClipHandler in a static list. Once
 * the load finishes, the previously playing handler's source object is destroyed and marked for
 * deletion, and the new source is kept across scene loads and played. After waitTime seconds,
 * sceneName is loaded. A later instance's Start releases the marked handles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.SceneManagement;


public class TestingLoader : MonoBehaviour
{
    public SceneMusicSO sceneMusic;
    private bool m_sceneLoaded;
    public AudioSource clipSource;
    private bool loadingAudio;
    private AsyncOperationHandle<AudioClip> handle;
    /// <summary>
    /// Static, so it survives scene loads and lets the next instance find and stop the clip that is
    /// still playing.
    /// </summary>
    static ClipHandler currClipHandler;
    // Start is called before the first frame update
    void Start()
    {
        List<int> indexToRemove = new List<int>();
        for (int i = 0; i < handleList.Count; i++)
        {
            ClipHandler currentHandler = handleList[i];
            Debug.Log("testing remove");
            if (currentHandler.markToDelete)
            {
                Debug.Log(currentHandler.handle.DebugName + "Released");
                Addressables.ResourceManager.Release(currentHandler.handle);
                currentHandler.handle = new AsyncOperationHandle();
                currentHandler.source = null;
                indexToRemove.Add(i);
            }
        }
        // Removing higher indices first keeps the rest valid: with marks at 0 and 2, removing 0
        // first would shift 2 to 1.
        indexToRemove.Reverse();
        foreach (var num in indexToRemove)
        {
            handleList.RemoveAt(num);
        }
    }

    private float waitTime = 2f;
    /// <summary>
    /// Static, so handlers marked during one scene are still here for the next instance's Start to
    /// release.
    /// </summary>
    private static List<ClipHandler> handleList = new List<ClipHandler> { };
    public string sceneName;
    private bool audioLoadedOk;
    private bool sceneLaunched;

    public string GetAudioName()
    {
        
        // The integer Range excludes its upper bound, giving 0 to Count-1; an empty list yields 0
        // and the indexing below throws.
        int rng = UnityEngine.Random.Range(0, sceneMusic.musicList.Count);
 
        return sceneMusic.musicList[rng].normalclip.adressableClipName;
    }
    private float timer;
    private ClipHandler handleDef;
    void Update()
    {
        // Set on the first frame, so this branch starts exactly one load per instance.
        if (!m_sceneLoaded)
        {
            AsyncOperationHandle<AudioClip> newHandle = Addressables.LoadAssetAsync<AudioClip>(GetAudioName());
            handle = newHandle;
            handleDef = new ClipHandler();
            handleDef.handle = newHandle;
            handleDef.source = clipSource;
            handleList.Add(handleDef);
            m_sceneLoaded = true;
            loadingAudio = true;   
        }
        else if (loadingAudio)
        {
            if (handle.IsValid() && handle.IsDone)
            {
                // Null only before any clip has played in this session.
                if (currClipHandler != null)
                {
                    currClipHandler.source.Stop();
                    currClipHandler.markToDelete = true;
                    currClipHandler.source.clip = null;
                    DestroyImmediate(currClipHandler.source.gameObject);
                    currClipHandler.source = null;
                }
                currClipHandler = handleDef;
                // Keeps the source alive through the LoadScene call below, so the music continues
                // into the next scene.
                DontDestroyOnLoad(clipSource.gameObject);
                clipSource.clip = handle.Result;
                clipSource.Play();
                loadingAudio = false;
                audioLoadedOk = true;
            }
        }
        else if (audioLoadedOk && !sceneLaunched)
        {
            timer += Time.deltaTime;
            // With waitTime at 2, the scene loads on the first frame after two seconds of
            // playback.
            if(timer > waitTime)
            {
                sceneLaunched = true;
                SceneManager.LoadScene(sceneName);

            }
        }
    }

    private void OnDestroy()
    {
        clipSource = null;
        handle = new AsyncOperationHandle<AudioClip>();
        handleDef = null;
    }


}
