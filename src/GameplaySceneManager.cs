using System;
using System.Collections.Generic;
using System.Linq;
using Abstract.FSM;
using TS.Items;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class GameplaySceneManager : MonoBehaviour, IGameplaySceneManager
{
    [SerializeField] private SceneDataSO m_gameDataGameplay;

    [FormerlySerializedAs("sceneGameplayManagerRefs")]
    public ManagerRefs managerRefs;

    public bool launchedStateMachine = false;

    protected static GameplaySceneManager instance;
    private bool m_enabledUserInputs = true;
    public bool UserInputsEnabled => m_enabledUserInputs;

    private bool initializedGameplayManager = false;

    public enum GameplayEvents
    {
        None,
        Reset,
        OpenOptionMenu,
        CloseOptionMenu,
        OpenGrabableItemMenu,
        CloseMenuGrabableItem,
        OpenInteractiveZoom,
        CloseInteractiveZoom,
        CloseCommentaryZoom,
        OpenCommentaryMenu,
        CloseGameFromOptionMenu,
        LoadSceneReadyFreePlay,
        LoadSceneReadyCutScene,
        CloseVideoZoom,
        OpenVideoZoom,
        OpenConfirmExit,
        LeaveScene,
        StartCinematic,
        EndCinematic,
        LoadSceneReadyFlowDirector,
        PlayerLose,
        StartFlowPuzzle,
        PuzzleGoToFreePlay,
        OpenRealOptionsMenu,
        CloseRealOptionsMenu,
        PlayerLoseShadows,
        OpenMapWithGrabbableItem,
        StartOnEnterScene
    }

    public enum GameplayState
    {
        None,
        Init,
        FreePlay,
        OptionMenu,
        TriggereableAction,
        ObservationZoom,
        ItemComment,
        InteractiveZoom,
        MenuGrabableItem,
        CommentaryZoom,
        CloseGoToMainMenu,
        VideoZoom,
        ConfirmGoToMainMenu,
        Nothing,
        Cinematic,
        FlowDirector,
        LoseMenu,
        ResetState
    }

    private enum InitState
    {
        none,
        start,
        init,
        gameplay
    }

    private InitState currInitState;
    private bool m_gameActivityLaunched;

    public Sprite GetSceneSaveImage(string sceneID)
    {
        Sprite sprite = null;

        if (m_gameDataGameplay != null && m_gameDataGameplay.gameScenes != null)
        {
            sprite = m_gameDataGameplay.gameScenes.GetSceneSaveImage(sceneID);
        }

        return sprite;
    }

    private void OnDestroy()
    {
        instance = null;
        stateMachine.Destroy();
        stateMachine = null;
        managerRefs.Destroy();
        managerRefs = null;
    }

    public GameSettingsSO GetGameSettings()
    {
        return m_gameDataGameplay.gameSettings;
    }

    public bool CanTriggerActionableHintable()
    {
        if (managerRefs.characterManager.OnLocomotionState()) return true;
        return false;
    }

    public StateMachine stateMachine { get; private set; }

    private void Start()
    {
        SingletonGameplaySceneManager.Instance = this;
        instance = this;
        managerRefs.gameplaySceneManager = this;

        DontDestroyOnLoad(this);

        stateMachine = new StateMachine();
        //--------------------------------------------FSM---------------------------------------
        {
            #region Init States

            FSMState onEnter = stateMachine.AddState(GameplayState.Init.ToString());
            onEnter.AddBehaviour(new GameplayInitState(managerRefs, onEnter));
            onEnter.AddTransition(GameplayEvents.LoadSceneReadyFreePlay.ToString(), GameplayState.FreePlay.ToString());
            onEnter.AddTransition(GameplayEvents.LoadSceneReadyCutScene.ToString(), GameplayState.VideoZoom.ToString());
            onEnter.AddTransition(GameplayEvents.LoadSceneReadyFlowDirector.ToString(),
                GameplayState.FlowDirector.ToString());
            onEnter.AddTransition(GameplayEvents.StartOnEnterScene.ToString(), GameplayState.Init.ToString());
            #endregion

            FSMState freePlayState = stateMachine.AddState(GameplayState.FreePlay.ToString());
            freePlayState.AddBehaviour(new GameplayState_FreePlay(managerRefs, freePlayState));

            freePlayState.AddTransition(GameplayEvents.Reset.ToString(), GameplayState.ResetState.ToString());

            freePlayState.AddTransition(GameplayEvents.OpenOptionMenu.ToString(), GameplayState.OptionMenu.ToString());
            freePlayState.AddTransition(GameplayEvents.OpenGrabableItemMenu.ToString(),
                GameplayState.MenuGrabableItem.ToString());
            freePlayState.AddTransition(GameplayEvents.OpenMapWithGrabbableItem.ToString(),
                GameplayState.MenuGrabableItem.ToString());
            freePlayState.AddTransition(GameplayEvents.OpenInteractiveZoom.ToString(),
                GameplayState.InteractiveZoom.ToString());
            freePlayState.AddTransition(GameplayEvents.OpenCommentaryMenu.ToString(),
                GameplayState.CommentaryZoom.ToString());
            freePlayState.AddTransition(GameplayEvents.OpenVideoZoom.ToString(), GameplayState.VideoZoom.ToString());
            freePlayState.AddTransition(GameplayEvents.LeaveScene.ToString(), GameplayState.Nothing.ToString());
            freePlayState.AddTransition(GameplayEvents.StartCinematic.ToString(), GameplayState.Cinematic.ToString());
            freePlayState.AddTransition(GameplayEvents.PlayerLose.ToString(), GameplayState.LoseMenu.ToString());
            freePlayState.AddTransition(GameplayEvents.PlayerLoseShadows.ToString(), GameplayState.LoseMenu.ToString());
            freePlayState.AddTransition(GameplayEvents.StartFlowPuzzle.ToString(), GameplayState.FlowDirector.ToString());

            freePlayState.AddTransition(GameplayEvents.OpenRealOptionsMenu.ToString(),
                GameplayState.OptionMenu.ToString());

            FSMState flowDirectorState = stateMachine.AddState(GameplayState.FlowDirector.ToString());
            flowDirectorState.AddBehaviour(new GameplayState_FlowDirector(managerRefs, flowDirectorState));

            flowDirectorState.AddTransition(GameplayEvents.PuzzleGoToFreePlay.ToString(),
                GameplayState.FreePlay.ToString());
            flowDirectorState.AddTransition(GameplayEvents.Reset.ToString(), GameplayState.ResetState.ToString());

            FSMState nothingState = stateMachine.AddState(GameplayState.Nothing.ToString());
            nothingState.AddBehaviour(new GameplayNothingState(managerRefs, nothingState));
            nothingState.AddTransition(GameplayEvents.Reset.ToString(), GameplayState.ResetState.ToString());

            FSMState resetState = stateMachine.AddState(GameplayState.ResetState.ToString());
            resetState.AddBehaviour(new GamePlayResetState(managerRefs, resetState));
            resetState.AddTransition(GameplayEvents.StartOnEnterScene.ToString(), GameplayState.Init.ToString());
            
            GameplayState_MenuBase.MenuBaseRefs sharedMenuRefs = new GameplayState_MenuBase.MenuBaseRefs(managerRefs);
            
            #region MenuBase States

            FSMState menuOption = stateMachine.AddState(GameplayState.OptionMenu.ToString());

            menuOption.AddBehaviour(new GameplayState_MenuOption(sharedMenuRefs, menuOption));


            menuOption.AddTransition(GameplayEvents.CloseOptionMenu.ToString(), GameplayState.FreePlay.ToString());
            menuOption.AddTransition(GameplayEvents.CloseGameFromOptionMenu.ToString(),
                GameplayState.ConfirmGoToMainMenu.ToString());
            menuOption.AddTransition(GameplayEvents.Reset.ToString(), GameplayState.ResetState.ToString());

            
            FSMState menuGrabItem = stateMachine.AddState(GameplayState.MenuGrabableItem.ToString());

            menuGrabItem.AddBehaviour(new GameplayState_MenuGrabItem(managerRefs, menuGrabItem));

            menuGrabItem.AddTransition(GameplayEvents.CloseMenuGrabableItem.ToString(), GameplayState.FreePlay.ToString());
            menuGrabItem.AddTransition(GameplayEvents.Reset.ToString(), GameplayState.ResetState.ToString());
            
            FSMState commentaryState = stateMachine.AddState(GameplayState.CommentaryZoom.ToString());

            commentaryState.AddBehaviour(new GameplayState_CommentaryZoom(managerRefs, sharedMenuRefs, commentaryState));

            commentaryState.AddTransition(GameplayEvents.CloseCommentaryZoom.ToString(), GameplayState.FreePlay.ToString());
            commentaryState.AddTransition(GameplayEvents.Reset.ToString(), GameplayState.ResetState.ToString());
            
            FSMState interactiveZoomState = stateMachine.AddState(GameplayState.InteractiveZoom.ToString());

            interactiveZoomState.AddBehaviour(new GameplayState_InteractiveZoom(sharedMenuRefs, interactiveZoomState));

            interactiveZoomState.AddTransition(GameplayEvents.CloseInteractiveZoom.ToString(), GameplayState.FreePlay.ToString());
            interactiveZoomState.AddTransition(GameplayEvents.Reset.ToString(), GameplayState.ResetState.ToString());
            
            FSMState closeGoToMainMenu = stateMachine.AddState(GameplayState.CloseGoToMainMenu.ToString());

            closeGoToMainMenu.AddBehaviour(new GameplayState_CloseGoToMainMenu(sharedMenuRefs, closeGoToMainMenu));

            FSMState confirmGoToMainMenu = stateMachine.AddState(GameplayState.ConfirmGoToMainMenu.ToString());

            confirmGoToMainMenu.AddBehaviour(new GameplayState_CloseGoToMainMenu(sharedMenuRefs, confirmGoToMainMenu));

            FSMState videoZoom = stateMachine.AddState(GameplayState.VideoZoom.ToString());

            videoZoom.AddBehaviour(new GameplayState_VideoZoom(sharedMenuRefs, videoZoom));

            videoZoom.AddTransition(GameplayEvents.CloseVideoZoom.ToString(), GameplayState.FreePlay.ToString());
            videoZoom.AddTransition(GameplayEvents.Reset.ToString(), GameplayState.ResetState.ToString());
            
            FSMState cinematicState = stateMachine.AddState(GameplayState.Cinematic.ToString());

            cinematicState.AddBehaviour(new GameplayState_Cinematic(sharedMenuRefs, managerRefs, cinematicState));

            cinematicState.AddTransition(GameplayEvents.EndCinematic.ToString(), GameplayState.FreePlay.ToString());
            cinematicState.AddTransition(GameplayEvents.OpenCommentaryMenu.ToString(), GameplayState.CommentaryZoom.ToString());
            cinematicState.AddTransition(GameplayEvents.Reset.ToString(), GameplayState.ResetState.ToString());

            FSMState loseMenuState = stateMachine.AddState(GameplayState.LoseMenu.ToString());

            loseMenuState.AddBehaviour(new GameplayState_MenuLose(sharedMenuRefs, managerRefs, loseMenuState));

            loseMenuState.AddTransition(GameplayEvents.Reset.ToString(), GameplayState.ResetState.ToString());

            #endregion
        }
        //--------------------------------------------FSM---------------------------------------

        EasyFeedback.FeedbackForm.canBeOpened = m_gameDataGameplay.gameSettings.EnabledReportPanel;

        stateMachine.Start(GameplayState.Init.ToString());
    }

    private void OnSceneInit()
    {
        // Spawnear sonido del loop
        MusicLooper musicLooper = Instantiate(managerRefs.musicManagerGO).GetComponent<MusicLooper>();
        managerRefs.musicManager = musicLooper;
        musicLooper.gameplayManager = this;

        if (!stateMachine.IsCurrentState(GameplayState.ResetState.ToString()))
        {
            Debug.LogError("WrongState on scene start");
            return;
        }

        stateMachine.SendEvent(GameplayEvents.StartOnEnterScene.ToString());
    }

    private void Update()
    {
        stateMachine.Update();

        managerRefs.userDataManager.UpdatePlayedTime(Time.deltaTime);
    }

    public SceneDataSO GetSceneData()
    {
        return m_gameDataGameplay;
    }

    public string GetSceneIndex(string sceneID)
    {
        return GetSceneData().GetSceneIndex(sceneID);
    }

    public string GetCurrentSceneID()
    {
        string currentSceneName = SceneManager.GetActiveScene().name;
        return m_gameDataGameplay.GetSceneName(currentSceneName);
    }

    public string GetCurrentSceneNameForUsers()
    {
        string currentSceneName = SceneManager.GetActiveScene().name;
        string sceneName = m_gameDataGameplay.GetSceneName(currentSceneName);
        return sceneName.Replace("_", " ");
    }

    public SceneDataSO.DoorConnector GetDoorConnectorCurrScene(string doorID)
    {
        string curSceneID = GetCurrentSceneID();
        if (string.IsNullOrEmpty(curSceneID))
        {
            Debug.LogError("Invalid current scene");
            return null;
        }

        return GetDoorConnector(curSceneID, doorID);
    }

    public SceneDataSO.DoorConnector GetDoorConnector(string sceneID, string doorID)
    {
        return m_gameDataGameplay.GetDoorConnector(sceneID, doorID);
    }

    public SceneEntrancePoints GetSceneEntrancePoints()
    {
        return managerRefs.sceneRequiredComponents.SceneEntrancePoints;
    }


    public CollectableBase GetItemBase(string itemId)
    {
        return m_gameDataGameplay.GetItemBase(itemId);
    }

    public GameObject GetWeapon(string weaponId)
    {
        return m_gameDataGameplay.GetGameItemWeapon(weaponId)?.weaponObject;
    }

    public string GetWeaponAmmo(string weaponId)
    {
        return m_gameDataGameplay.GetGameItemWeapon(weaponId)?.weaponAmmoId;
    }

    public void UpdateMainPlayerHealth(int addAmount)
    {
        UserDataManager userData = managerRefs.userDataManager;
        int currHealth = (int)userData.GetPlayerHealth();
        int maxHealth = (int)m_gameDataGameplay.mainPlayerData.maximumHealth;

        int totalHealth = currHealth + addAmount;

        if (totalHealth >= maxHealth)
        {
            userData.GetPlayerSaveData().Health = maxHealth;
        }
        else if (totalHealth <= 0)
        {
            userData.GetPlayerSaveData().Health = 0;
            addAmount = 0;
        }
        else
        {
            userData.GetPlayerSaveData().Health = totalHealth;
        }

        if (addAmount < 0)
        {
            userData.GetActualGameplayData().accumulatedDamage += Mathf.Abs(addAmount);
        }

        managerRefs.characterManager.UpdateHealthData();
        managerRefs.menuManager.UpdateHealData();
    }

    public List<CollectableBase> GetFakeItems()
    {
        List<CollectableBase> itemsList = new List<CollectableBase>();

        List<string> fakeItems = m_gameDataGameplay.GetFakeItems().ToList();

        foreach (var fakeItem in fakeItems)
        {
            CollectableBase item = GetItemBase(fakeItem);
            if (item != null)
            {
                itemsList.Add(item);
            }
        }

        return itemsList;
    }

    public SceneDataSO.SceneVideo[] GetSceneCutVideos(string sceneId)
    {
        return m_gameDataGameplay.GetSceneVideos(sceneId);
    }

    public SceneDataSO.SceneVideo GetCutsceneVideoOnCurrScene(string videoID)
    {
        string sceneId = GetCurrentSceneID();
        SceneDataSO.SceneVideo[] sceneData = GetSceneCutVideos(sceneId);

        if (sceneData == null) return null;
        return sceneData.FirstOrDefault(v => v.VideoID == videoID);
    }

    public static IGameplaySceneManager Instance()
    {
        if (instance)
        {
            return instance;
        }
        else
        {
            StartInstance();
            return null;
        }
    }

    public static void NewSceneSetup()
    {
        if (instance)
        {
            instance.OnSceneInit();
        }
        else
        {
            StartInstance();
        }
    }

    public static void StartInstance()
    {
        string gameplaySceneCompName = "GameplaySceneComponents";

        bool loaded = false;
        if (!instance)
        {
            int count = SceneManager.sceneCount;
            for (int i = 0; i < count; ++i)
            {
                if (SceneManager.GetSceneAt(i).name == gameplaySceneCompName)
                {
                    loaded = true;
                    break;
                }
            }

            if (!loaded)
            {
                SceneManager.LoadScene(gameplaySceneCompName, LoadSceneMode.Additive);
            }
        }
    }

    public GameplayEntranceManager GetEntranceManager()
    {
        return managerRefs.entranceManager;
    }

    #region TestingFeatures

    public void Testing_AddFakeItems()
    {
        if (!CanShowTestingFeatures()) return;
        AddItemsToInventory(GetFakeItems());
    }

    public bool CanShowTestingFeatures()
    {
        bool konami = managerRefs.userDataManager.GetKonamiCodeStatus();

        if (!m_gameDataGameplay.gameSettings.EnabledDebugOptions && !konami)
        {
            return false;
        }

        return true;
    }

    static public bool testingFeaturesEnabled => instance == null || instance.CanShowTestingFeatures();

    public void Testing_ToggleDebugPanel()
    {
        if (!CanShowTestingFeatures()) return;

        DebugMenu.SetPanel();
    }

    public SceneDataSO.CinematicGlobalnfo GetEntryCinematic(string sceneId)
    {
        return m_gameDataGameplay.GetEntryCinematicGlobalInfo(sceneId);
    }

    public void Testing_ToggleKonamiCode(bool toggle)
    {
        managerRefs.userDataManager.ToggleKonamiCode(toggle);

        SFXManagerProxy.Instance?.PlaySFX("Seagul", 1f);
    }


    #endregion

    public void ResetManager(Action<bool> action)
    {
        GamePlayResetState onResetState = (GamePlayResetState)stateMachine.GetState(GameplayState.ResetState.ToString());

        onResetState.CallOnResetReady = action;

        Debug.Log(stateMachine.CurrentState);
        stateMachine.SendEvent(GameplayEvents.Reset.ToString());
    }

    public List<CollectableSaveData> AddItemsToInventory(List<CollectableBase> itemsBaseToAdd)
    {
        List<CollectableSaveData> addedItems = new List<CollectableSaveData>();
        //Data manager add items from list
        foreach (var itemBase in itemsBaseToAdd)
        {
            CollectableSaveData addedData = AddItemToInventory(itemBase);

            if (addedData != null)
            {
                addedItems.Add(addedData);
            }
        }

        return addedItems;
    }

    public CollectableSaveData AddItemToInventoryFromWorld(string packetItemSavedUid)
    {
        return managerRefs.userDataManager.AddItemToInventoryFromWorld(packetItemSavedUid);
    }

    private void CheckMergeTrophyItem(string id)
    {
        try
        {
            if (id == "shootgun001_complete")
            {
                TrophyManager.GetInstance().UnlockTrophy(TrophiesSO.TrophyDefinition.GUNSMITH_TROPHY);
            }

            if (id == "Health100")
            {
                TrophyManager.GetInstance().AddCountToTrophy(TrophiesSO.TrophyDefinition.RELIEF_TROPHY, 1);
            }
        }
        catch (Exception)
        {
            Debug.LogError("Error on launch merge trophy");
        }
    }

    public CollectableSaveData AddItemToInventory(CollectableBase itemBaseToAdd, CollectableSaveData extraData = null)
    {
        UserDataManager userData = managerRefs.userDataManager;

        if (userData == null)
        {
            return null;
        }

        CollectableItem item = itemBaseToAdd as CollectableItem;

        if (item == null) return null;

        item = new CollectableItem(item);

        CheckMergeTrophyItem(item.interactableID);

        if (item.IsStackeable)
        {
            foreach (var savedItem in userData.GetUserItems())
            {
                if (string.Equals(savedItem.CollectableId, itemBaseToAdd.interactableID))
                {
                    CollectableItem currItem = null;

                    if (extraData != null)
                    {
                        currItem = (CollectableItem) itemBaseToAdd;
                    }
                    else
                    {
                        currItem = (CollectableItem) GetItemBase(savedItem.CollectableId);
                    }

                    currItem = new CollectableItem(currItem);

                    CollectableItemSaveData savedItemData = savedItem as CollectableItemSaveData;
                    if (savedItemData == null)
                    {
                        Debug.Log("null Item");
                        continue;
                    }

                    if (savedItemData.ItemAmmount < currItem.MaxAmount)
                    {
                        int diff = currItem.MaxAmount - savedItemData.ItemAmmount;
                        if (diff > 0 && item.Amount > 0)
                        {
                            int addAmount = 0;
                            if (item.Amount - diff >= 0)
                            {
                                addAmount = diff;
                            }
                            else
                            {
                                addAmount = item.Amount;
                            }

                            savedItemData.ItemAmmount += addAmount;
                            item.Amount -= addAmount;
                        }
                    }
                }

                if (item.Amount <= 0)
                {
                    break;
                }
            }

            if (item.Amount > 0)
            {
                return userData.AddItem(item.GenerateSaveData());
            }

            return null;
        }
        else
        {
            CollectableSaveData addedDataData = null;
            if (extraData != null)
            {
                addedDataData = userData.AddItem(extraData);
            }
            else
            {
                addedDataData = userData.AddItem(item.GenerateSaveData());
            }

            return addedDataData;
        }
    }

    public bool EquipWeapon(bool equip, CollectableSaveData weaponEquipped)
    {
        if (equip)
        {
            UnEquipCurrentWeapon();
        }

        GetUserDataManager().EquipWeapon(equip, weaponEquipped);

        managerRefs.characterManager.EquipCurrentWeapon();

        return true;
    }

    public bool UnEquipCurrentWeapon()
    {
        CollectableSaveData currEquipWeapon = GetUserDataManager().GetCurrentEquippedWeapon();
        if (currEquipWeapon != null)
        {
            GetUserDataManager().EquipWeapon(false, currEquipWeapon);

            managerRefs.characterManager.EquipCurrentWeapon();

            return true;
        }

        return false;
    }


    public void AddItemToInventory(string itemID, Action<bool, CollectableSaveData> callbackAction)
    {
        CollectableBase item = GetItemBase(itemID);

        if (item == null)
        {
            Debug.LogError("Trying to add unexistent Item: " + itemID);
            callbackAction?.Invoke(false, null);
            return;
        }

        //Data manager add item
        CollectableSaveData itemSavedData = AddItemToInventory(item);

        if (itemSavedData == null)
        {
            Debug.LogError("ItemCant be added to Datamanager: " + itemID);

            callbackAction?.Invoke(false, null);
            return;
        }

        callbackAction?.Invoke(true, itemSavedData);
    }

    public bool RemoveItemFromInventory(string itemGUID, int ammount = 1, bool keepItemOnWorld = false)
    {
        UserDataManager userData = managerRefs.userDataManager;
        CollectableSaveData readItem = userData.ItemInventoryGetSaveData(itemGUID);

        if (readItem == null)
        {
            return false;
        }

        return userData.RemoveItemFromInventory(readItem, ammount, keepItemOnWorld);
    }

    //Used by Commentary
    public List<SceneDataSO.BaseSceneCommentary> GetCommentary(string commentaryId)
    {
        SceneDataSO.BaseSceneCommentary dialog = new SceneDataSO.BaseSceneCommentary();
        var langId = this.GetUserDataManager().GetCurrentLanguage();

        string sceneID = GetCurrentSceneID();
        SceneDataSO.SceneCommentary commentary = GetSceneData().GetSceneCommentary(sceneID, commentaryId);

        if (commentary == null)
        {
            commentary = this.GetSceneData().GetGeneralCommentary(commentaryId);
        }

        if (commentary == null)
        {
            dialog.Text = "El comentario no existe!! Revisar que exista en la scene";
            return new List<SceneDataSO.BaseSceneCommentary> { dialog };
        }

        if (commentary.HasLanguage(langId) == false)
        {
            Debug.LogError("No se pudo encontrar el comentario para el idioma actual!");
            dialog.Text = "Idioma Invalido! Revisar que el comentario tenga la lista de idiomas completa";
            return new List<SceneDataSO.BaseSceneCommentary> { dialog };
        }

        SceneDataSO.CommentaryPerLanguage cpl = commentary.GetCommentary(langId);
        if (cpl == null)
        {
            Debug.LogError("CPL Nulo!");
            dialog.Text = "CPL Nulo! Esto no deberia pasar nunca.";
            return new List<SceneDataSO.BaseSceneCommentary> { dialog };
        }

        List<SceneDataSO.BaseSceneCommentary> commentaryList = cpl.CommentaryList;
        if (commentaryList == null || commentaryList.Count == 0)
        {
            Debug.LogError("La lista de comentarios para el ID esta vacia!!");
            dialog.Text = "Lista vacia! Agregar textos a la lista del comentario";
            return new List<SceneDataSO.BaseSceneCommentary> { dialog };
        }

        commentaryList = FixAudioOnOtherLangs(commentary, commentaryList, langId);

        return commentaryList;
    }

    List<SceneDataSO.BaseSceneCommentary> FixAudioOnOtherLangs(SceneDataSO.SceneCommentary sceneComentary,
        List<SceneDataSO.BaseSceneCommentary> commentaryList, SceneDataSO.LanguagesEnum currLang)
    {
        if (currLang == SceneDataSO.LanguagesEnum.EN)
        {
            return commentaryList;
        }

        SceneDataSO.CommentaryPerLanguage engDataCPL = null;
        foreach (var cpl in sceneComentary.CommentaryPerLanguageList)
        {
            if (cpl.languageID == SceneDataSO.LanguagesEnum.EN)
            {
                engDataCPL = cpl;
                break;
            }
        }

        if (engDataCPL == null || engDataCPL.CommentaryList == null)
        {
            return commentaryList;
        }

        int engSize = engDataCPL.CommentaryList.Count;
        int currLangSize = commentaryList.Count;

        if (engSize != currLangSize)
        {
            Debug.LogError("Eng language has diferent size than curr lang");
            return commentaryList;
        }

        commentaryList = sceneComentary.CloneAudioIDS(commentaryList, engDataCPL.CommentaryList);

        return commentaryList;
    }

    public SceneDataSO.SceneCommentary GetSceneCommentary(string commentaryId, string sceneID)
    {
        SceneDataSO.SceneCommentary commentary = GetSceneData().GetSceneCommentary(sceneID, commentaryId);

        if (commentary == null)
        {
            commentary = this.GetSceneData().GetGeneralCommentary(commentaryId);
        }

        return commentary;
    } 
    
    public SceneDataSO.SceneCommentary GetGeneralCommentary(string commentaryId)
    {
        return GetSceneData().GetGeneralCommentary(commentaryId);
    }

    public ItemObservation.ConsolidatedLocalizedText GetItemObsText(string itemObsText)
    {
        SceneDataSO.LanguagesEnum currLang = managerRefs.userDataManager.GetCurrentLanguage();
        return GetSceneData().GetItemObsText(itemObsText, currLang);
    }

    public class ItemTextData
    {
        public string Text;
        public CollectableText.TextType TextType;
        public List<string> TextList;
    }

    //Used by collectables item commentary
    public ItemTextData GetItemCommentary(string itemId, string commentaryId, int page = 0)
    {
        ItemTextData dialog = new ItemTextData();
        var langId = (int) this.GetUserDataManager().GetCurrentLanguage();

        CollectableBase baseItem = this.GetItemBase(itemId);
        
        CollectableItem commentaryItem = null; 
        commentaryItem =  (CollectableItem)baseItem;
        
        dialog.Text = "El comentario no existe en el item!! Revisar que se le halla añadido";
        dialog.TextType = CollectableText.TextType.LETTERPOPUP;

        if (commentaryItem == null)
        {
            Debug.LogWarning("collectable item null");
            return dialog;
        }
        
        CollectableText itemText = commentaryItem.GetText(commentaryId);
        
        if (itemText == null || itemText.text[langId] == null || itemText.text[langId].text == null ||
            itemText.text[langId].text.Count <= page)
        {
            Debug.LogError("Item: " + itemId + " -- Commentary: " + commentaryId + " -- Page: " + page);
            Debug.LogError("No existe el comentario o esta mal seteado!");
            return dialog;
        }
        

        return new ItemTextData()
        {
            TextList = itemText.text[langId].text,
            Text = itemText.text[langId].text[page],
            TextType = itemText.textType
        };
    }

    //Check if we need to set the portraits panel
    public bool GetShowPortraitsBool(string commentaryId)
    {
        var langId = this.GetUserDataManager().GetCurrentLanguage();

        string sceneID = GetCurrentSceneID();
        SceneDataSO.SceneCommentary commentary = GetSceneData().GetSceneCommentary(sceneID, commentaryId);

        if (commentary == null)
        {
            Debug.LogError("No existe el comentario!");
            return false;
        }

        return commentary.showPortraits;
    }

    public MusicLooper GetMusicManager()
    {
        return managerRefs.musicManager;
    }

    public GameplayCameraManager GetGameplayCameraManager()
    {
        return managerRefs.cameraManager;
    }

    public bool CheckSceneOnBuild(string sceneToGo)
    {
        List<string> sceneNameList = new List<string>();
        for (int i = 1; i < SceneManager.sceneCountInBuildSettings; ++i)
        {
            string sceneName = SceneUtility.GetScenePathByBuildIndex(i);
            int slashNamePos = sceneName.LastIndexOf("/");
            sceneNameList.Add(sceneName.Substring(slashNamePos + 1, sceneName.LastIndexOf(".") - slashNamePos - 1));
        }

        return sceneNameList.Contains(sceneToGo);
    }

    public void SoftSave()
    {
        managerRefs.enemiesManager.SaveSceneEnemies();
        managerRefs.characterManager.SavePlayerData();

        managerRefs.userDataManager.Save();
    }

    public DoorData GetDoorData(SceneDataSO.DoorConnector doorConnector)
    {
        string[] doorIDs = doorConnector.GetCurrentDoorIDs(GetCurrentSceneID());
        return managerRefs.entranceManager.GetDoorData(doorIDs);
    }

    public TapeRecorder FindRecorderOnCurrScene()
    {
        return FindObjectOfType<TapeRecorder>();
    }

    public UserDataManager GetUserDataManager()
    {
        return managerRefs.userDataManager;
    }

    public void SaveCurrDataOnSlot(string slotToSave, Action<bool> OnSaveCurrDataOnSlot)
    {
        UserDataManager userDataManager = GetUserDataManager();

        userDataManager.SaveGameplayDataOnSlot(slotToSave, (value) =>
        {
            Debug.Log("SaveCurrDataOnSlot - OnSaveCurrDataOnSlot");
            OnSaveCurrDataOnSlot?.Invoke(value);

            PersistentData.LoadGameplayData(GetCurrentBuildVersion(), (x) =>
            {
            });
        });
    }

    public string GetCurrentBuildVersion()
    {
        return GetSceneData().gameSettings.buildSettings.buildVersion;
    }

    public void SetInputs(bool pkSetTo)
    {
        m_enabledUserInputs = pkSetTo;
        managerRefs.inputManager.SetInputs(pkSetTo);
    }

    public static bool GodModeStatus
    {
        get
        {
            if (instance == null) return false;

            try
            {
                return instance.managerRefs.userDataManager.GetGodModeStatus();
            }
            catch(Exception e)
            {
                Console.WriteLine(e);
                return false;
            }
        }
    }

    public static bool ShowHudStatus
    {
        get
        {
            if (instance == null) return true;

            try
            {
                return instance.managerRefs.userDataManager.GetHudStatus();
            }
            catch(Exception e)
            {
                Console.WriteLine(e);
                return true;
            }
        }
    }

    public static void SetSlowMotion(float percentageSpeed)
    {
        if (instance == null) return;
        QualitySettingsManager qualityManager = QualitySettingsManager.instance;
        if (qualityManager == null) return;

        qualityManager.SetSlowMo(percentageSpeed);
    }

    public static void UnsetSlowMotion()
    {
        if (instance == null) return;
        QualitySettingsManager qualityManager = QualitySettingsManager.instance;
        if (qualityManager == null) return;

        qualityManager.UnsetSlowMo();
    }

    public void DestroyOnSceneUnload()
    {
        Destroy(gameObject);
    }
}
