/*
 * Shared base for gameplay menu states. The constructor copies manager references out of a
 * MenuBaseRefs built from ManagerRefs. OnEnter subscribes to user actions and the menu's
 * trigger-exit event and hands the menu the user data and interactable managers, and OnExit undoes
 * both. Subclasses react to input by overriding OnUserActionEvent; by default, leaving the menu
 * trigger sends CloseOptionMenu to the owner.
 */
using UnityEngine;
using Abstract.FSM;

public abstract class GameplayState_MenuBase : FSMBehaviour
{
    protected GameplayMenuManager m_gameplayMenuManager;
    protected UserInputManager m_userInputManager;
    protected UserDataManager m_userDataManager;
    protected InteractuableManager m_interactuableManager;
    protected HintableManager m_hintableManager;
    protected GameplayCameraManager m_cameraManager;
    protected ILoadingScreenSceneManager m_loadingScreenSceneManager;
    protected GameplayEntranceManager m_entraceManager;
    protected IGameplaySceneManager m_gameplaySceneManager;
    public GameplayState_MenuBase(MenuBaseRefs menuBaseRefs, FSMState owner) : base(owner)
    {
        m_gameplayMenuManager = menuBaseRefs.m_gameplayMenuManager;
        m_userInputManager = menuBaseRefs.m_userInputManager;
        m_userDataManager = menuBaseRefs.m_userDataManager;
        m_interactuableManager = menuBaseRefs.m_interactuableManager;
        m_hintableManager = menuBaseRefs.m_hintableManager;
        m_cameraManager = menuBaseRefs.m_cameraManager;
        m_loadingScreenSceneManager = menuBaseRefs.m_loadingScreen;
        m_gameplaySceneManager = menuBaseRefs.MGameplaySceneManager;
        m_entraceManager = menuBaseRefs.m_gameplayTransitionManager;
    }

    /// <summary>
    /// Drops every manager reference; OnEnter or OnExit after Destroy would hit a null reference,
    /// so Destroy belongs after the state's last exit.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
        m_gameplayMenuManager = null;
        m_userInputManager = null;
        m_userDataManager = null;
        m_interactuableManager = null;
        m_hintableManager = null;
        m_cameraManager = null;
        m_loadingScreenSceneManager = null;
        m_entraceManager = null;
        m_gameplaySceneManager = null;
    }

    /// <summary>
    /// Each OnEnter adds the handlers again, so it must be paired with one OnExit; two entries in a
    /// row would deliver every user action twice.
    /// </summary>
    public override void OnEnter(string eventID = "None")
    {
        m_userInputManager.UserActionEvent += OnUserActionEvent;
        m_gameplayMenuManager.SetMenuData(m_userDataManager, m_interactuableManager);
        m_gameplayMenuManager.OnMenuTriggerExit += OnMenuTriggerExit;
    }

    public override void OnExit(string eventID = "None")
    {
        // Passing nulls detaches the menu from the data managers before the handlers are removed.
        m_gameplayMenuManager.SetMenuData(null, null);
        m_userInputManager.UserActionEvent -= OnUserActionEvent;
        m_gameplayMenuManager.OnMenuTriggerExit -= OnMenuTriggerExit;
    }

    /// <summary>
    /// Empty by default, so a subclass that does not override it ignores all input while active.
    /// </summary>
    protected virtual void OnUserActionEvent(UserInputManager.UserAction action, object payload) 
    {

    }
    protected virtual void OnMenuTriggerExit()
    {
        GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.CloseOptionMenu.ToString());
    }
    /// <summary>
    /// Gathers the managers a menu state needs from ManagerRefs; the cut-scene and cinematic
    /// managers are kept here but not copied by the base constructor, so subclasses read them from
    /// this object.
    /// </summary>
    public class MenuBaseRefs
    {
        public GameplayMenuManager m_gameplayMenuManager;
        public UserInputManager m_userInputManager;
        public UserDataManager m_userDataManager;
        public InteractuableManager m_interactuableManager;
        public HintableManager m_hintableManager;
        public GameplayCameraManager m_cameraManager;
        public ILoadingScreenSceneManager m_loadingScreen;
        public IGameplaySceneManager MGameplaySceneManager;
        public GameplayEntranceManager m_gameplayTransitionManager;
        public CutSceneManager m_cutSceneManager;
        public CinematicManager m_cinematicManager;

        public MenuBaseRefs(ManagerRefs managerRefs)
        {
            m_gameplayMenuManager = managerRefs.menuManager;
            m_userInputManager = managerRefs.inputManager;
            m_userDataManager = managerRefs.userDataManager;
            m_interactuableManager = managerRefs.interactableManager;
            m_hintableManager = managerRefs.hintableManager;
            m_cameraManager = managerRefs.cameraManager;
            m_loadingScreen = managerRefs.screenLoaderManager;
            MGameplaySceneManager = managerRefs.gameplaySceneManager;
            m_gameplayTransitionManager = managerRefs.entranceManager;
            m_cutSceneManager = managerRefs.cutSceneManager;
            m_cinematicManager = managerRefs.cinematicManager;
        }

    }
}
