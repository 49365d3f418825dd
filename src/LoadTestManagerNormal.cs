/*
 * Cycles through a fixed list of three scene keys on a timer, teleporting to each in turn and
 * showing load times on screen. While no load is marked in progress, Update adds frame time to a
 * countdown. After four seconds it moves to the next key, wrapping to the first, resolves the key
 * to a scene name through GameplaySceneManager's scene data, and asks the entrance manager to
 * teleport. The static OnSceneReadyLoaded forwards to the live instance. That instance writes
 * elapsed seconds into the text fields and clears m_isLoadingScenes so the countdown resumes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadTestManagerNormal : MonoBehaviour
{
    public TextMeshProUGUI loadSceneName;

    public TextMeshProUGUI unloadSceneTime;

    public TextMeshProUGUI loadSceneTime;

    public TextMeshProUGUI totalSceneTime;

    public TextMeshProUGUI loadSceneTimerText;

    public TextMeshProUGUI stopLoadingButtonText;

    public bool m_isLoadingScenes;

    /// <summary>
    /// Seconds the countdown must reach before the next teleport starts.
    /// </summary>
    private float m_timeToStartLoadingScene = 4f;

    private float m_timeToStartLoading;

    private DateTime m_timeOnStartUnLoad;

    private DateTime m_timeOnStartLoad;

    private static LoadTestManagerNormal m_instance;

    private List<string> Scenes = new List<string>
    {
        "Bathroom_A",
        "Corridor_1C",
        "WaitingRoom"
    };

    /// <summary>
    /// Starts at -1 so the first increment selects index 0; after index 2 it wraps back to 0.
    /// </summary>
    private int m_sceneLoadIndex = -1;

    private string sceneToLoad;

    private static string emptyLoadScene = "LoadTest_MidScene";


    private static string unloadingScene;

    private static string sceneToLoadOnReady;

    private static AsyncOperation loadOperation = null;

    /// <summary>
    /// Public static stage value; Update moves it from 1 to 2 once the held async load is allowed
    /// to activate.
    /// </summary>
    public static int loadStatus = 0;

    public void DestroyObject()
    {
        // Destroys only this component, not the game object it sits on.
        UnityEngine.Object.Destroy(this);
    }

    private void Awake()
    {
        Debug.Log("a");
        SceneRequiredComponents.DontTryToLoadGameManagers = false;
        // The most recent Awake wins, and OnSceneReadyLoaded reports to that instance.
        m_instance = this;
        // Keeps this manager alive across teleports so the countdown, index and instance reference
        // persist between scenes.
        UnityEngine.Object.DontDestroyOnLoad(this);
    }

    public static void OnSceneReadyLoaded()
    {
        if (m_instance != null)
        {
            m_instance.OnSceneReady();
        }
    }

    private void OnSceneReady()
    {
        // Both durations are UTC wall-clock differences in milliseconds, divided by 1000 and
        // printed with the invariant culture; 2350 ms shows as 2.35.
        double totalMilliseconds = (DateTime.UtcNow - m_timeOnStartLoad).TotalMilliseconds;
        loadSceneTime.text = (totalMilliseconds / 1000.0).ToString(CultureInfo.InvariantCulture);
        totalMilliseconds = (DateTime.UtcNow - m_timeOnStartUnLoad).TotalMilliseconds;
        totalSceneTime.text = (totalMilliseconds / 1000.0).ToString(CultureInfo.InvariantCulture);
        // Rebuilds the text meshes right away so the new times are visible in this frame.
        loadSceneTime.ForceMeshUpdate();
        totalSceneTime.ForceMeshUpdate();
        m_isLoadingScenes = false;
        // Sets the mipmap streaming budget to 1024 MB once each scene is ready.
        QualitySettings.streamingMipmapsMemoryBudget = 1024f;
    }

    private void Start()
    {
        // Raising the cancel flag here stops Update from treating the first frames as a load in
        // progress.
        LoadCancelManager.isCancelLoadingScenes = true;
    }

    private void Update()
    {
        // Whenever the cancel flag is false, a load counts as in progress and the countdown below
        // pauses until OnSceneReady clears m_isLoadingScenes.
        if (!LoadCancelManager.isCancelLoadingScenes)
        {
            Debug.Log("isCancelLoadingScenes == false");
            m_isLoadingScenes = true;
        }
        if (!m_isLoadingScenes)
        {
            m_timeToStartLoading += Time.deltaTime;
            loadSceneTimerText.text = m_timeToStartLoading.ToString(CultureInfo.InvariantCulture);
            if (m_timeToStartLoading >= m_timeToStartLoadingScene)
            {
                // Reset before teleporting so the next cycle counts again from zero.
                m_timeToStartLoading = 0f;
                m_sceneLoadIndex++;
                if (m_sceneLoadIndex >= Scenes.Count)
                {
                    m_sceneLoadIndex = 0;
                }
                // Resolves a key such as "Bathroom_A" to the scene name used for teleporting.
                string currScene = GameplaySceneManager.Instance().GetSceneData().GetSceneName(Scenes[m_sceneLoadIndex]);
                LoadCancelManager.isCancelLoadingScenes = true;
                ((GameplaySceneManager)GameplaySceneManager.Instance()).managerRefs.entranceManager.TeleportToScene(currScene);
            }
        }
        // An async load held with activation disabled stops at 0.9 progress; setting
        // allowSceneActivation lets it finish, and clearing the reference makes this run once per
        // load.
        if (loadStatus == 1 && loadOperation != null && loadOperation.progress >= 0.9f)
        {
            loadStatus = 2;
            loadOperation.allowSceneActivation = true;
            loadOperation = null;
        }
    }
}
