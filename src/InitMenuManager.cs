/*
 * Runs the main menu scene. On Start it registers itself as the gameplay scene manager and asks
 * the user data manager to load. The load callback wires each menu controller by its state, sets
 * up the cursor, quality, texts, music and debug panel, and then sets loadReady. Update waits one
 * extra frame before entering the first menu (the options menu with a brightness command when
 * flagged) and continuing the loading curtain. MoveToMenu switches menus by exiting the current
 * controller, swapping camera priorities and entering the next one. Scene changes go through
 * StartCurtains, which blocks input and loads the scene from the curtain callback. Many of the
 * interface members throw NotImplementedException here.
 */
using UnityEngine.UI;
using UnityEngine;
using Cinemachine;
using Rewired;
using TMPro;
using System;
using EasyFeedback;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using TS.Items;

public class InitMenuManager : MonoBehaviour, IGameplaySceneManager {

    public QualitySettingsManager qualitySettingManager;
    /// <summary>
    /// Each entry pairs a menu state with its controller and an optional camera. Both the load
    /// callback and MoveToMenu look entries up by state.
    /// </summary>
    public List<MenuControllers> menuRefs;
    public Managers managers;

    /// <summary>
    /// The entry currently shown. It is set to the BaseScreen entry during loading and replaced by
    /// MoveToMenu or by Update's brightness path.
    /// </summary>
    private MenuControllers m_currController;

    /// <summary>
    /// Static reference backing GetScenedata. It is set in ManagersLoad and cleared in OnDestroy.
    /// </summary>
    static InitMenuManager instance;
    public InitMenuState currentState;
    public GenericMenuCursorHandler cursorHandler;

    private Action<UserInputManager.UserAction, System.Object> UserActionEvent;

    public ViewOptionsMenu optionsView;

    List<ItemOptionMenuButtonBehaviour> buttonList = new List<ItemOptionMenuButtonBehaviour>();
    public SaveScreenController saveScreenController;
    public MusicLooper musicManager;
    public Image blackScreenOverlay;

    ICursorHandler m_cursorHandler;

    private CinemachineVirtualCamera m_currCamera;

    /// <summary>
    /// Set during loading. Update reads it to open the options menu with the "brightness" command
    /// instead of the base screen.
    /// </summary>
    private bool launchBrightnessScreen;

    public TextMeshProUGUI versionText;

    public bool disableInputs;

    /// <summary>
    /// Drops every reference, including the static instance, so GetScenedata returns null after
    /// this object is destroyed.
    /// </summary>
    void OnDestroy() {
        qualitySettingManager = null;
        instance = null;

        UserActionEvent = null;
        menuRefs?.Clear();
        menuRefs = null;
        managers = null;
        m_currController = null;
        cursorHandler = null;
        optionsView = null;
        saveScreenController = null;
        musicManager = null;
        blackScreenOverlay = null;
        m_cursorHandler = null;
        m_currCamera = null;
        player = null;
        buttonList?.Clear();
        buttonList = null;
        gameData = null; 
    }

    private void Awake() {
        // Set in Awake, so the frame cap is in place before any Start runs.
        Application.targetFrameRate = 90;
    }

    void Start() {       

        // Registered before loading, so SingletonGameplaySceneManager.Instance already points here
        // when ContinueSaved later asks it for the build version.
        SingletonGameplaySceneManager.Instance = this;
        ManagersLoad();
    }

    void ManagersLoad() {

        buttonList = new List<ItemOptionMenuButtonBehaviour>();

        instance = this;

        Cursor.visible = false;

        // Everything in this callback runs once the data manager has finished its setup. The
        // callback's argument is not read.
        managers.dataManager.SetupManager(this, y =>
        {
            // Binds the Rewired player for playerId, which is 0.
            managers.rewiredPlayer = ReInput.players.GetPlayer(playerId);

            string tempVersion = "0.0";
            // If any link in this chain throws, the version falls back to "0.0" and the error is
            // logged.
            try {
                tempVersion = gameData.gameSettings.buildSettings.buildVersion;
            } catch (Exception ex) {
                Debug.LogError(ex);
            }

            FeedbackForm.SetVersion(tempVersion);

            // Each entry's controller is wired according to its state. The BaseScreen entry
            // becomes the current controller, so if several BaseScreen entries exist, the last one
            // wins. Options gets its back handler, and SaveScreen gets its close and load-slot
            // handlers with main-menu mode.
            foreach (var item in menuRefs) {
                if (item.state == InitMenuState.BaseScreen) {
                    (item.menuController as InitMenuController).SetRefs(managers, this);
                    m_currController = item;
                } else if (item.state == InitMenuState.Options) {
                    (item.menuController as OptionsMenuController).EventToCallOnBackReady = OnUserBackFromOptions;
                } else if (item.state == InitMenuState.SaveScreen) {
                    SaveScreenController saveController = item.menuController as SaveScreenController;
                    saveController.OnWindowCloseEvent = OnCloseSaveWindow;
                    saveController.OnLoadFromSlot = OnLoadFromSlot;
                    saveController.isMainMenu = true;
                }

                // Every entry with a controller gets InitialSetup, whatever its state. Entries
                // without a controller are skipped by the null check.
                item.menuController?.InitialSetup();
            }
            
            cursorHandler.InitialSetup();
            qualitySettingManager.Setup();
            managers.multilangManager.SetAllTexts();

            musicManager.InitMusicManager();

            optionsView.panel_DebugViewInfo.InitialSetup(gameData.gameSettings.buildSettings.buildVersion, "Main Menu", "--", managers.dataManager);

            UserDataManager.CurrJoystickConfig = UserDataManager.CurrJoystickConfig;

            // Note the condition: the brightness screen is flagged when brightnessShown is true.
            if (PersistentData.GetSettingsData().brightnessShown)
            {
                launchBrightnessScreen = true;
            }

            // Opens the gate in Update that enters the first menu.
            loadReady = true;

            try {
                // Any failure while building the full version string leaves the label blank
                // instead of stopping the setup.
                versionText.text = GetSceneData().gameSettings.buildSettings.ReturnFullBuildVersion();
            } catch (Exception) {
                versionText.text = "";
            }

        }, false);
        FeedbackForm.canBeOpened = gameData.gameSettings.EnabledReportPanel;
    }

    private void OnUserBackFromOptions() {
        MoveToMenu(InitMenuState.BaseScreen);
    }

    /// <summary>
    /// Nothing happens when the target state is already current. Otherwise the current controller
    /// exits (animated when withAnim is true), and in its callback the first entry with the target
    /// state becomes current. The old camera drops to priority 0 and the new one rises to 100, so
    /// the new state's camera outranks it. Then the new controller enters with commandToNewMenu.
    /// menuRefs must hold an entry for the target state, because the result of Find is used without
    /// a null check.
    /// </summary>
    public void MoveToMenu(InitMenuState menuStateToGo, bool withAnim = true, string commandToNewMenu = null) {
        
        // Me fijo de que el estado al que quiero pasar, no sea el mismo que en el que estoy.

        

        if (m_currController.state != menuStateToGo) {

            // Stays true until the new menu's OnEnter completes, or is cleared at once when the
            // target entry has no controller.
            m_isMovingTrougMenues = true;


            // Le aviso al controlador actual que se esta por ir

            m_currController.menuController.OnExit(() => {

                // Me fijo en el diccionario cual es el menu al que me quiero ir

                m_currController = menuRefs.Find(x => { return x.state == menuStateToGo; });

                // si tengo asignado una camara en el estado actual, la apago, si no existia previamente, no me quedo colgado.
                if (m_currCamera != null) {
                    m_currCamera.Priority = 0;
                }

                // seteo la nueva camara del estado
                m_currCamera = m_currController.stateCamera;

                // prendo la camara del nuevo estado
                if (m_currCamera != null) {
                    m_currCamera.Priority = 100;
                }

                if (m_currController.menuController != null) {
                    // el nuevo menu se activa.
                    m_currController.menuController.OnEnter(() => {
                        m_isMovingTrougMenues = false;
                    }, withAnim, commandToNewMenu);
                } else {
                    m_isMovingTrougMenues = false;
                }



            }, withAnim);
        }
    }

    /// <summary>
    /// The gameplay data is read only when PersistentData loads successfully. The saved lastScene
    /// id is mapped to a loadable scene name through gameData.GetSceneIndex, and fromRecorder is
    /// set before the curtain starts. When loading fails, nothing happens.
    /// </summary>
    public void ContinueSaved() {

        PersistentData.LoadData(SingletonGameplaySceneManager.Instance.GetCurrentBuildVersion(), value => {
            if (value) {
                var gameplayData = PersistentData.LoadGameplayDataFromSelectedOrNew();
                string lastScene = gameData.GetSceneIndex(gameplayData.lastScene);
                PersistentData.fromRecorder = true;

                StartCurtains(() => {
                    LoadNewScene(lastScene);
                });
            }
        });

    }

    /// <summary>
    /// Input is blocked first, so no menu action can run while the curtain closes. onCurtainReady
    /// runs from the curtain's ready callback.
    /// </summary>
    public void StartCurtains(Action onCurtainReady) {
        UserInputManager.BlockInputs();   
        LoadingCurtainsManager.StartCurtain(() =>
        {
            onCurtainReady?.Invoke();
        }, null);
    }

    /// <summary>
    /// Music is stopped before the switch. SceneManager.LoadScene in its default single mode
    /// replaces the current scene.
    /// </summary>
    private void LoadNewScene(string sceneName) {
        musicManager.StopAllMusic();
        SceneManager.LoadScene(sceneName);
    }

    public int fCount;
    bool sceneStarted;
    private bool loadReady;
    private bool m_isMovingTrougMenues;
    public bool m_gameActivityLaunched;

    /// <summary>
    /// Example with fCount at 0: on the frame loadReady first becomes true, fCount is 0, so only
    /// fCount is set to 1. On the next frame the menu is entered and sceneStarted stops any repeat.
    /// The action passed to OnEnter continues the loading curtain after the menu has entered.
    /// </summary>
    void Update() {
        if (loadReady && !sceneStarted) {
            if (fCount > 0) {
                Action a = () =>
                {
                    LoadingCurtainsManager.ContinueCurtain(() =>
                    {
                    });
                };

                if (launchBrightnessScreen) {
                    // The current controller becomes the Options entry, so the base screen is not
                    // entered on this path.
                    m_currController = menuRefs.Find(x =>
                    {
                        return x.state == InitMenuState.Options;
                    });

                    m_currController.menuController.OnEnter(a, false, "brightness");
                }
                else {
                    m_currController.menuController.OnEnter(a, false);
                }

                sceneStarted = true;
            }                                   
            fCount = 1;
        }
    }

    /// <summary>
    /// The music fade speed is lowered before the music is finished. "first" resets gameplay data
    /// and loads firstGameplayScene, and "intent" resets it and loads loadGameScene. Any other
    /// value only fades the music.
    /// </summary>
    public void GoToScene(string scene) {
        musicManager.fadePerSecond = 0.007f;
        musicManager.FinishMusic();

        if (scene == "first") {
            PersistentData.GameplayDataReset();
            StartCurtains(() =>
            {
                string sceneName = gameData.gameSettings.firstGameplayScene;
                LoadNewScene(sceneName);
            });
        } else if (scene == "intent") {
            Debug.Log("intent");
            PersistentData.GameplayDataReset();
            StartCurtains(() =>
            {
                string sceneName = gameData.gameSettings.loadGameScene;
                LoadNewScene(sceneName);
            });
            
        }
    }

    public void OnCloseSaveWindow() {
        MoveToMenu(InitMenuState.BaseScreen);
    }

    /// <summary>
    /// ContinueSaved runs after the slot is set, whatever value noError has.
    /// </summary>
    public void OnLoadFromSlot(string slot) {
        PersistentData.SetSaveSlotSelected(slot, (noError) => {
            ContinueSaved();
        });
    }

    /// <summary>
    /// Input is blocked before quitting. Application.Quit has no effect inside the Unity editor.
    /// </summary>
    public void ExitFromGame() {
        UserInputManager.BlockInputs();
        Application.Quit();
    }

    /// <summary>
    /// After the options view switches panels, the cursor is placed again on the newly current
    /// option.
    /// </summary>
    public void SwitchToSettings(string action) {
        currentState = InitMenuState.Options;
        optionsView.SwitchToSettings();
        cursorHandler.PlaceCursorInCurrentOption();
    }

    public void SwitchToMenu(string action) {
        currentState = InitMenuState.BaseScreen;
        optionsView.SwitchToMenu();
        cursorHandler.PlaceCursorInCurrentOption();
    }

    /// <summary>
    /// Returns null before ManagersLoad has run and after OnDestroy.
    /// </summary>
    public static SceneDataSO GetScenedata() {
        if (instance == null)
            return null;
        else return instance.gameData;
    }

    #region IGameplaySceneManager Implementation

    public SceneDataSO GetSceneData() {
        return gameData;
    }

    public string GetCurrentSceneID() {
        throw new NotImplementedException();
    }

    public string GetCurrentSceneNameForUsers() {
        throw new NotImplementedException();
    }

    public SceneDataSO.DoorConnector GetDoorConnectorCurrScene(string doorID) {
        throw new NotImplementedException();
    }

    public SceneDataSO.DoorConnector GetDoorConnector(string sceneID, string doorID) {
        throw new NotImplementedException();
    }

    public string GetSceneIndex(string sceneID) {
        throw new NotImplementedException();
    }

    public SceneEntrancePoints GetSceneEntrancePoints() {
        throw new NotImplementedException();
    }

    public CollectableBase GetItemBase(string itemId) {
        throw new NotImplementedException();
    }

    public GameObject GetWeapon(string weaponId) {
        throw new NotImplementedException();
    }

    public string GetWeaponAmmo(string weaponId) {
        throw new NotImplementedException();
    }

    public List<CollectableBase> GetFakeItems() {
        throw new NotImplementedException();
    }

    public SceneDataSO.GameGlobals GetGameGlobals() {
        throw new NotImplementedException();
    }

    public SceneDataSO.SceneVideo[] GetSceneCutVideos(string SceneId) {
        throw new NotImplementedException();
    }

    public SceneDataSO.SceneVideo GetCutsceneVideoOnCurrScene(string videoID) {
        throw new NotImplementedException();
    }

    public SceneDataSO.CinematicGlobalnfo GetEntryCinematic(string sceneId) {
        throw new NotImplementedException();
    }

    public List<CollectableSaveData> AddItemsToInventory(List<CollectableBase> itemsBaseToAdd) {
        throw new NotImplementedException();
    }

    public CollectableSaveData AddItemToInventory(CollectableBase itemBaseToAdd, CollectableSaveData itemSaveData = null) {
        throw new NotImplementedException();
    }

    public void AddItemToInventory(string itemID, Action<bool, CollectableSaveData> callbackAction) {
        throw new NotImplementedException();
    }

    public bool RemoveItemFromInventory(string itemGUID, int ammount = 1, bool keepInWorld = false) {
        throw new NotImplementedException();
    }

    public List<SceneDataSO.BaseSceneCommentary> GetCommentary(string commentaryId) {
        throw new NotImplementedException();
    }

    public SceneDataSO.SceneCommentary GetSceneCommentary(string commentaryId, string sceneID) {
        throw new NotImplementedException();
    }

    public SceneDataSO.SceneCommentary GetGeneralCommentary(string commentaryId) {
        throw new NotImplementedException();
    }

    public bool CanTriggerActionableHintable() {
        throw new NotImplementedException();
    }

    public bool EquipWeapon(bool equip, CollectableSaveData weaponEquipped) {
        throw new NotImplementedException();
    }

    public bool UnEquipCurrentWeapon() {
        throw new NotImplementedException();
    }

    public MusicLooper GetMusicManager() {
        throw new NotImplementedException();
    }

    public GameplayCameraManager GetGameplayCameraManager() {
        throw new NotImplementedException();
    }

    public UserDataManager GetUserDataManager() {
        throw new NotImplementedException();
    }

    public bool CheckSceneOnBuild(string sceneToGo) {
        throw new NotImplementedException();
    }

    public void SoftSave() {
        throw new NotImplementedException();
    }

    public DoorData GetDoorData(SceneDataSO.DoorConnector doorConnector) {
        throw new NotImplementedException();
    }

    public TapeRecorder FindRecorderOnCurrScene() {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Throws if gameData or its settings chain is null. GetScenedata has a null guard, but this
    /// method does not.
    /// </summary>
    public string GetCurrentBuildVersion() {
        return gameData.gameSettings.buildSettings.buildVersion;
    }

    public void SetInputs(bool pkSetTo) {
        throw new NotImplementedException();
    }

    public bool UserInputsEnabled { get; }

    #endregion

    /// <summary>
    /// Returns null when gameData or its scene list is missing, and otherwise whatever the scene
    /// list returns for sceneID.
    /// </summary>
    public Sprite GetSceneSaveImage(string sceneID) {
        Sprite saveImage = null;

        if (gameData != null && gameData.gameScenes != null) {
            saveImage = gameData.gameScenes.GetSceneSaveImage(sceneID);
        }

        return saveImage;
    }

    public GameSettingsSO GetGameSettings() {
        return gameData.gameSettings;
    }

    public void Testing_AddFakeItems() {
        throw new NotImplementedException();
    }

    public void Testing_ToggleDebugPanel() {
        throw new NotImplementedException();
    }

    public void Testing_ToggleKonamiCode(bool b) {
        throw new NotImplementedException();
    }

    public SceneDataSO gameData;

    public void ResetManager(Action<bool> action = null) {
    }

    public bool CanShowTestingFeatures() {
        // Testing features follow the EnabledDebugUI flag in the game settings.
        return gameData.gameSettings.EnabledDebugUI;
    }

    public void KillManager() {
        Debug.Log("Entre a KillManager");
        // Destroy on the component removes only the MusicLooper component, not its GameObject.
        Destroy(musicManager);
    }

    int playerId = 0;
    Player player;

    int currentButton = 0;

    /// <summary>
    /// Serializable so menuRefs can be filled in the Unity inspector. stateCamera may be left null,
    /// and MoveToMenu checks for that.
    /// </summary>
    [Serializable]
    public class MenuControllers {
        public InitMenuState state;
        public BaseMenuController menuController;
        public CinemachineVirtualCamera stateCamera;
    }

    [Serializable]
    public class Managers {
        public GenericMenuCursorHandler genericCursorHandler;
        public Player rewiredPlayer;
        public UserDataManager dataManager;
        public MultilanguageUIManager multilangManager;

        /// <summary>
        /// Exposes the generic cursor handler through the ICursorHandler interface.
        /// </summary>
        public ICursorHandler cursorHandler {
            get {
                return genericCursorHandler;
            }
        }
    }

    /// <summary>
    /// Keys used to find entries in menuRefs and to choose how each controller is wired during
    /// loading.
    /// </summary>
    public enum InitMenuState {
        BaseScreen = 0,
        Options = 1,
        SaveScreen = 2,
        Exit = 3,
        StartNewGame = 4,
    }
}
