/*
 * Runs the startup scene as a per-frame state machine that raises the loading curtain and loads
 * the GameDBScene additively. It fades a list of logos in and out while that load runs, and sets
 * up the user data and language managers once the database is ready. It preloads the next scene
 * with activation held back. Only when that load is nearly done and the last logo has been up for
 * two seconds does it close the curtain and let the scene activate. It registers itself as the
 * gameplay scene manager so other code can query its scene data during boot.
 */
using System.Collections;
using System.Collections.Generic;
using TS.Items;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LogosFade : MonoBehaviour, IGameplaySceneManager
{

	public List<GameObject> logos;
	public float fadeTime;
	public float activeTime;
	public string sceneName;
	public Image BGImage;
	public GameObject canvas;

	/// <summary>
	/// Set once the final logo's fade-in ends.
	/// </summary>
	private bool allLogosShown = false;

	public bool gameDBLoad;
	private bool m_activitySetOnLaunch;
	private SceneDataSO m_gameDataDB;
	public UserDataManager userDataManager;
	
	private float m_minTimeLastLogo;
	/// <summary>
	/// Zero means the last logo has not started yet; EnoughTimeShowingTransition treats it as not
	/// enough time.
	/// </summary>
	private float m_lastLogoLaunchedTime = 0f;


	string selectedSlot;

	public LoadingCurtainsManager curtain;
	public MultilanguageUIManager langManager;
	
	
	public enum States
	{
		WaitingIntSystem,
		OnSystemReady,
		WaitFirstFrames,
		LoadDBDataReady,
		LoadDBReady,
		WaitingMidLoads,
		TransitioningToNextScene,
		CheckingActivityCorrectitude,
		WaitingDataManagerReady,
		WaitingCurtains,
	}

	/// <summary>
	/// Advanced only in Update and in CheckAndLoadActivityScene; the order is OnSystemReady,
	/// WaitingCurtains, WaitFirstFrames, LoadDBReady, WaitingDataManagerReady, then WaitingMidLoads
	/// and TransitioningToNextScene.
	/// </summary>
	private States m_currLoadState;

	private int m_frameCount;
	private bool dataManagerReady;
	private bool curtainReady = false;
	
	private void Awake()
	{
		Application.targetFrameRate = 90;
	}
	void Start () 
    {
	    Debug.Log("------------------ Starting LogosFade");
	    // Registering here lets other components query this scene manager during boot.
	    SingletonGameplaySceneManager.Instance = this;
		Cursor.lockState = CursorLockMode.Confined;

		foreach (GameObject go in logos)
		{
			go.SetActive(false);
		}
		m_currLoadState = States.OnSystemReady;
	}

	private bool EnoughTimeShowingTransition()
	{
		bool result = false;
		// Measured in unscaled real time: if the last logo started at 10.0 s, this is false at
		// 11.5 s and true from 12.0 s.
		if (m_lastLogoLaunchedTime != 0f && Time.realtimeSinceStartup - m_lastLogoLaunchedTime >= 2f)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Set by LoadAsyncScene when its coroutine starts; WaitingMidLoads reads it every frame.
	/// </summary>
	private AsyncOperation nexSceneLoad;
	private bool loadingNextScene = false;

	public void Update()
	{
		switch (m_currLoadState)
		{
			case States.OnSystemReady:
				// Lets two frames pass, so the curtain starts on the third Update.
				if (m_frameCount < 2)
				{
					m_frameCount++;
					break;
				}
				//Activar el LoadingScreen
				LoadingCurtainsManager.ContinueCurtain(() =>
				{
					curtainReady = true;
				});
				m_currLoadState = States.WaitingCurtains;
				break;
			
			case States.WaitingCurtains:
				if(!curtainReady) break;
				
				//Lanzar carga de datos
				m_currLoadState = States.WaitFirstFrames;
				
				break;
			
			case States.WaitFirstFrames:
				// The DB load and the logo sequence run side by side; the state then waits on
				// gameDBLoad.
				StartLoadingDB();
				m_currLoadState = States.LoadDBReady;
				if (!m_activitySetOnLaunch)
				{
					StartTweeningLogos();
				}
				break;
			case States.LoadDBReady:
				if (gameDBLoad)
				{
					Debug.Log("LOAD DB READY!");
					if (!m_activitySetOnLaunch)
					{
						PreloadMenuScene();
					}
					// Only valid once the GameDBScene has finished loading, which is what
					// gameDBLoad signals.
					m_gameDataDB = GameDB.GetDB();
					// Language setup waits for this callback, since it needs the ready user data
					// manager.
					userDataManager.SetupManager(this,
						(x) =>
						{
							Debug.Log("Data manager ready");
							dataManagerReady = true;
							ManagerRefs managerRefs = new ManagerRefs();
							managerRefs.userDataManager = userDataManager;
							managerRefs.gameplaySceneManager = this;
							langManager.InitialSetup(managerRefs, (b) =>
							{
								langManager.SetAllTexts();
							});
						}
						, false);
					m_currLoadState = States.WaitingDataManagerReady;
				}
				break;
			
			case States.WaitingDataManagerReady:
				Debug.Log(States.WaitingDataManagerReady);
				if(!dataManagerReady)
					break;
				if (!m_activitySetOnLaunch)
				{
					m_currLoadState = States.WaitingMidLoads;
					break;
				}
				else
				{
					m_currLoadState = States.CheckingActivityCorrectitude;
					// The slot-load callback moves the state on to WaitingMidLoads through
					// CheckAndLoadActivityScene.
					LoadSelectedSaveSlot(true, CheckAndLoadActivityScene);
				}
				break;

			case States.WaitingMidLoads:
				// Unity halts an async load at 0.9 progress while activation is off, so 0.8999
				// means the scene is loaded but not yet shown.
				if (nexSceneLoad.progress >= 0.8999f && EnoughTimeShowingTransition())
				{
					Debug.Log("Ready Load next scene start transition");
					m_currLoadState = States.TransitioningToNextScene;
					var tmpImageWhiteScreen = logos[logos.Count - 1].GetComponent<Image>();
					LoadingCurtainsManager.StartCurtain(() =>
					{
						Debug.Log("Curtain ready, start next scene");
						// Activation is allowed only after the curtain finishes, so the new scene
						// appears behind a closed curtain.
						nexSceneLoad.allowSceneActivation = true;
					});
				}
				break;
			case States.WaitingIntSystem:
				break;
			case States.LoadDBDataReady:
				break;
			case States.TransitioningToNextScene:
				break;
		}
	}
	
	
	
	private void LoadSelectedSaveSlot(bool noError, System.Action<bool, GameplayData> checkAndLoadActivityScene)
	{
		if (noError)
		{
			// Loads the gameplay data, then the user data, and only then calls back with the load
			// result and the current save data.
			PersistentData.LoadGameplayData("",
				x =>
				{
					GameplayData gd = PersistentData.GetCurrentSaveSata();
					userDataManager.Load(z =>
					{
						checkAndLoadActivityScene(x, gd);
					});
				});
		}
		else
		{
			Debug.Log("--------");
			Debug.Log("Error loading selected slot");
			Debug.Log(noError);
			Debug.Log("--------");
			checkAndLoadActivityScene(false, null);
		}
		
	}
	
	/// <summary>
	/// Ignores both arguments; it always preloads the next scene and hands control to
	/// WaitingMidLoads.
	/// </summary>
	private void CheckAndLoadActivityScene(bool noError, GameplayData gameplayData)
	{
		PreloadMenuScene();
		m_currLoadState = States.WaitingMidLoads;
	}

	private void StartTweeningLogos()
	{
		// Waits one second before the first logo fades in.
		Wait(1f, () =>
        {
            TweenLogos(0f, 1f, fadeTime);
        });
	}

	/// <summary>
	/// Uses up the logos list from the front: each logo but the last fades in, stays activeTime,
	/// fades out and recurses. The last one only fades in and stays. The list must hold at least
	/// one logo.
	/// </summary>
	void TweenLogos(float startAlpha, float endAlpha, float time)
	{
		if (logos.Count == 1)
		{
			m_lastLogoLaunchedTime = Time.realtimeSinceStartup;//Store time when its fading last logo
			Image tmpImage = logos[0].GetComponent<Image>();
			Fade(tmpImage, startAlpha,endAlpha, time, () => 
			{
				allLogosShown = true;
			});
			return;
		}
		else
		{
			Image tmpImage = logos[0].GetComponent<Image>();
			// Removing the logo shrinks the list, so the last logo ends up alone and takes the
			// branch above.
			logos.RemoveAt(0);

			Fade(tmpImage, startAlpha, endAlpha, time, () =>
			{
				Wait(activeTime, () =>
				{
					Fade(tmpImage, endAlpha, startAlpha, time, () =>
					{
						TweenLogos(startAlpha, endAlpha, time);
					});
				});
			});
		}
	}

	void Fade(Image img, float startAlpha, float endAlpha, float time, System.Action OnComplete = null)
	{
		img.gameObject.SetActive(true);
		Color tmpC = img.color;
		// Alpha is forced to the start value first so the tween always runs from a known level.
		img.color = new Color(img.color.r, img.color.g, img.color.b, startAlpha);
		LeanTween.alpha(img.gameObject.GetComponent<RectTransform>(), endAlpha, time).setEase(LeanTweenType.easeInOutCubic).setOnComplete(OnComplete);
	}

	void Wait(float time, System.Action OnComplete = null)
	{
		// A 0-to-1 value tween with no update handler, used purely as a timer for the callback.
		LeanTween.value(gameObject, 0, 1, time).setOnComplete(OnComplete);
	}

	void PreloadMenuScene()
	{

		StartCoroutine(LoadAsyncScene(sceneName));
	}

	IEnumerator LoadAsyncScene(string SceneToGo)
	{
		Debug.Log("Start loading next scene");
		nexSceneLoad = SceneManager.LoadSceneAsync(SceneToGo);
		// Holding activation keeps the loaded scene hidden until WaitingMidLoads releases it.
		nexSceneLoad.allowSceneActivation = false;
		while (true)
		{
			if (nexSceneLoad.isDone)
			{
				break;
			}

			// Yields once per frame until the operation reports done, after activation is allowed.
			yield return null;
		}
	}
	
	void StartLoadingDB()
	{
		StartCoroutine(LoadDBScene());
	}

	IEnumerator LoadDBScene()
	{
		string SceneToGo = "GameDBScene";
		Debug.Log("Start loading");
		// Loaded additively, so the current boot scene stays while the database scene joins it.
		AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(SceneToGo, LoadSceneMode.Additive);
		while (true)
		{
			if (asyncLoad.isDone)
			{
				break;
			}

			yield return null;
		}
		Debug.Log("End Loading");
		gameDBLoad = true;
	}

  /// <summary>
  /// Returns null until the LoadDBReady step has fetched the database.
  /// </summary>
  public SceneDataSO GetSceneData()
  {
    return m_gameDataDB;
  }

  public string GetCurrentSceneID()
  {
    throw new System.NotImplementedException();
  }

  public string GetCurrentSceneNameForUsers()
  {
    throw new System.NotImplementedException();
  }

  public SceneDataSO.DoorConnector GetDoorConnectorCurrScene(string doorID)
  {
    throw new System.NotImplementedException();
  }
	
	public SceneDataSO.DoorConnector GetDoorConnector(string sceneID, string doorID)
	{
		throw new System.NotImplementedException();
	}

  public string GetSceneIndex(string sceneID)
  {
    throw new System.NotImplementedException();
  }

  public SceneEntrancePoints GetSceneEntrancePoints()
  {
    throw new System.NotImplementedException();
  }

  public CollectableBase GetItemBase(string itemId)
  {
    throw new System.NotImplementedException();
  }

  public GameObject GetWeapon(string weaponId)
  {
    throw new System.NotImplementedException();
  }

  public string GetWeaponAmmo(string weaponId)
  {
    throw new System.NotImplementedException();
  }

  public List<CollectableBase> GetFakeItems()
  {
    throw new System.NotImplementedException();
  }

  public SceneDataSO.SceneVideo[] GetSceneCutVideos(string SceneId)
  {
    throw new System.NotImplementedException();
  }

  public SceneDataSO.SceneVideo GetCutsceneVideoOnCurrScene(string videoID)
  {
    throw new System.NotImplementedException();
  }
	
	public SceneDataSO.CinematicGlobalnfo GetEntryCinematic(string sceneId)
	{
		throw new System.NotImplementedException();
	}

  public bool CanShowTestingFeatures()
  {
    throw new System.NotImplementedException();
  }

  public List<CollectableSaveData> AddItemsToInventory(List<CollectableBase> itemsBaseToAdd)
  {
    throw new System.NotImplementedException();
  }

  public CollectableSaveData AddItemToInventory(CollectableBase itemBaseToAdd,
    CollectableSaveData itemSaveData = null)
  {
    throw new System.NotImplementedException();
  }

  public void AddItemToInventory(string itemID, System.Action<bool, CollectableSaveData> callbackAction)
  {
    throw new System.NotImplementedException();
  }

  public bool RemoveItemFromInventory(string itemGUID, int ammount = 1, bool keepInWorld = false)
  {
    throw new System.NotImplementedException();
  }

  public List<SceneDataSO.BaseSceneCommentary> GetCommentary(string commentaryId)
  {
    throw new System.NotImplementedException();
  }
	
	public SceneDataSO.SceneCommentary GetSceneCommentary(string commentaryId, string sceneID)
	{
		throw new System.NotImplementedException();
	}

	public SceneDataSO.SceneCommentary GetGeneralCommentary(string commentaryId)
	{
		throw new System.NotImplementedException();
	}

	public bool CanTriggerActionableHintable()
  {
    throw new System.NotImplementedException();
  }

  public bool EquipWeapon(bool equip, CollectableSaveData weaponEquipped)
  {
    throw new System.NotImplementedException();
  }

  public bool UnEquipCurrentWeapon()
  {
    throw new System.NotImplementedException();
  }

  public MusicLooper GetMusicManager()
  {
    throw new System.NotImplementedException();
  }

  public GameplayCameraManager GetGameplayCameraManager()
  {
    throw new System.NotImplementedException();
  }

	public UserDataManager GetUserDataManager()
	{
		throw new System.NotImplementedException();
	}

  public bool CheckSceneOnBuild(string sceneToGo)
  {
    throw new System.NotImplementedException();
  }

  public void SoftSave()
  {
    throw new System.NotImplementedException();
  }

  public DoorData GetDoorData(SceneDataSO.DoorConnector doorConnector)
  {
    throw new System.NotImplementedException();
  }

  public TapeRecorder FindRecorderOnCurrScene()
  {
    throw new System.NotImplementedException();
  }

  public string GetCurrentBuildVersion()
  {
    throw new System.NotImplementedException();
  }

  public void SetInputs(bool pkSetTo)
  {
    throw new System.NotImplementedException();
  }

	public bool UserInputsEnabled { get; }
	
	/// <summary>
	/// Returns null when the database or its scene list is not loaded yet.
	/// </summary>
	public Sprite GetSceneSaveImage(string sceneID)
	{
		Sprite ret = null;
		if (m_gameDataDB != null && m_gameDataDB.gameScenes != null)
		{
			ret = m_gameDataDB.gameScenes.GetSceneSaveImage(sceneID);
		}
		return ret;
	}

  public GameSettingsSO GetGameSettings()
  {
    throw new System.NotImplementedException();
  }

  public void Testing_AddFakeItems()
  {
    throw new System.NotImplementedException();
  }

  public void Testing_ToggleDebugPanel()
  {
    throw new System.NotImplementedException();
  }

  public void Testing_ToggleKonamiCode(bool b)
  {
    throw new System.NotImplementedException();
  }

  public void ResetManager(System.Action<bool> action = null)
  {
    throw new System.NotImplementedException();
  }
	
}
