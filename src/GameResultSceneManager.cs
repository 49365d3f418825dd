/*
 * Drives the end-of-game results screen. On start it stops any playing MusicLooper and wires the
 * two buttons. Once the user data manager is set up and its data loaded, it fills in the results,
 * opens the loading curtain and selects the exit button. Update then waits for a Rewired player
 * and turns the first keyboard or controller Confirm press into a click on the current button,
 * after which input stays off. Both buttons close the curtain and then load a scene: the saved
 * last scene or the main menu.
 */
using System;
using System.Collections.Generic;
using Rewired;
using TS.Items;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameResultSceneManager : MonoBehaviour, IGameplaySceneManager
{
    public ItemOptionMenuButtonBehaviour continuePlaying;
    public ItemOptionMenuButtonBehaviour exitToMainMenu;

    public UserDataManager userDataManager;
    public SceneDataSO gameData;

    private Player player;
    /// <summary>
    /// Rewired player index; only this player's Confirm presses are handled.
    /// </summary>
    private int playerId = 0;

    public GameResultsController resultsController;
    private int currentButton = 1; // 0 is play again, 1 is exit
    /// <summary>
    /// Set after the first confirm and never cleared, so Update can trigger only one button click
    /// per scene load.
    /// </summary>
    private bool disableInputs = false;
    private void Start()
    {
        // fix multiple recorders loops continuing playing audio after results screen
        MusicLooper m = FindObjectOfType<MusicLooper>();
        if (m != null)
        {
            m.FinishMusic();
        }
        
        continuePlaying.SetButton("newgame", "", GoToLastScene);
        exitToMainMenu.SetButton("newgame", "", ExitToMainMenuGame);
        

        // Load is nested inside the setup callback so it runs only after setup completes. The
        // results are shown whatever the setup and load flags report.
        userDataManager.SetupManager(this, (succes) =>
        {
            userDataManager.Load((loaded) =>
            {
                resultsController.SetGameResults();
                LoadingCurtainsManager.ContinueCurtain(() =>
                {
                    Cursor.visible = true;
                });
                // Shows the exit button as selected to match currentButton's initial value of 1,
                // so a first Confirm exits to the main menu.
                exitToMainMenu.FakeSelected(true);
                player = ReInput.players.GetPlayer(playerId);
            });

        }, false);

        
        

    }

    private void Update()
    {
        if (disableInputs) return;
        
        
        // Until Rewired returns a player, each frame retries and logs, and no input is read.
        if (player == null)
        {
            player = ReInput.players.GetPlayer(playerId);
            Debug.Log("Reinput not ready!!!!!!!!!!!!");
            return;
        }

        var horizontal_dpad = player.GetAxis("Horizontal DPAD");
        var vertical_dpad = player.GetAxis("Vertical DPAD");
        var c = new Vector2(horizontal_dpad, vertical_dpad);

        var _isChooseKeyDown = player.GetButtonDown("Confirm");
        // Confirm presses that come from the mouse are ignored here, so only keyboard or
        // controller presses trigger a button.
        var confirmNotByMouse = _isChooseKeyDown && !player.IsCurrentInputSource("Confirm", ControllerType.Mouse);
        var _isBackPressed = player.GetButtonDown("Cancel");
        var isAiming = player.GetButton("Aim");
        var isAimingReleased = player.GetButtonUp("Aim");
        var sprinting = player.GetButton("Fast Turn");
        var running = player.GetButton("Run");
        var inMenu = player.GetButton("Menu");
        var weaponActionPressed = player.GetButtonDown("Reload");
        var backPressed = Input.GetKeyDown(KeyCode.Escape);

        if (confirmNotByMouse)
        {
            // Any currentButton value other than 0 picks the exit button.
            if (currentButton == 0)
            {
                continuePlaying.FakeOnClick();
            }
            else
            {
                exitToMainMenu.FakeOnClick();
            }

            disableInputs = true;
        }
    }


    /// <summary>
    /// Chooses which button a controller Confirm activates: 0 continues, and any other value exits.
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
    /// The action string from the button is ignored. The scene change waits until the curtain has
    /// finished closing.
    /// </summary>
    public void GoToLastScene(string action)
    {
        LoadingCurtainsManager.StartCurtain(OnCurtainReady_GoToLastScene);

    }

    private void OnCurtainReady_GoToLastScene()
    {
        
        
        // The saved user data holds the scene ID; LoadScene takes its build name.
        string lastScene = gameData.GetSceneIndex(userDataManager.GetLastScene());
        Debug.Log(lastScene);
        SceneManager.LoadScene(lastScene);
    }

    public void ExitToMainMenuGame(string action)
    {
        LoadingCurtainsManager.StartCurtain(OnCurtainReady_GoToMainMenu);
    }

    private void OnCurtainReady_GoToMainMenu()
    {
        // Loads the main menu by the scene name stored in the game settings.
        SceneManager.LoadScene(gameData.gameSettings.mainMenuSceneName);
    }

    public SceneDataSO GetSceneData()
    {
        return gameData;
    }

    /// <summary>
    /// From here on, most interface members throw NotImplementedException. On this scene, callers
    /// can use GetSceneData, GetCurrentBuildVersion, UserInputsEnabled, GetSceneSaveImage and
    /// CanShowTestingFeatures without an exception.
    /// </summary>
    public string GetCurrentSceneID()
    {
        throw new NotImplementedException();
    }

    public string GetCurrentSceneNameForUsers()
    {
        throw new NotImplementedException();
    }

    public SceneDataSO.DoorConnector GetDoorConnectorCurrScene(string doorID)
    {
        throw new NotImplementedException();
    }

    public SceneDataSO.DoorConnector GetDoorConnector(string sceneID, string doorID)
    {
        throw new NotImplementedException();
    }

    public string GetSceneIndex(string sceneID)
    {
        throw new NotImplementedException();
    }

    public SceneEntrancePoints GetSceneEntrancePoints()
    {
        throw new NotImplementedException();
    }

    public CollectableBase GetItemBase(string itemId)
    {
        throw new NotImplementedException();
    }

    public GameObject GetWeapon(string weaponId)
    {
        throw new NotImplementedException();
    }

    public string GetWeaponAmmo(string weaponId)
    {
        throw new NotImplementedException();
    }

    public List<CollectableBase> GetFakeItems()
    {
        throw new NotImplementedException();
    }

    public SceneDataSO.SceneVideo[] GetSceneCutVideos(string SceneId)
    {
        throw new NotImplementedException();
    }

    public SceneDataSO.SceneVideo GetCutsceneVideoOnCurrScene(string videoID)
    {
        throw new NotImplementedException();
    }

    public SceneDataSO.CinematicGlobalnfo GetEntryCinematic(string sceneId)
    {
        throw new NotImplementedException();
    }

    public List<CollectableSaveData> AddItemsToInventory(List<CollectableBase> itemsBaseToAdd)
    {
        throw new NotImplementedException();
    }

    public CollectableSaveData AddItemToInventory(CollectableBase itemBaseToAdd, CollectableSaveData itemSaveData = null)
    {
        throw new NotImplementedException();
    }

    public void AddItemToInventory(string itemID, Action<bool, CollectableSaveData> callbackAction)
    {
        throw new NotImplementedException();
    }

    public bool RemoveItemFromInventory(string itemGUID, int ammount = 1, bool keepInWorld = false)
    {
        throw new NotImplementedException();
    }

    public List<SceneDataSO.BaseSceneCommentary> GetCommentary(string commentaryId)
    {
        throw new NotImplementedException();
    }

    public SceneDataSO.SceneCommentary GetSceneCommentary(string commentaryId, string sceneID)
    {
        throw new NotImplementedException();
    }

    public SceneDataSO.SceneCommentary GetGeneralCommentary(string commentaryId)
    {
        throw new NotImplementedException();
    }

    public bool CanTriggerActionableHintable()
    {
        throw new NotImplementedException();
    }

    public bool EquipWeapon(bool equip, CollectableSaveData weaponEquipped)
    {
        throw new NotImplementedException();
    }

    public bool UnEquipCurrentWeapon()
    {
        throw new NotImplementedException();
    }

    public MusicLooper GetMusicManager()
    {
        throw new NotImplementedException();
    }

    public UserDataManager GetUserDataManager()
    {
        throw new NotImplementedException();
    }

    public bool CheckSceneOnBuild(string sceneToGo)
    {
        throw new NotImplementedException();
    }

    public void SoftSave()
    {
        throw new NotImplementedException();
    }

    public DoorData GetDoorData(SceneDataSO.DoorConnector doorConnector)
    {
        throw new NotImplementedException();
    }

    public TapeRecorder FindRecorderOnCurrScene()
    {
        throw new NotImplementedException();
    }

    public string GetCurrentBuildVersion()
    {
        // Returns the version string stored in gameData's build settings.
        return gameData.gameSettings.buildSettings.buildVersion;
    }

    public void SetInputs(bool pkSetTo)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Get-only with no initializer, so it always reads false.
    /// </summary>
    public bool UserInputsEnabled { get; }
    public Sprite GetSceneSaveImage(string valueLastScene)
    {
        // Always returns null, so this scene provides no save image.
        return null;
    }

    public GameSettingsSO GetGameSettings()
    {
        throw new NotImplementedException();
    }

    public void Testing_AddFakeItems()
    {
        throw new NotImplementedException();
    }

    public void Testing_ToggleDebugPanel()
    {
        throw new NotImplementedException();
    }

    public void Testing_ToggleKonamiCode(bool b)
    {
        throw new NotImplementedException();
    }

    public void ResetManager(Action<bool> action = null)
    {
        throw new NotImplementedException();
    }

    public GameplayCameraManager GetGameplayCameraManager()
    {
        throw new NotImplementedException();
    }

    public bool CanShowTestingFeatures()
    {
        return false;
    }
}
