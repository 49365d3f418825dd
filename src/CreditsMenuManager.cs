/*
 * Runs the credits scene. Start calls FinishMusic on any MusicLooper and sets up the user data,
 * then loads it. Once the load is done, it plays the ending track, opens the loading curtain,
 * highlights the exit button and fetches the Rewired player. Update polls that player each frame:
 * the first Confirm shows a hidden exit button for a few seconds, and a later Confirm clicks the
 * chosen button and locks out further input. Both button callbacks close the curtain first and
 * load the next scene from its completion callback. Most IGameplaySceneManager members throw
 * NotSupportedException; only a few return values.
 */
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Credits menu behaviour, at this moment we handle all the inputs and menu navigation here.
/// </summary>
public class CreditsMenuManager : MonoBehaviour, IGameplaySceneManager
{
    
    /// <summary>
    /// Confirm clicks this button only when SetCurrentButton has set index 0.
    /// </summary>
    public ItemOptionMenuButtonBehaviour continuePlaying;
    public ItemOptionMenuButtonBehaviour exitToMainMenu;

    public UserDataManager userDataManager;
    public SceneDataSO gameData;
    /// <summary>
    /// Stays null until the load callback or Update's retry fetches it, and Update reads no input
    /// while it is null.
    /// </summary>
    private Player player;
    private int playerId = 0; // The Rewired player id of this character  
    //Credits
    public CreditsScroller creditsScroller;

    public AudioSource badEndingMusic;
    public AudioSource goodEndingMusic;

    /// <summary>
    /// 0 selects continuePlaying and any other value selects exitToMainMenu, so starting at 1 means
    /// Confirm exits unless SetCurrentButton changes it.
    /// </summary>
    private int currentButton = 1;


    public void Start()
    {
        MusicLooper reference = FindObjectOfType<MusicLooper>();
        // The null-conditional call leaves a scene without a MusicLooper untouched.
        reference?.FinishMusic();
        
        continuePlaying.SetButton("newgame", "", GoToLastScene);
        exitToMainMenu.SetButton("newgame", "", ExitToMainMenuGame);

        // The load starts only from the setup callback. The music, curtain and player lookup run
        // inside the load callback whatever the success flags hold.
        userDataManager.SetupManager(this, (success) =>
        {
            userDataManager.Load((successLoad) =>
            {
                // An ending value of 0 selects the bad-ending track; any other value plays the
                // good-ending track. The ending is read only once the data has loaded.
                if (userDataManager.GetEnding() == 0)
                    badEndingMusic.Play();
                else
                    goodEndingMusic.Play();
                LoadingCurtainsManager.ContinueCurtain(() => { });
                exitToMainMenu.FakeSelected(true);
                // Update also fetches the player while it is null, so whichever runs first
                // supplies it.
                player = ReInput.players.GetPlayer(playerId);
            });
        }, false);

        Cursor.visible = false;
    }

    /// <summary>
    /// Only the Confirm branch that clicks a button sets this, and nothing clears it, so Update
    /// returns at once for the rest of the scene and cannot start a second scene change.
    /// </summary>
    private bool disableInputs;

    /// <summary>
    /// Seconds the revealed exit button stays visible; m_timer counts toward it only while
    /// m_runTimer is set.
    /// </summary>
    private float m_timeToTurnButtonOff = 3f;
    private float m_timer;
    private bool m_runTimer;

    void Update() 
    {
        if (disableInputs)
            return;
        
        // The Rewired player may not exist yet, so this retries every frame and skips all input
        // until it does.
        if (player == null)
        {
            player = ReInput.players.GetPlayer(playerId);
            Debug.Log("Reinput not ready!!!!!!!!!!!!");
            return;
        }

        Vector2 stickDir = new Vector2(player.GetAxis("Horizontal DPAD"), player.GetAxis("Vertical DPAD"));
        bool confirm = player.GetButtonDown("Confirm");
        bool cancel = player.GetButtonDown("Cancel");
        bool aimingButtonHold = player.GetButton("Aim");
        bool finishAiming = player.GetButtonUp("Aim");
        bool isFastTurning = player.GetButton("Fast Turn");
        bool isWalking = player.GetButton("Run"); // Button is Run but by default is not pressed
        bool openPauseMenu = player.GetButton("Menu");
        bool reloadWeaponPressed = player.GetButtonDown("Reload");
        bool escapeKey = Input.GetKeyDown(KeyCode.Escape);

        // Button Actions

        if (m_runTimer && !creditsScroller.scrollCompleted)
        {
            // The countdown advances only while the credits are still scrolling. At 60 frames per
            // second the button hides after about 180 frames (3 seconds). Once CreditsScroller
            // reports completion, the countdown stops and the button keeps its current state.
            m_timer += Time.deltaTime;
            if (m_timer >= m_timeToTurnButtonOff)
            {
                m_runTimer = false;
                m_timer = 0f;
                exitToMainMenu.gameObject.SetActive(false);
            }
        }

        if (confirm)
        {
            // While the exit button is hidden, Confirm only shows it and restarts the countdown.
            // The return keeps that same press from also clicking it.
            if (!exitToMainMenu.gameObject.activeSelf)
            {
                Debug.Log("turn on button!!!");
                m_timer = 0f;
                m_runTimer = true;
                exitToMainMenu.gameObject.SetActive(true);
                return;
            }

            if (currentButton == 0)
                continuePlaying.FakeOnClick();
            else
            {
                // Both tracks stop before leaving for the main menu; the null-conditional skips a
                // track that is not assigned.
                badEndingMusic?.Stop();
                goodEndingMusic?.Stop();
                exitToMainMenu.FakeOnClick();
            }
            
            disableInputs = true;
        }
    }

    public void SetCurrentButton(int value)
    {
        currentButton = value;
    }

    public void DisableButtons()
    {
        continuePlaying.DisableButton();
        exitToMainMenu.DisableButton();
    }
    
    /// <summary>
    /// The scene change waits for OnCurtainReady_GoToLastScene, which StartCurtain receives as its
    /// completion callback.
    /// </summary>
    public void GoToLastScene(string action)
    {
        LoadingCurtainsManager.StartCurtain(OnCurtainReady_GoToLastScene);
    }

    private void OnCurtainReady_GoToLastScene()
    {
        // gameData.GetSceneIndex turns the saved last-scene id into the value passed to LoadScene.
        string lastSceneId = userDataManager.GetLastScene();
        Debug.Log(lastSceneId);
        SceneManager.LoadScene(gameData.GetSceneIndex(lastSceneId));
    }

    public void ExitToMainMenuGame(string action)
    {
        LoadingCurtainsManager.StartCurtain(OnCurtainReady_GoToMainMenu);
    }

    private void OnCurtainReady_GoToMainMenu()
    {
        // The active setting's showScoreScreen flag sends the exit to the result scene instead of
        // the main menu.
        if (gameData.gameSettings.GetCorrectSetting().showScoreScreen)
            SceneManager.LoadScene(gameData.gameSettings.gameResultScene);
        else
            SceneManager.LoadScene(gameData.gameSettings.mainMenuSceneName);
    }

    #region Interface Methods

    /// <summary>
    /// Apart from this, only GetCurrentBuildVersion, GetSceneSaveImage (null),
    /// CanShowTestingFeatures (false) and UserInputsEnabled return values; the other interface
    /// members throw NotSupportedException.
    /// </summary>
    public SceneDataSO GetSceneData()
    {
        return gameData;
    }

    public string GetCurrentSceneID()
    {
        throw new NotSupportedException();
    }

    public string GetCurrentSceneNameForUsers()
    {
        throw new NotSupportedException();
    }

    public SceneDataSO.DoorConnector GetDoorConnectorCurrScene(string doorID)
    {
        throw new NotSupportedException();
    }

    public SceneDataSO.DoorConnector GetDoorConnector(string sceneID, string doorID)
    {
        throw new NotSupportedException();
    }

    public string GetSceneIndex(string sceneID)
    {
        throw new NotSupportedException();
    }

    public SceneEntrancePoints GetSceneEntrancePoints()
    {
        throw new NotSupportedException();
    }

    public TS.Items.CollectableBase GetItemBase(string itemId)
    {
        throw new NotSupportedException();
    }

    public GameObject GetWeapon(string weaponId)
    {
        throw new NotSupportedException();
    }

    public string GetWeaponAmmo(string weaponId)
    {
        throw new NotSupportedException();
    }

    public List<TS.Items.CollectableBase> GetFakeItems()
    {
        throw new NotSupportedException();
    }

    public SceneDataSO.SceneVideo[] GetSceneCutVideos(string SceneId)
    {
        throw new NotSupportedException();
    }

    public SceneDataSO.SceneVideo GetCutsceneVideoOnCurrScene(string videoID)
    {
        throw new NotSupportedException();
    }

    public SceneDataSO.CinematicGlobalnfo GetEntryCinematic(string sceneId)
    {
        throw new NotSupportedException();
    }

    public List<TS.Items.CollectableSaveData> AddItemsToInventory(List<TS.Items.CollectableBase> itemsBaseToAdd)
    {
        throw new NotSupportedException();
    }

    public TS.Items.CollectableSaveData AddItemToInventory(TS.Items.CollectableBase itemBaseToAdd, TS.Items.CollectableSaveData itemSaveData = null)
    {
        throw new NotSupportedException();
    }

    public void AddItemToInventory(string itemID, Action<bool, TS.Items.CollectableSaveData> callbackAction)
    {
        throw new NotSupportedException();
    }

    public bool RemoveItemFromInventory(string itemGUID, int ammount = 1, bool keepInWorld = false)
    {
        throw new NotSupportedException();
    }

    public List<SceneDataSO.BaseSceneCommentary> GetCommentary(string commentaryId)
    {
        throw new NotSupportedException();
    }

    public SceneDataSO.SceneCommentary GetSceneCommentary(string commentaryId, string sceneID)
    {
        throw new NotSupportedException();
    }

    public SceneDataSO.SceneCommentary GetGeneralCommentary(string commentaryId)
    {
        throw new NotSupportedException();
    }

    public bool CanTriggerActionableHintable()
    {
        throw new NotSupportedException();
    }

    public bool EquipWeapon(bool equip, TS.Items.CollectableSaveData weaponEquipped)
    {
        throw new NotSupportedException();
    }

    public bool UnEquipCurrentWeapon()
    {
        throw new NotSupportedException();
    }

    public MusicLooper GetMusicManager()
    {
        throw new NotSupportedException();
    }

    public UserDataManager GetUserDataManager()
    {
        throw new NotSupportedException();
    }

    public bool CheckSceneOnBuild(string sceneToGo)
    {
        throw new NotSupportedException();
    }

    public void SoftSave()
    {
        throw new NotSupportedException();
    }

    public DoorData GetDoorData(SceneDataSO.DoorConnector doorConnector)
    {
        throw new NotSupportedException();
    }

    public TapeRecorder FindRecorderOnCurrScene()
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Reads the version string straight from the build settings in gameData.gameSettings.
    /// </summary>
    public string GetCurrentBuildVersion()
    {
        return gameData.gameSettings.buildSettings.buildVersion;
    }

    public void SetInputs(bool pkSetTo)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// It has no setter and nothing in this class assigns it, so it always reads false.
    /// </summary>
    public bool UserInputsEnabled { get; }

    public Sprite GetSceneSaveImage(string valueLastScene)
    {
        return null;
    }

    public GameSettingsSO GetGameSettings()
    {
        throw new NotSupportedException();
    }

    public void Testing_AddFakeItems()
    {
        throw new NotSupportedException();
    }

    public void Testing_ToggleDebugPanel()
    {
        throw new NotSupportedException();
    }

    public void Testing_ToggleKonamiCode(bool b)
    {
        throw new NotSupportedException();
    }

    public void ResetManager(Action<bool> action = null)
    {
        throw new NotSupportedException();
    }

    public GameplayCameraManager GetGameplayCameraManager()
    {
        throw new NotSupportedException();
    }

    public bool CanShowTestingFeatures()
    {
        return false;
    }
    #endregion
}
