/*
 * Runs a repeating scene-load benchmark. When an idle timer reaches four seconds, it picks the
 * next scene in a rotating list and loads an intermediate scene additively. Then, on
 * OnMidSceneLoaded, it hides the active scene and loads the target, timing each phase into
 * on-screen text. LoadIntermediateScene starts a cycle, MidLoadSceneReady starts the real load
 * with activation held back, Update releases activation at 0.9 progress, and OnSceneReadyLoaded
 * ends the cycle and restarts the idle timer. The static methods act on the single instance stored
 * in Awake.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;


public class LoadTestManager : MonoBehaviour
{
	public TextMeshProUGUI loadSceneName;
	public TextMeshProUGUI unloadSceneTime;
	public TextMeshProUGUI loadSceneTime;
	public TextMeshProUGUI totalSceneTime;
	public TextMeshProUGUI loadSceneTimerText;
	public TMPro.TextMeshProUGUI stopLoadingButtonText;

	/// <summary>
	/// Seconds the idle timer must reach before the next load starts. It is compared with
	/// m_timeToStartLoading, which Update advances by Time.deltaTime.
	/// </summary>
	float m_timeToStartLoadingScene = 4;

	/// <summary>
	/// While true, the idle timer is frozen. LoadIntermediateScene sets it and OnSceneReady clears
	/// it, so a new cycle starts only after the previous one has reported ready.
	/// </summary>
	public bool m_isLoadingScenes = false;

	public void DestroyObject() {Destroy(this);}

	float m_timeToStartLoading = 0;
	DateTime m_timeOnStartUnLoad;
	DateTime m_timeOnStartLoad;

	private static LoadTestManager m_instance;

	/// <summary>
	/// Scene loaded additively between the old and new scene; its arrival is expected to trigger
	/// OnMidSceneLoaded, and it is unloaded in the completion callback.
	/// </summary>
	static string emptyLoadScene = "LoadTest_MidScene";
	static AsyncOperation loadOperation = null;
	/// <summary>
	/// Handshake with Update: 1 once the target load starts with activation held, 2 once Update has
	/// released activation.
	/// </summary>
	public static int loadStatus = 0;

    private bool isVoid;
	
	private bool isNormal;

	/// <summary>
	/// Copies the DebugMenu flags; isNormal decides whether scenes try to load game managers.
	/// DontDestroyOnLoad keeps this component, its timers and its UI references alive while scenes
	/// are unloaded around it.
	/// </summary>
	void Awake()
	{
        Debug.Log("a");
		isVoid = DebugMenu.isVoid;
		isNormal = DebugMenu.isNormal;
		Debug.Log("isNormal es "+isNormal);
		
		if(isNormal == true)
		{
			SceneRequiredComponents.DontTryToLoadGameManagers = false;
		}
		else
        {
            SceneRequiredComponents.DontTryToLoadGameManagers = true;
        }

		// The static methods dereference m_instance directly (only OnSceneReadyLoaded checks it),
		// so this must run before a cycle starts.
		m_instance = this;
		DontDestroyOnLoad(this);
	}

	List<string> Scenes = new List<string>() {
		"LoadTest_Bathroom_A",
		"LoadTest_Corridor_1C",
		"LoadTest_WaitingRoom"
	};

	List<string> Scenes2 = new List<string>() {
		"LoadTest_Bathroom_A_vacia",
		"LoadTest_Corridor_1C_vacia",
		"LoadTest_WaitingRoom_vacia"
	};



	/// <summary>
	/// Starts at -1 so the first increment in Update selects index 0.
	/// </summary>
	int m_sceneLoadIndex = -1;
	string sceneToLoad;


	private static string unloadingScene;
	private static string sceneToLoadOnReady;

	public static void OnSceneReadyLoaded()
	{
		if (m_instance)
			m_instance.OnSceneReady();
	}

	public static void OnMidSceneLoaded()
	{
		MidLoadSceneReady();
	}

	/// <summary>
	/// Load time counts from MidLoadSceneReady and total time from LoadIntermediateScene.
	/// Milliseconds are divided by 1000, so 2500 ms shows as 2.5.
	/// </summary>
	private void OnSceneReady()
	{
		loadSceneTime.text = ((DateTime.UtcNow - m_timeOnStartLoad).TotalMilliseconds / 1000).ToString(CultureInfo.InvariantCulture);
		totalSceneTime.text = ((DateTime.UtcNow - m_timeOnStartUnLoad).TotalMilliseconds / 1000).ToString(CultureInfo.InvariantCulture);

		loadSceneTime.ForceMeshUpdate();
		totalSceneTime.ForceMeshUpdate();

		m_isLoadingScenes = false;

		// Raises the streaming mipmap budget back to 1024 after MidLoadSceneReady lowered it to
		// 256 for the load.
		QualitySettings.streamingMipmapsMemoryBudget = 1024;
	}

	void Start()
	{
		// Starting with the cancel flag set keeps Update's first check from forcing the loading
		// state.
		LoadCancelManager.isCancelLoadingScenes = true;
	}

    void Update()
    {
        // When anything clears the cancel flag, the idle timer freezes. The flag is set back to
        // true just before each load begins.
        if (LoadCancelManager.isCancelLoadingScenes == false)
        {
			Debug.Log("isCancelLoadingScenes == false");
            m_isLoadingScenes = true;
        }

        if (m_isLoadingScenes == false)
        {
            m_timeToStartLoading += Time.deltaTime;
            loadSceneTimerText.text = m_timeToStartLoading.ToString(CultureInfo.InvariantCulture);

            if (m_timeToStartLoading >= m_timeToStartLoadingScene)
            {
                m_timeToStartLoading = 0;
                m_sceneLoadIndex++;
				

				// With isVoid set, the rotation uses the second list. The index keeps its value,
				// so the position in the rotation carries over.
				if(isVoid == true)
				{
					Scenes = Scenes2;
				}

                // Wraps after the last entry, so with three scenes the index runs 0, 1, 2, 0.
                if (m_sceneLoadIndex >= Scenes.Count)
                    m_sceneLoadIndex = 0;

                string sceneToGo = Scenes[m_sceneLoadIndex];

                LoadCancelManager.isCancelLoadingScenes = true;
                LoadIntermediateScene(sceneToGo);
            }

        }


		// Unity's async load stops at progress 0.9 while allowSceneActivation is false. Once it
		// gets there, activation is released so the load can complete and fire the callback set in
		// MidLoadSceneReady.
		if(loadStatus == 1 && loadOperation != null && loadOperation.progress >= 0.9f)
		{
			loadStatus = 2;
			loadOperation.allowSceneActivation = true;
			loadOperation = null;
		}
	}

	/// <summary>
	/// Records the unload start time, resets the three timing texts and remembers the target for
	/// MidLoadSceneReady. It then loads the intermediate scene with high background priority.
	/// </summary>
	public static void LoadIntermediateScene(string sceneToGo)
    {
        m_instance.m_timeOnStartUnLoad = DateTime.UtcNow;

        m_instance.sceneToLoad = sceneToGo;

        m_instance.loadSceneName.text = sceneToGo;
        m_instance.m_isLoadingScenes = true;

        // ForceMeshUpdate rebuilds the text mesh immediately, so the zeros show before the load
        // begins.
        m_instance.unloadSceneTime.text = "0";
        m_instance.unloadSceneTime.ForceMeshUpdate();

        m_instance.loadSceneTime.text = "0";
        m_instance.loadSceneTime.ForceMeshUpdate();

        m_instance.totalSceneTime.text = "0";
        m_instance.totalSceneTime.ForceMeshUpdate();
        
        sceneToLoadOnReady = sceneToGo;
        Application.backgroundLoadingPriority = ThreadPriority.High;

		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(emptyLoadScene, UnityEngine.SceneManagement.LoadSceneMode.Additive);
    }

    /// <summary>
    /// The unload time shown is the span since LoadIntermediateScene. The active scene is still the
    /// previous one, so its root objects are deactivated and its name is kept for unloading after
    /// the new scene loads.
    /// </summary>
    public static void MidLoadSceneReady()
    {
		QualitySettings.streamingMipmapsMemoryBudget = 256;
        m_instance.m_timeOnStartLoad = DateTime.UtcNow;

        var sunloadTime = ((DateTime.UtcNow - m_instance.m_timeOnStartUnLoad).TotalMilliseconds / 1000).ToString(CultureInfo.InvariantCulture);
        
        m_instance.unloadSceneTime.SetAllDirty();
        m_instance.unloadSceneTime.SetText(sunloadTime);
        m_instance.unloadSceneTime.ForceMeshUpdate();

        UnityEngine.SceneManagement.Scene scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
		unloadingScene = scene.name;
		Debug.Log("unloadingScene es "+unloadingScene);

		var rootObjects = scene.GetRootGameObjects();
		for (int i = 0; i < rootObjects.Length; i++)
			rootObjects[i].SetActive(false);

		loadOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneToLoadOnReady, UnityEngine.SceneManagement.LoadSceneMode.Additive);
		
		// Held back until Update sees progress reach 0.9.
		loadOperation.allowSceneActivation = false;
		loadStatus = 1;

		// On completion, frees unused assets, restores normal loading priority, makes the new
		// scene active, and unloads both the old scene and the intermediate one.
		loadOperation.completed += (operation) =>
		{
			Resources.UnloadUnusedAssets();

			Application.backgroundLoadingPriority = ThreadPriority.Normal;
			UnityEngine.SceneManagement.SceneManager.SetActiveScene(UnityEngine.SceneManagement.SceneManager.GetSceneByName(sceneToLoadOnReady));
			UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(unloadingScene);
			UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(emptyLoadScene);
		};

    }
}
