/*
 * Runs the menu shown after the player dies. Start stops any MusicLooper, wires the two buttons,
 * then sets up and loads user data. Only after the load does it open the loading curtain, show the
 * cursor, mark the exit button as selected and fetch the Rewired player. Update turns a non-mouse
 * Confirm press into a click on the button chosen by currentButton, then locks input. Both button
 * actions start the curtain and load a scene in its callback: either the last saved scene or the
 * main menu.
 */
using System.Collections.Generic;
using TS.Items;
using UnityEngine;
using Rewired;
using UnityEngine.SceneManagement;

public class DeadMenuManager : MonoBehaviour, IGameplaySceneManager
{
    /// <summary>
    /// Clicked through FakeOnClick when currentButton is 0.
    /// </summary>
    public ItemOptionMenuButtonBehaviour continuePlaying;

    /// <summary>
    /// Fake-selected after the load, and clicked for any currentButton other than 0.
    /// </summary>
    public ItemOptionMenuButtonBehaviour exitToMainMenu;

    public UserDataManager userDataManager;

    public SceneDataSO gameData;

    /// <summary>
    /// Null until the load callback in Start fetches it; Update keeps retrying while it is null.
    /// </summary>
    Player player;
    int playerId = 0;

    /// <summary>
    /// 0 means continue and any other value means exit. The default of 1 matches the exit button
    /// being fake-selected after the load.
    /// </summary>
    int currentButton = 1;
    /// <summary>
    /// Private and only ever set to true, so at most one Confirm is acted on while this menu is
    /// loaded.
    /// </summary>
    bool disableInputs;
    
    void Start()
    {
        MusicLooper musicLooper = FindObjectOfType<MusicLooper>();
        if (musicLooper != null)
        {
            musicLooper.FinishMusic();
        }
        
        // Both buttons get the same text key and an empty second argument; only the callbacks
        // differ.
        continuePlaying.SetButton("newgame", "", GoToLastScene);
        exitToMainMenu.SetButton("newgame", "", ExitToMainMenuGame);

        // The callbacks nest, so the curtain, cursor, selection and player are set only after both
        // setup and load have reported back.
        userDataManager.SetupManager(this, (x) =>
        {
            userDataManager.Load((y) =>
            {
                LoadingCurtainsManager.ContinueCurtain(() =>
                {
                    Cursor.visible = true;
                });

                exitToMainMenu.FakeSelected(true);

                player = ReInput.players.GetPlayer(playerId);
            });            
        }, false);
    }

    void Update()
    {
        if (disableInputs)
        {
            return;
        }
        
        if (player == null)
        {
            player = ReInput.players.GetPlayer(playerId);
            Debug.Log("Reinput not ready!!!!!!!!!!!!");
            return;
        }
        // A Confirm whose current input source is the mouse is ignored here.
        bool ConfirmButton = player.GetButtonDown("Confirm") && !player.IsCurrentInputSource("Confirm", ControllerType.Mouse);
        
        if (ConfirmButton)
        {
            // Example: after SetCurrentButton(0), a Confirm clicks continue; with 1, 2 or -1 it
            // clicks exit.
            if (currentButton == 0)
            {
                continuePlaying.FakeOnClick();
            
                disableInputs = true;
            }
            else
            {
                exitToMainMenu.FakeOnClick();
                
                disableInputs = true;
            }
        }
    }

    /// <summary>
    /// No range check is made; Update maps 0 to continue and every other value to exit.
    /// </summary>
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
	/// The action argument is not read, and the scene load waits for the curtain callback.
	/// </summary>
	public void GoToLastScene(string action)
    {        
        LoadingCurtainsManager.StartCurtain(OnCurtainReady_GoToLastScene);
    }

    private void OnCurtainReady_GoToLastScene()
    {
        // The last scene ID from user data is turned by gameData into the value passed to
        // SceneManager.LoadScene.
        string scene = gameData.GetSceneIndex(userDataManager.GetLastScene());

        Debug.Log(scene);

        SceneManager.LoadScene(scene);
    }

    public void ExitToMainMenuGame(string action)
    {
        LoadingCurtainsManager.StartCurtain(OnCurtainReady_GoToMainMenu);
    }

    private void OnCurtainReady_GoToMainMenu()
    {
        SceneManager.LoadScene(gameData.gameSettings.mainMenuSceneName);
    }

    public SceneDataSO GetSceneData()
    {
        return gameData;
    }
    
    public string GetCurrentBuildVersion()
    {
        return gameData.gameSettings.buildSettings.buildVersion;
    }

    /// <summary>
    /// A getter-only auto-property with no initializer, so it is always false.
    /// </summary>
    public bool UserInputsEnabled { get; }

    /// <summary>
    /// No save image is returned for any scene; callers get null.
    /// </summary>
    public Sprite GetSceneSaveImage(string valueLastScene)
    {
        return null;
    }

    public bool CanShowTestingFeatures()
    {
        return false;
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

    public List<CollectableSaveData> AddItemsToInventory(List<CollectableBase> itemsBaseToAdd)
    {
        throw new System.NotImplementedException();
    }

    public CollectableSaveData AddItemToInventory(CollectableBase itemBaseToAdd, CollectableSaveData itemSaveData = null)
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

    /// <summary>
    /// Hands out the same UserDataManager that Start set up and loaded.
    /// </summary>
    public UserDataManager GetUserDataManager()
    {
        return userDataManager;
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

    public void SetInputs(bool pkSetTo)
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// The settings, the main menu scene name and the build version all come from
    /// gameData.gameSettings.
    /// </summary>
    public GameSettingsSO GetGameSettings()
    {
        return gameData.gameSettings;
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
