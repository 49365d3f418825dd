/*
 * Sits between input, inventory data, the camera and the gameplay menu view. It builds one state
 * object per menu screen, opens and closes those screens through OpenMenuRefactor, and forwards
 * packets, input actions and item requests to the current state. Two fields track the open screen:
 * currentView gets Update ticks and exit calls, and m_currViewState gets input toggles and generic
 * menu events. They are set and cleared at different points. Item grabs and commentary store close
 * callbacks that CloseGrabItemMenu and CloseCommentaryMenu run and then drop. InitialSetup must
 * run before OnSceneEnter or OnSceneExit, because it creates the state objects those methods call.
 */
using CYSAREX.Gameplay.Menu;
using FlowDirector.Nodes.Gameplay.Menu;
using System;
using System.Collections.Generic;
using System.Linq;
using TS.Gameplay.Menu;
using TS.Items;
using UnityEngine;

using static SceneDataSO;
using static TS.Items.ItemObservation;

/// <summary>
/// Overrides the TormentedManager setup and scene hooks. Each override calls the base first, then
/// does its own work, and reports readiness last through the callback it was given.
/// </summary>
public class GameplayMenuManager : TormentedManager
{
    #region state machine

    /// <summary>
    /// The one view shared by every menu state. StartManager passes it to each state constructor
    /// and then calls its InitialSetup with this manager.
    /// </summary>
    [SerializeField] GameplayMenuGeneralView m_normalMenuView = null;
    /// <summary>
    /// Serialized, but InitialSetup overwrites it with the input manager from the scene refs. That
    /// happens after StartManager has already passed the serialized value into the states that take
    /// one.
    /// </summary>
    [SerializeField] UserInputManager m_userInputManager = null;
    /// <summary>
    /// Read only by ChangeClothes, to reach the player's skin changer.
    /// </summary>
    [SerializeField] private PlayerMovementManager m_movementManager;
    /// <summary>
    /// Optional: every use goes through a null-conditional call, so leaving it unassigned just
    /// skips the debug info setup and scene-enter call.
    /// </summary>
    [SerializeField] DebugBuildInfo m_debugBuildInfo;
    public SaveScreenController saveScreenController;

    /// <summary>
    /// Update ticks this only when it is not null.
    /// </summary>
    private Abstract.FSM.StateMachine m_stateMachine;

    /// <summary>
    /// Screens that OpenMenuRefactor switches on. Hidden has an empty case there, so opening it
    /// only records the state and any ready callback.
    /// </summary>
    public enum GameplayMenuState
    {
        Hidden,
        Normal,
        InteractuableZoom,
        GrabObject,
        Commentary,
        OptionsMenu,
        SaveMenu,
        GrabInitialObject
    }


    /// <summary>
    /// One state object per screen. StartManager creates them and they are reused across scenes.
    /// OnSceneEnter and OnSceneExit call every one of them, so StartManager must have run first.
    /// </summary>
    GM_StateHidden hidenStateReference;
    GM_StateNormal normalStateReference;
    GM_StateCommentary commentaryStateReference;
    GM_StateGrabObject grabItemStateReference;
    GM_StateOptionsMenu optionsMenuStateReference;
    GM_StateSaveScreenMenu saveScreenStateReference;
    GM_StateGrabInitialObject grabInitialItemStateReference;

    /// <summary>
    /// State that gets Update ticks (when it implements IUpdatable) and OnExit from
    /// MenuTriggerExitNormal. Null means no screen is open, and MenuTriggerExitNormal then raises
    /// OnMenuTriggerExit instead.
    /// </summary>
    Abstract.FSM.FSMBehaviour currentView = null;
    /// <summary>
    /// State that gets SetInputs and generic MenuEvents from SendPacket. Only the Normal and
    /// InteractuableZoom opens set it, so options, grab, commentary and save screens never become
    /// the target of those packets.
    /// </summary>
    GM_BaseState m_currViewState = null;
    /// <summary>
    /// The caller's ready callback for the entry animation. OpenMenuRefactor stores it and
    /// OnEnterAnimationComplete runs it once and clears it.
    /// </summary>
    private Action OnEnterAnimationCompleteEvent;
    /// <summary>
    /// The caller's callback for the exit animation, cleared by OnEnterAnimationExit after one run.
    /// Closing the options menu also invokes it directly, without clearing it.
    /// </summary>
    private Action OnEnterAnimationExitEvent;

    /// <summary>
    /// Raised through StatelessManagerEvents by UserTryToCloseMenu, before OnMenuTriggerExit fires.
    /// </summary>
    public class MenuManagerActionPacket
    {
        public enum ActionTypes
        {
            OnUserTriggerExitMenu
        }

        public ActionTypes actionType;
    }
    public System.Action OnMenuTriggerExit;
    public System.Action<TS.Items.CollectableGuiItem, bool> OnAddNewItem;
    /// <summary>
    /// Merge request: the two items to combine, plus a callback that receives success and the
    /// merged item. InitialSetup subscribes OnMergeItemsRequest to it.
    /// </summary>
    public System.Action<TS.Items.CollectableGuiItem, TS.Items.CollectableGuiItem, System.Action<bool, TS.Items.CollectableGuiItem>> OnItemMergeRequest;

  

    /// <summary>
    /// Drops every serialized reference, state object and delegate held by this manager, and resets
    /// the commentary index to 0.
    /// </summary>
    public void OnDestroy()
    {
        m_normalMenuView = null;
        m_userInputManager = null;
        m_movementManager = null;
        m_debugBuildInfo = null;
        saveScreenController = null;
        m_stateMachine = null;
        OnMenuTriggerExit = null;
        OnAddNewItem = null;
        OnItemMergeRequest = null;
        m_MenuData = null;
        m_userDataManager = null;
        m_interactuableManager = null;
        m_currentGrabbedObject = null;
        m_sfxManager = null;
        descriptionTextManager = null;
        m_defaultCursor = null;
        hidenStateReference = null;
        normalStateReference = null;
        commentaryStateReference = null;
        grabItemStateReference = null;
        optionsMenuStateReference = null;
        saveScreenStateReference = null;
        grabInitialItemStateReference = null;
        currentView = null;
        m_currViewState = null;
        OnEnterAnimationCompleteEvent = null;
        OnEnterAnimationExitEvent = null;
        m_commentary = null;
        m_currCommentaryIndex = 0;
        m_gameplayManager = null;
        ActionToCallOnCommentaryClose = null;
        ActionToCallOnGrabItemClose = null;
        OnLoadFromSaveSlot = null;
        m_itemOnGridSelected = null;
        m_itemOnExaminatePanel = null;

        Destroy(this);
    }



    /// <summary>
    /// Every set raises OnInputEnabled with the new value, even when the value did not change.
    /// SendPacket uses this for SetInputs packets.
    /// </summary>
    public bool InputEnabled
    {
        get => m_inputEnabled;
        set
        {
            m_inputEnabled = value;
            OnInputEnabled?.Invoke(m_inputEnabled);
        }
    }

    private bool m_inputEnabled = true;
    public System.Action<bool> OnInputEnabled;

    #endregion


    public TS.Items.CollectableGuiItem currentGrabbedItem
    {
        get;set;
    }

    public string m_usingItemId { get; set; }
    public bool m_isUsingItem { get; set; }
    public bool m_usingItemClick { get; set; }

    /// <summary>
    /// Returns the skin value that the skin changer picks for the given item ID.
    /// </summary>
    public CarolineSkinsEnum ChangeClothes(string itemID)
    {
       return m_movementManager.skinChanger.EnableSkinWithItemID(itemID);
    }
 
    /// <summary>
    /// Read-only view over the user's inventory lists and the player's health thresholds. The
    /// inventory object is captured once in the constructor. If the user data later replaces its
    /// UserInventory object, this instance keeps reading the old one.
    /// </summary>
    [Serializable]
    public class MenuData 
    {
        InventoryItems m_inventoryItems;
        UserDataManager m_dataManager;

       

        GameplaySceneManager m_gameplayScenemanager;

        public MenuData(UserDataManager dataManager, GameplaySceneManager gameplayScenemanager)
        {
            m_gameplayScenemanager = gameplayScenemanager;
            m_dataManager = dataManager;
            m_inventoryItems = m_dataManager.Items.UserInventory;
        }

        public List<TS.Items.CollectableGuiItem> resources => m_inventoryItems.resources;
        public List<TS.Items.CollectableGuiItem> items => m_inventoryItems.items;
        public List<TS.Items.CollectableGuiItem> files => m_inventoryItems.files;


        public TS.Items.CollectableGuiItem equippedWeapon => m_inventoryItems.equippedWeapon;

        private MainPlayerData mainPlayerData
        {
            get
            {
                // Null when either the scene manager or its scene data is null. The two threshold
                // properties below then throw a NullReferenceException.
                return m_gameplayScenemanager?.GetSceneData()?.mainPlayerData;
            }
        }
        public int playerHealth {
            get
            {
                // The cast to int truncates the fractional part of the stored health.
                return (int)m_dataManager.GetPlayerHealth();
            }
        }
        /// <summary>
        /// Percentage times maximum health, truncated toward zero: a threshold of 0.25 with maximum
        /// health 90 gives 22.5, returned as 22.
        /// </summary>
        public int playerHealthCaution => (int)(mainPlayerData.healthThresholdCautionPercentage * mainPlayerData.maximumHealth);

        public int playerHealthDanger => (int)(mainPlayerData.healthThresholdDangerPercentage * mainPlayerData.maximumHealth);
    }
    public MenuData m_MenuData;

    public UserDataManager m_userDataManager;

    public InteractuableManager m_interactuableManager;

    public TS.Items.CollectableGuiItem m_currentGrabbedObject;

    public GlobalSFXManager m_sfxManager;
    /// <summary>
    /// Resolved through m_gameplayManager on every read, so reading it before InitialSetup has set
    /// the scene manager throws.
    /// </summary>
    private MusicLooper m_musicManager { get { return m_gameplayManager.managerRefs.musicManager; } }

    public DescriptionTextManager descriptionTextManager;
    [SerializeField] private Texture2D m_defaultCursor;

    #region Private variables
    /// <summary>
    /// Set by SetSubtitle or SetDialog. RequestDisplayDialog and RequestSubtitle walk through its
    /// lines by CommentaryID.
    /// </summary>
    private SceneCommentary m_commentary;
    /// <summary>
    /// Index of the dialogue line on screen. SetDialog and CloseCommentaryMenu reset it to 0, and
    /// RequestDisplayDialog advances it.
    /// </summary>
    private int m_currCommentaryIndex;
    /// <summary>
    /// Index of the next subtitle line. It is reset only in OnSceneExit, not when SetSubtitle picks
    /// a new commentary.
    /// </summary>
    private int m_currSubtitleIndex;
    #endregion

    GameplaySceneManager m_gameplayManager;

    private bool dialogStarted;
    /// <summary>
    /// Run once by CloseCommentaryMenu and then cleared. It comes from the conversation packet's
    /// OnConversationDone.
    /// </summary>
    private Action ActionToCallOnCommentaryClose;
    /// <summary>
    /// Set by the grab screens when they open. CloseGrabItemMenu runs it and then clears it.
    /// </summary>
    private Action ActionToCallOnGrabItemClose;
    public Action<string> OnLoadFromSaveSlot;
    public bool isItemGrabbed;
    public TS.Items.CollectableGuiItem m_itemOnGridSelected;
    public TS.Items.CollectableGuiItem m_itemOnExaminatePanel;

    /// <summary>
    /// The base setup gets a null callback, so readiness is reported only once, at the end.
    /// StartManager runs before the input manager is read from the refs.
    /// </summary>
    public override void InitialSetup(ManagerRefs managerRefs, Action<bool> onManagerReady)
    {

        base.InitialSetup(managerRefs, null);

        // The as-cast gives null if the ref is not a GameplaySceneManager, and the next line then
        // throws.
        m_gameplayManager = managerRefs.gameplaySceneManager as GameplaySceneManager;
        m_userDataManager = m_gameplayManager.managerRefs.userDataManager;
        m_cameraManager = managerRefs.cameraManager;
        m_MenuData = new MenuData(m_userDataManager, m_gameplayManager);

        StartManager();

        m_userInputManager = m_gameplayManager.managerRefs.inputManager;

        m_debugBuildInfo?.InitialSetup(managerRefs);

        // Raw input actions are forwarded to subscribers of this manager's own UserActionEvent
        // through OnUserActionEvent.
        m_userInputManager.UserActionEvent += OnUserActionEvent;
        OnItemMergeRequest += OnMergeItemsRequest;
        m_interactuableManager = m_gameplayManager.managerRefs.interactableManager;
        m_sfxManager = m_gameplayManager.managerRefs.sfxManager;

        OnMenuTriggerExit += OnMenuTriggerExit;
        OnAddNewItem += OnAddNewItem;

        if (onManagerReady != null)
            onManagerReady(true);

    }
    /// <summary>
    /// Each state gets its scene-enter call in a fixed order before readiness is reported.
    /// </summary>
    public override void OnSceneEnter(System.Action<bool> onManagerReady)
    {
        base.OnSceneEnter(onManagerReady);
        m_debugBuildInfo?.OnSceneEnter();

        hidenStateReference.OnSceneEnter();
        normalStateReference.OnSceneEnter();
        grabItemStateReference.OnSceneEnter();
        grabInitialItemStateReference.OnSceneEnter();
        commentaryStateReference.OnSceneEnter();
        optionsMenuStateReference.OnSceneEnter();
        saveScreenStateReference.OnSceneEnter();

        if (onManagerReady != null)
            onManagerReady(true);

    }
    /// <summary>
    /// Clears both current-view fields and the subtitle index, and force-resets every state. The
    /// dialogue index is not reset here; SetDialog does that.
    /// </summary>
    public override void OnSceneExit(Action<bool> onManagerReady)
    {
        base.OnSceneExit(onManagerReady);
        currentView = null;
        m_currViewState = null;
        m_currSubtitleIndex = 0;
        hidenStateReference.ForcedReset();
        normalStateReference.ForcedReset();
        grabItemStateReference.ForcedReset();
        grabInitialItemStateReference.ForcedReset();
        commentaryStateReference.ForcedReset();
        optionsMenuStateReference.ForcedReset();
        saveScreenStateReference.ForcedReset();
        GameplayMenuFakeCursor.OnSceneExit();
        descriptionTextManager.OnSceneExit();
        if (onManagerReady != null)
            onManagerReady(true);
    }


    /// <summary>
    /// Start the menu manager and create the state machine
    /// </summary>
    public void StartManager()
    {
        // Each call replaces all seven states with new instances wired to the shared view. Only
        // the hidden state is entered.
        hidenStateReference = new GM_StateHidden(m_normalMenuView, null);
        normalStateReference = new GM_StateNormal(this, m_normalMenuView, m_userInputManager, null);
        grabItemStateReference = new GM_StateGrabObject(this, m_normalMenuView, m_userInputManager, null);
        grabInitialItemStateReference = new GM_StateGrabInitialObject(this, m_normalMenuView, m_userInputManager,m_cameraManager, null);
        commentaryStateReference = new GM_StateCommentary(this, m_normalMenuView, null);
        optionsMenuStateReference = new GM_StateOptionsMenu(this, m_normalMenuView, m_userInputManager, null);
        saveScreenStateReference = new GM_StateSaveScreenMenu(this, m_normalMenuView, m_userInputManager, null);

        m_normalMenuView.InitialSetup(this);
        hidenStateReference.OnEnter();
    }

    void Update()
    {
        // The state machine is ticked only when set. After that, the current view is ticked if it
        // implements IUpdatable.
        m_stateMachine?.Update();
        (currentView as Abstract.FSM.IUpdatable)?.Update();
    }

    /// <summary>
    /// Change between available states of the state machine
    /// </summary>
    /// <param name="menustate">Reference to the enum for state values</param>
    /// <param name="open">When Start state is open or when is close</param>
    public void OpenMenuRefactor(GameplayMenuState menustate, bool open = true, OpenMenu.Packet menuPacket = null, Action OnReadyCallback = null)
    {
       
      
        // Overwritten on every call, with null when no packet is passed.
        m_currMenuPacket = menuPacket;
       
        // The ready callback is wired only when one is supplied: to the entry animation on open,
        // to the exit animation on close. Both handlers clear themselves after one run. A call
        // without a callback leaves any earlier wiring in place.
        if (OnReadyCallback != null)
        {
            if (open)
            {
                m_normalMenuView.OnEntryAnimationComplete = OnEnterAnimationComplete;
                OnEnterAnimationCompleteEvent = OnReadyCallback;
            }
            else
            {
                m_normalMenuView.OnExitAnimationComplete = OnEnterAnimationExit;
                OnEnterAnimationExitEvent = OnReadyCallback;
            }
        }

        // Changes only on open, so after a close it still names the last screen that was opened.
        if (open)
            currentMenuState = menustate;
        switch (menustate)
        {
            case GameplayMenuState.Normal:

                // Opening Normal sets both current-view fields. Closing it clears m_currViewState
                // first, then MenuTriggerExitNormal exits currentView, or raises OnMenuTriggerExit
                // if no view is open.
                if (open)
                {

                    m_normalMenuView.TopPanel.AllowHeartBeat(true);
                    helperSwitcher.SwitchHelper(HelpersSwitcher.HelperState.NormalMenu);
                    PlayEntrySFX();
                    normalStateReference.OnEnter();
                    currentView = normalStateReference;
                    m_currViewState = normalStateReference;
                }
                else
                {
                    m_currViewState = null;
                    PlayExitSFX();
                    MenuTriggerExitNormal();
                    helperSwitcher.TurnAllOff();
                    m_normalMenuView.TopPanel.AllowHeartBeat(false);


                }
                break;

            case GameplayMenuState.OptionsMenu:

                // Opening options sets only currentView. m_currViewState keeps whatever it held,
                // so SetInputs and MenuEvents still go to that state.
                if (open)
                {
                    PlayEntrySFX();
                    helperSwitcher.SwitchHelper(HelpersSwitcher.HelperState.Options);
                    currentView = optionsMenuStateReference;
                    optionsMenuStateReference.OnEnter();

                }
                else
                {
                    m_currViewState = null;
                    PlayExitSFX();
                    MenuTriggerExitNormal();
                    helperSwitcher.TurnAllOff();
                    OnEnterAnimationExitEvent?.Invoke();


                }
                break;
            case GameplayMenuState.InteractuableZoom:

                // Reuses the normal state as a puzzle-zoom inventory. Item use on the world and
                // auto-drop are turned on before OnEnter, so the state starts with them already
                // set.
                if (open)
                {
                    helperSwitcher.SwitchHelper(HelpersSwitcher.HelperState.InteractiveZoom);
                    PlayEntrySFX();
                    currentView = normalStateReference;
                    m_currViewState = normalStateReference;

                    normalStateReference.isPuzzleZoomMenu = true;
                    normalStateReference.EnableUseItemOnWorld(true);
                    normalStateReference.SetUsingItemAutoDrop(true);
                    normalStateReference.OnEnter();
                }
                else
                {
                    // Closing turns world use off and drops the grab-usable callback, but leaves
                    // isPuzzleZoomMenu and auto-drop as they were. It also cleans up any
                    // description text on screen.
                    PlayExitSFX();
                    m_currViewState = null;
                    normalStateReference.EnableUseItemOnWorld(false);
                    normalStateReference.OnGrabUsableItemEvent = null;

                    MenuTriggerExitNormal();
                    descriptionTextManager.currentText?.CleanUp();
                    helperSwitcher.TurnAllOff();
                    m_normalMenuView.TopPanel.AllowHeartBeat(false);

                }
                break;

            case GameplayMenuState.GrabObject:


                // Only a GrabItemPacket opens this screen. For any other packet the case just
                // turns helpers off when closing.
                if (menuPacket is FlowDirector.Nodes.Gameplay.Menu.MenuGrabItem.GrabItemPacket grabpacket)
                {
                  
                    if (open)
                    {
                        TS.Items.CollectableGuiItem grabItem = null;
                        // The forced path scans the files list for base ID "Archive_Map". The loop
                        // does not break, so the last match wins, and no match leaves grabItem
                        // null.
                        if (grabpacket.forceOpenGrabbedItemOnInventory)
                        {
                            foreach(var f in m_MenuData.files)
                            {
                                if(f.ItemBaseId=="Archive_Map")
                                {
                                    grabItem = f;
                                }
                            }
                        }
                        else {
                            grabItem = GetGuiItemFromItemBaseID(grabpacket.itemID, grabpacket.itemOnSceneID);
                        }
                       
                        // When no item can be built, the screen is skipped and the packet's
                        // OnUserGetItem runs right away.
                        if (grabItem==null)
                        {
                            grabpacket?.OnUserGetItem.Invoke();
                        }
                        else
                        {
                            helperSwitcher.TurnAllOff();
                            m_sfxManager.PlaySFX("MenuEntry");
                            currentView = grabItemStateReference;
                            SetMenuBlur(true);
                            m_currentGrabbedObject = grabItem;
                            var itemPacket = grabpacket;
                            // Captures the built item and the packet. CloseGrabItemMenu runs this:
                            // it removes the blur, adds the item to the inventory if autoAddItem
                            // is set, clears the grab fields, exits the state, and finally calls
                            // OnUserGetItem.
                            ActionToCallOnGrabItemClose = () =>
                            {
                                SetMenuBlur(false);
                                if (itemPacket.autoAddItem)
                                    m_gameplayManager.AddItemToInventory(grabItem.GetBaseItem(), grabItem.GetSaveData());
                                m_sfxManager.PlaySFX("MenuExit");
                                currentView = null;
                                m_currentGrabbedObject = null;
                                helperSwitcher.TurnAllOff();
                                grabItemStateReference.OnExit();
                                itemPacket?.OnUserGetItem.Invoke();
                            };
                            grabItemStateReference.OnEnter();
                        }
                    }
                    else
                    {
                        helperSwitcher.TurnAllOff();
                    }

                }
                // Runs on every close of this case, whatever packet was passed.
                if (!open) { helperSwitcher.TurnAllOff(); }

                break;
            case GameplayMenuState.GrabInitialObject:
                // Only an initial-grab packet opens this screen. There is no close branch; closing
                // goes through CloseGrabItemMenu and the stored lambda.
                if (menuPacket is FlowDirector.Nodes.Gameplay.Menu.MenuInitialGrabItem.Packet initGrabpacket) 
                { 
                   
              
                    if (open)
                    {
                        var grabItem = GetGuiItemFromItemBaseID(initGrabpacket.itemID);
                        if (grabItem == null)
                        {
                            initGrabpacket?.OnUserGetItem.Invoke();
                            return;
                        }
                        else
                        {
                            helperSwitcher.SwitchHelper(HelpersSwitcher.HelperState.ExaminateInit);
                            m_sfxManager.PlaySFX("MenuEntry");
                            currentView = grabInitialItemStateReference;
                            SetMenuBlur(true);
                            m_currentGrabbedObject = grabItem;
                            grabInitialItemStateReference.Packet = initGrabpacket;
                            ActionToCallOnGrabItemClose = () =>
                            {
                                SetMenuBlur(false);
                                if (initGrabpacket.autoAddItem)
                                {
                                    // With autoAddItem set, the close looks up the fixed base ID
                                    // "TwinsPhotography" again and adds that item, replacing the
                                    // captured grabItem.
                                    grabItem = GetGuiItemFromItemBaseID("TwinsPhotography");
                                    m_gameplayManager.AddItemToInventory(grabItem.GetBaseItem(), grabItem.GetSaveData());
                                }
                                m_sfxManager.PlaySFX("MenuExit");
                                currentView = null;
                                m_currentGrabbedObject = null;
                                grabInitialItemStateReference.OnExit();
                                initGrabpacket?.OnUserGetItem.Invoke();
                            };
                        }
                        // Reached only when an item was found, since the not-found branch has
                        // already returned.
                        grabInitialItemStateReference.OnEnter();
                    }
                   
                }

                break;
           
        case GameplayMenuState.Commentary:

                // Opening needs a ConversationPacket. Whatever screen is open is exited first,
                // then the commentary state is entered and the dialogue is loaded, starting
                // immediately with the typewriter effect.
                if (menuPacket is ActorConversation.ConversationPacket conversationPacket)
                {
                    if (open)
                    {
                        helperSwitcher.SwitchHelper(HelpersSwitcher.HelperState.Commentary);
                        MenuTriggerExitNormal();
                        commentaryStateReference.OnEnter();
                        
                        SetDialog(conversationPacket.ConversationId, true, true);
                        ActionToCallOnCommentaryClose = conversationPacket.OnConversationDone;
                        currentView = commentaryStateReference;
                    }
                    
                }
                // The close path runs for any packet: helpers off, current view exited, commentary
                // state exited.
                if (!open)
                {
                    helperSwitcher.TurnAllOff();
                    MenuTriggerExitNormal();
                    commentaryStateReference.OnExit();
                }

                break;
            case GameplayMenuState.SaveMenu:
                // When the packet is not an OpenSaveMenuPacket, pk is null. Both buttons then
                // still exit the save state, and the null-conditional skips the packet callback.
                // SendPacket opens this screen with a null packet.
                if (open)
                {
                    currentView = saveScreenStateReference;
                    var pk = menuPacket as OpenSaveMenuPacket;
                    saveScreenStateReference.OnUserSaveCancel = () =>
                    {
                        saveScreenStateReference.OnExit();
                        pk?.OnUserSaveCancel();
                    };
                    saveScreenStateReference.OnUserSaveAccepted = () => {
                        saveScreenStateReference.OnExit();
                        pk?.OnUserSaveOK();
                    };
                    saveScreenStateReference.OnEnter();


                }
            
                break;
            case GameplayMenuState.Hidden:
                break;
        }
    }

    void PlayEntrySFX()
    {
        // Goes through the SFX proxy singleton, while the grab screens play the same cue names
        // through m_sfxManager.
        SFXManagerProxy.Instance.PlaySFX("MenuEntry");
    }
    void PlayExitSFX()
    {
        SFXManagerProxy.Instance.PlaySFX("MenuExit");
    }

    /// <summary>
    /// Runs the stored entry callback once, then unhooks both the callback and the view's handler
    /// so a later animation does not call it again.
    /// </summary>
    void OnEnterAnimationComplete()
    {
        OnEnterAnimationCompleteEvent?.Invoke();
        OnEnterAnimationCompleteEvent = null;
        m_normalMenuView.OnEntryAnimationComplete = null;
    }

    void OnEnterAnimationExit()
    {
        OnEnterAnimationExitEvent?.Invoke();
        OnEnterAnimationExitEvent = null;
        m_normalMenuView.OnExitAnimationComplete = null;
    }

    public void SetMenuData(UserDataManager userDataManager, InteractuableManager interactuableManager)
    {

    }

    /// <summary>
    /// Active the blur for change the background scene
    /// </summary>
    /// <param name="set">set to true activates the blur and set to false desactivates it</param>
    public void SetMenuBlur(bool set)
    {

      
        // Only two camera profiles are used: true picks MenuBlur, and false always returns to
        // NormalGameplay, whatever profile was active before.
        if (set)
        {
            m_cameraManager.SetCameraProfile(GameplayCameraManager.CameraEffects.MenuBlur);
        }
        else
        {
            m_cameraManager.SetCameraProfile(GameplayCameraManager.CameraEffects.NormalGameplay);
        }

    }

    public void SetMenuGrabedItem(TS.Items.CollectableGuiItem grabbedObject)
    {
        m_currentGrabbedObject = grabbedObject;
    }

    /// <summary>
    /// Raises only the exit event, without the StatelessManagerEvents packet that
    /// UserTryToCloseMenu sends first.
    /// </summary>
    void InternalCloseMenu()
    {
        OnMenuTriggerExit?.Invoke();
    }

    public Texture2D GetDefaultMousePointer()
    {
        return m_defaultCursor;
    }

    /// <summary>
    /// Only looks up the commentary for the current scene. The subtitle index is not reset, so
    /// RequestSubtitle continues from where the previous subtitles stopped.
    /// </summary>
    public void SetSubtitle(string commentaryID)
    {
        var currScene = m_gameplayManager.GetCurrentSceneID();

        m_commentary = m_gameplayManager.GetSceneCommentary(commentaryID, currScene);
    }



    public void SetDialog(string commentaryID, bool instantPlay, bool showTypewriter)
    {
        var currScene = m_gameplayManager.GetCurrentSceneID();

        m_commentary = m_gameplayManager.GetSceneCommentary(commentaryID, currScene);

        
        var commentList = new List<BaseSceneCommentary>();
        // An unknown ID falls back to a single default line, so the code below always has at least
        // one line to index.
        if (m_commentary == null)
        {
            Debug.LogWarning("Commentary not founded, please check that the ID given is correct or exists");
            commentList.Add(BaseSceneCommentary.Default);

        }
        else
            commentList = m_gameplayManager.GetCommentary(commentaryId: m_commentary.CommentaryID);



        Sprite leftSprite = null;
        Sprite rightSprite = null;
        var sprites = new List<Sprite>();
        // The first left-aligned line and the first right-aligned line set the default portraits.
        // A side with no lines stays null. The list always holds two entries, left then right.
        foreach (var comm in commentList)
        {

            if (comm.Align == AlignEnum.Left && leftSprite == null)
            {
                leftSprite = m_gameplayManager.GetSceneData().GetCharacterPortrait(comm.Character, comm.Expression);
            }
            if (comm.Align == AlignEnum.Right && rightSprite == null)
            {
                rightSprite = m_gameplayManager.GetSceneData().GetCharacterPortrait(comm.Character, comm.Expression);
            }
        }
        sprites.Add(leftSprite);
        sprites.Add(rightSprite);

        commentaryStateReference.SetDefaultSprites(sprites);

        // Without instantPlay, only the portraits are prepared and no line is shown.
        if (instantPlay)
        {
            bool showPortraint;
            if (m_commentary == null)
                showPortraint = true;
            else
                showPortraint = m_commentary.showPortraits;
            var align = commentList[0].Align;
            commentaryStateReference.EnableCharacterPortraits(showPortraint, align);

            // With one line, index 0 counts as last right away. The index is reset to 0 here, so
            // a dialogue opened before the last one closed starts from its first line.
            m_currCommentaryIndex = 0;
            // With three lines: index 0 gives 0 >= 2, which is false, so the first line is not
            // marked last.
            bool lastText = (m_currCommentaryIndex >= commentList.Count - 1);
            commentaryStateReference.SetData(commentList[m_currCommentaryIndex], lastText, showTypewriter);

            // Music is ducked when the commentary shows portraits or asks for reduced background
            // music. The check on the music manager uses Unity's object truth test. A missing
            // commentary never ducks.
            if(m_commentary!=null)
            if(m_commentary.showPortraits|| m_commentary.reduceBackgroundMusic)
                if(m_managerRefs.musicManager)
            {
               m_managerRefs.musicManager.SetMusicDucking(true);
            }

        }
        
    }

    /// <summary>
    /// Advances the dialogue by one line. A press while text is still typing skips to the full text
    /// and still moves on to the next line in the same call.
    /// </summary>
    public void RequestDisplayDialog()
    {
        if (m_commentary == null)
        {
            Debug.LogWarning("commentary null, please set a dialog first");
            CloseCommentaryMenu();
            return;

        }

        if (commentaryStateReference.isPlayingText())
        {
            commentaryStateReference.SkipText();
 
        }
        commentaryStateReference.PlayNextLineSFX();
        // With three lines, successive calls move the index to 1 (not last), then 2 (last, since 2
        // >= 2), then 3, which is past the end and closes the menu.
        m_currCommentaryIndex++;


        // The list is fetched again by CommentaryID on every call, rather than cached from
        // SetDialog.
        var commentList = m_gameplayManager.GetCommentary(commentaryId: m_commentary.CommentaryID);

        if (m_currCommentaryIndex < commentList.Count)
        {
            AlignEnum align = commentList[m_currCommentaryIndex].Align;
            BaseSceneCommentary commentInstance = commentList[m_currCommentaryIndex];
            CharacterEnum character = commentInstance.Character;
            ExpressionEnum expression = commentInstance.Expression;
            Sprite portrait = m_gameplayManager.GetSceneData().GetCharacterPortrait(character, expression);
            bool lastText = (m_currCommentaryIndex >= commentList.Count - 1);
            commentaryStateReference.ChangeCharacterPortrait(portrait, align);
            commentaryStateReference.SetData(commentInstance, lastText, true);
            commentaryStateReference.RaiseCommentaryTextEnd();
        }
        else
        {
            CloseCommentaryMenu();
        }
    }
    /// <summary>
    /// Shows the line at the subtitle index as centered description text. The index advances even
    /// past the end of the list, so later calls show nothing until a scene exit resets it.
    /// </summary>
    public void RequestSubtitle()
    {
        var text = "Default";
        if (m_commentary == null)
        {
            Debug.LogWarning("no commentary added, cant display subs");
            return;
        }



        var commentList = m_gameplayManager.GetCommentary(commentaryId: m_commentary.CommentaryID);

        if (m_currSubtitleIndex < commentList.Count)
        {
            AlignEnum align = commentList[m_currSubtitleIndex].Align;
           
            BaseSceneCommentary commentInstance = commentList[m_currSubtitleIndex];
            CharacterEnum character = commentInstance.Character;
            ExpressionEnum expression = commentInstance.Expression;
            Sprite portrait = m_gameplayManager.GetSceneData().GetCharacterPortrait(character, expression);
            
            text = commentInstance.Text;
            bool lastText = (m_currCommentaryIndex >= commentList.Count - 1);

          descriptionTextManager.CreateText(text, TextAlignment.Center, true, null,2,false);
        }
        m_currSubtitleIndex++;
    }

    public void CloseCommentaryMenu()
    {

        // Closes through the InteractuableZoom close path rather than the Commentary one. That
        // plays the exit sound, turns world item use off, exits the current view and cleans up
        // description text.
        OpenMenuRefactor(GameplayMenuState.InteractuableZoom, false);
        m_currCommentaryIndex = 0;

        // The callback runs after the menu is closed and the index is reset, and it is cleared so
        // it fires once. Music ducking is turned off afterwards.
        ActionToCallOnCommentaryClose?.Invoke();
        ActionToCallOnCommentaryClose = null;
        m_musicManager?.SetMusicDucking(false);

    }

    public void CloseGrabItemMenu()
    {
        
        // Does nothing when no grab screen stored a callback. Clearing it means a second call is a
        // no-op.
        ActionToCallOnGrabItemClose?.Invoke();
        ActionToCallOnGrabItemClose = null;
        
       
    }


    /// <summary>
    /// Both items must name each other: itemA's mix ID must equal itemB's interactable ID, and the
    /// reverse. The result's base ID is taken from itemA. The direct casts throw if either base
    /// item is not a CollectableItem.
    /// </summary>
    protected virtual void OnMergeItemsRequest(TS.Items.CollectableGuiItem itemA, TS.Items.CollectableGuiItem itemB, System.Action<bool, TS.Items.CollectableGuiItem> callBack)
    {
        bool isAValidForB = ((CollectableItem)itemA.GetBaseItem()).InteractuableToMixID == itemB.GetBaseItem().interactableID;
        bool isBValidForA = ((CollectableItem)itemB.GetBaseItem()).InteractuableToMixID == itemA.GetBaseItem().interactableID;

        if (isAValidForB && isBValidForA)
        {
            var itemToMixToInstantiate = (CollectableItem)m_gameplayManager.GetItemBase(((CollectableItem)itemA.GetBaseItem()).InteractuableOnMixID);
            // A missing result base falls through to a failed callback with null, the same as a
            // mismatched pair.
            if (itemToMixToInstantiate != null)
            {
                var saveData = itemToMixToInstantiate.GenerateSaveData();
                var newItemBase = new CollectableGuiItem(itemToMixToInstantiate, saveData);
                OnMergedItems(itemA, itemB, newItemBase);
                callBack(true, newItemBase);
                return;
            }
        }
        callBack(false, null);
    }

    /// <summary>
    /// Builds a menu item from a base ID. When a scene item ID is given and found, the scene item's
    /// own ItemID replaces the itemID argument. A scene ID that is not found logs an error and
    /// falls back to the argument.
    /// </summary>
    private CollectableGuiItem GetGuiItemFromItemBaseID(string itemID, string itemOnSceneID=null)
    {
       
        CollectableBase item=null;
        InteractableGameplayItemInfo itemLink=null;
        if (!string.IsNullOrEmpty(itemOnSceneID))
        {
            itemLink = m_interactuableManager.GetInteractuableOfType<InteractableGameplayItemInfo>(itemOnSceneID);
            if (itemLink == null)
            {
                Debug.LogError("itemlink not found");
            }
        }
       
        if (itemLink!=null)
        {
           itemID = itemLink.ItemID;
        }
        var grabbedObject = m_gameplayManager.GetItemBase(itemID) as CollectableItem;
        CollectableSaveData data = null;
        string newAcessFileId = null;
        if (grabbedObject == null)
        {
            Debug.LogError("Item not found id: " + itemID);
            return null;
        }
        // Items and resources get a fresh copy of the base. A stackable item takes the scene
        // quantity only when it is above 0, so a quantity of 0 keeps the base amount.
        if (grabbedObject.itemType == CollectableItem.ItemType.Item || grabbedObject.itemType == CollectableItem.ItemType.Resources)
        {

            item = new CollectableItem(grabbedObject);
            if (itemLink!=null && (item as CollectableItem).IsStackeable)
            {
                if (itemLink.Quantity > 0)
                {
                    (item as CollectableItem).Amount = itemLink.Quantity;
                }
            }
            data = ((CollectableItem)item).GenerateSaveData();

            var wpn = item as CollectableItem;
            if(wpn!=null)
            if(wpn.IsWeapon)
            {
                // For weapons the scene quantity is stored as loaded ammo rounds, with no check
                // for 0.
                if (itemLink != null)
                    ((CollectableItemSaveData)data).WeaponAmmoRounds = itemLink.Quantity;


            }

        }
        else if (grabbedObject.itemType == CollectableItem.ItemType.Archives)
        {
            var archItem = grabbedObject;
            // An archive folder reuses the user's existing save data for it when there is one, and
            // otherwise starts new save data. A scene part not yet in the folder is added and
            // reported through NewlyAddedFolderItem.
            if (archItem.IsArchiveFolder())
            {
                CollectableItemSaveData baseArchiveData = null;
                var idData = (m_userDataManager.GetInventoryItemOfType(itemID)) as CollectableItemSaveData;
                if (idData == null)
                    baseArchiveData = archItem.GenerateSaveData() as CollectableItemSaveData;
                else
                    baseArchiveData = idData;

                if (itemLink != null && !baseArchiveData.FoundedArchiveFolderParts.Contains(itemLink.FolderArchiveFile))
                {
                    baseArchiveData.FoundedArchiveFolderParts.Add(itemLink.FolderArchiveFile);
                    newAcessFileId = itemLink.FolderArchiveFile;
                }

                data = baseArchiveData;

            }
            else
            {
                data = archItem.GenerateSaveData();
            }

            item = archItem;
        }

        return new CollectableGuiItem((CollectableItem)item, data) {NewlyAddedFolderItem=newAcessFileId };
    }

    /// <summary>
    /// Removes both source items by their save data, then adds the merged item with its own save
    /// data.
    /// </summary>
    void OnMergedItems(TS.Items.CollectableGuiItem itemA, TS.Items.CollectableGuiItem itemB, TS.Items.CollectableGuiItem itemMerged)
    {
        m_userDataManager.RemoveItem(itemA.GetSaveData());
        m_userDataManager.RemoveItem(itemB.GetSaveData());
        m_gameplayManager.AddItemToInventory(itemMerged.ItemBase, itemMerged.GetItemSaveData());
    }

    public bool RemoveItemFromInventory(string itemSavedUID, int ammout = 1, bool keepItemOnWorld = false)
    {
        return m_gameplayManager.RemoveItemFromInventory(itemSavedUID, ammout, keepItemOnWorld);
    }

 
    private System.Action<UserInputManager.UserAction, object> m_userActionEvent;
    public System.Action<UserInputManager.UserAction, object> UserActionEvent { get { return m_userActionEvent; } set { m_userActionEvent = value; } }

    /// <summary>
    /// Relays every input action from the input manager to this manager's subscribers.
    /// </summary>
    void OnUserActionEvent(UserInputManager.UserAction userAction, object payload)
    {
        UserActionEvent?.Invoke(userAction, payload);
    }

    /// <summary>
    /// Sends the close request as a stateless packet first, then raises the exit event.
    /// </summary>
    public void UserTryToCloseMenu()
    {
        var packet = new MenuManagerActionPacket()
        {
            actionType = MenuManagerActionPacket.ActionTypes.OnUserTriggerExitMenu
        };
        StatelessManagerEvents?.Invoke(packet);
        OnMenuTriggerExit?.Invoke();
    }




      
    /// <summary>
    /// Equipping first unequips whatever is in the slot; unequipping skips that step. The menu
    /// state updates only when the scene manager reports success.
    /// </summary>
    public void OnGuiEquipWeapon(bool equip, TS.Items.CollectableGuiItem weaponEquipped)
    {
        if(equip) UnEquipCurrentWeapon();
       
        if (m_gameplayManager.EquipWeapon(equip, weaponEquipped.GetSaveData()))
        {
            normalStateReference.EquipItem(equip, weaponEquipped.ItemId);
        }
    }

    private void UnEquipCurrentWeapon()
    {
        // The current weapon is read before unequipping so its unique ID is still at hand for the
        // menu update.
        var currSlotWeapon = m_userDataManager.GetCurrentEquippedWeapon();

        if (m_gameplayManager.UnEquipCurrentWeapon())
        {
            normalStateReference.EquipItem(false, currSlotWeapon.CollectableUniqueId);
        }
    }


    /// <summary>
    /// With no view open, this becomes a request to leave the menu. Otherwise it only exits the
    /// open view and clears currentView, leaving m_currViewState as it was.
    /// </summary>
    public void MenuTriggerExitNormal()
    {
        if (currentView == null)
        {
            OnMenuTriggerExit?.Invoke();
        }
        else
        {
            currentView.OnExit();
            currentView = null;
        }
    }
    /// <summary>
    /// Base type for the packets that SendPacket dispatches by runtime type.
    /// </summary>
    public class MenuManagerPacket : TSManagerPacket
    {
    }
    public class UnselectCurrentPointer : MenuManagerPacket
    {
        public bool isCorrect;
    }
    public class DescriptionTextPacket : MenuManagerPacket
    {
        public string CommentaryID;
        public bool isGeneralCommentary;
        public TextAlignment Align;
        public bool dontCloseOnMenuClose;
    }
    public class SetInputs : MenuManagerPacket
    {
        public bool setTo;
    }
    public class MouseOverInOutPacket : MenuManagerPacket
    {
        public enum MouseState
        {
            In,
            Out
        }
        public GameplayMenuManager.MouseOverInOutPacket.MouseState mouseState;
        public GameplayMenuFakeCursor.PointerType pointerType;
        public MouseOverInOutPacket(MouseState state, GameplayMenuFakeCursor.PointerType pointerType)
        {
            this.mouseState = state;
            this.pointerType = pointerType;

        }

     
    }
    public class AddRemoveItem : MenuManagerPacket
    {
        public  bool AddItem;
        public string itemGenericID;
        public string itemSavedUID;
        /// <summary>
        /// Defaults to 1 item. SendPacket has no branch of its own for this packet, so it reaches
        /// the current state through MenuEvents.
        /// </summary>
        public int itemAmmount = 1;
        public bool putItemOnWorld;
    }
    public class ShowSaveWindow : MenuManagerPacket
    {
    }

    /// <summary>
    /// Dispatches in this order: description text returns at once, mouse-over packets go only to
    /// the normal state, SetInputs returns after forwarding, save-window packets open the save
    /// menu, and anything else goes to m_currViewState.
    /// </summary>
    public void SendPacket(MenuManagerPacket packet)
    {
        var pack = packet as DescriptionTextPacket;
        if (pack != null)
        {

            var com = m_gameplayManager.GetCommentary(pack.CommentaryID);

          
            // Only the first line of the commentary is shown, so the list must hold at least one
            // line. An empty list throws ArgumentOutOfRangeException.
            BaseSceneCommentary text = com[0];
            descriptionTextManager.CreateText(text.Text, pack.Align, pack.dontCloseOnMenuClose, null, 2, true);
            return;
        }

        var ourOverPacket = packet as MouseOverInOutPacket;

        if (ourOverPacket != null)
        {
            // Mouse-over packets are dropped when the normal state is not the current view, and
            // they never reach MenuEvents.
            if (currentView==normalStateReference)
            {
                normalStateReference.ExternalMouseOverPacket(ourOverPacket);
            }
        }
        else
        {

            var ourInput = packet as SetInputs;

            if (ourInput!=null)
            {
                InputEnabled = ourInput.setTo;

                // The new input flag is forwarded only when a state is set. Options, grab,
                // commentary and save screens do not set m_currViewState.
                m_currViewState?.SetInputs(InputEnabled);
                return;
            }
            if(packet is ShowSaveWindow)
            {
                // No packet is passed, so the save screen's buttons only exit it. The packet's
                // Callback becomes the entry-animation ready callback.
                OpenMenuRefactor(GameplayMenuManager.GameplayMenuState.SaveMenu, true,null,packet.Callback);
            }
            else
            {
                m_currViewState?.MenuEvents(packet);
            }
        }
      

    }

    public List<BaseSceneCommentary> GetCommentary(string commId)
    {
        return m_gameplayManager.GetCommentary(commId);
    }

    public GameplaySceneManager.ItemTextData GetItemCommentary(string itemId, string commentary, int page = 0)
    {
        return m_gameplayManager.GetItemCommentary(itemId, commentary, page);
    }

    public ConsolidatedLocalizedText GetItemObsText(string itemObsText)
    {
        return m_gameplayManager.GetItemObsText(itemObsText);
    }

    /// <summary>
    /// Used on nearly every open and close to switch helper states or turn them all off.
    /// </summary>
    public HelpersSwitcher helperSwitcher;
    public GuiFxManager guiFxManager;

    /// <summary>
    /// Adds the item's heal amount through the scene manager, then refreshes the normal state's
    /// health display.
    /// </summary>
    public void RequestHealPlayerWithObject(CollectableGuiItem collectableGuiItem)
    {
        int amount = collectableGuiItem.HealAmount;
        m_gameplayManager.UpdateMainPlayerHealth(amount);
        UpdateHealData();
    }

    FlowDirector.Nodes.Gameplay.Menu.OpenMenu.Packet m_currMenuPacket = null;
    private GameplayCameraManager m_cameraManager;
    public void UpdateHealData()
    {
       
        normalStateReference.UpdateHealth();
    }

    public bool IsMouseInput()
    {
        // Reads the last active controller from Rewired. Only a mouse counts as mouse input.
        // Keyboard, joystick, custom and no controller all return false.
        if (m_userInputManager.player.controllers.GetLastActiveController() is Rewired.Controller lastController)
        {

            switch (lastController.type)
            {
                case Rewired.ControllerType.Keyboard:
                    return false;
                case Rewired.ControllerType.Mouse:
                    return true;
                case Rewired.ControllerType.Joystick:
                    return false;
                case Rewired.ControllerType.Custom:
                    return false;
            }
            return false;
        }
       else
        return false;
    }

    /// <summary>
    /// Returns null when the scene manager adds nothing. Otherwise it pairs the returned save data
    /// with the base item looked up by its CollectableId.
    /// </summary>
    public CollectableGuiItem AddItemFromWorld(string packetItemSavedUid)
    {
        var item = m_gameplayManager.AddItemToInventoryFromWorld(packetItemSavedUid);
        if (item == null)
            return null;
        else
            return new CollectableGuiItem(m_gameplayManager.GetItemBase(item.CollectableId) as CollectableItem, item);
    }

    public void LoadNewSave(string saveSlot)
    {

        // Raises the load request with the chosen slot name for subscribers to handle.
        OnLoadFromSaveSlot?.Invoke(saveSlot);



    }

    public void SetSlotSelected(string slotToSave, Action<bool> OnSaveFromSlotComplete)
    {
        PersistentData.SetSaveSlotSelected(slotToSave, OnSaveFromSlotComplete);
    }

    public bool ReloadWeaponWithAmmo(CollectableGuiItem weapon, CollectableGuiItem ammo)
    {
        var help = weapon.WeaponHelper;
        // The weapon must be a weapon, and the ammo's base ID must match the weapon's ammo ID,
        // before the user data manager performs the reload.
        if (!help.isWeapon || help.ammoID != ammo.ItemBaseId )
            return false;



        return m_userDataManager.ReloadWeaponWithAmmo(weapon, ammo);
    }

    public Abstract.FSM.FSMBehaviour GetView(GameplayMenuState menuState)
    {
        // Only three screens map to a state; every other value returns null.
        if (menuState == GameplayMenuState.OptionsMenu)
            return optionsMenuStateReference;
        if (menuState == GameplayMenuState.Commentary)
            return commentaryStateReference;
        // The puzzle zoom shows the normal inventory state.
        if (menuState == GameplayMenuState.InteractuableZoom)
            return normalStateReference;

        return null;
    }

    public LanguagesEnum GetCurrentLang()
    {
        // Falls back to English when the user data manager is missing, using Unity's object truth
        // test.
        if(m_userDataManager)
        return m_userDataManager.GetCurrentLanguage();
        else
            return LanguagesEnum.EN;   
    }

    /// <summary>
    /// Closes the options screen without sounds or MenuTriggerExitNormal. currentView keeps
    /// pointing at the options state.
    /// </summary>
    public void ForceOptionsMenuCLose()
    {
        m_currViewState = null;
        helperSwitcher.TurnAllOff();
        optionsMenuStateReference.OnExit();

    }


    /// <summary>
    /// Raised only by UserTryToCloseMenu in this class.
    /// </summary>
    public System.Action<GameplayMenuManager.MenuManagerActionPacket> StatelessManagerEvents;
    /// <summary>
    /// The screen from the most recent open call, written by OpenMenuRefactor.
    /// </summary>
    public GameplayMenuState currentMenuState;
    [Tooltip("fake blur used on older platforms")]
    public GameObject FakeBlurBackground;
    public System.Action UserTryToMoveMainMenu;

}
