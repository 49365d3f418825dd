/*
 * While its FSM state is active, forwards user input actions and menu events to the flow
 * director's current puzzle, and turns the flow director's puzzle exit signal into a
 * PuzzleGoToFreePlay event on the owning state machine. OnEnter subscribes to the three event
 * sources before activating the current puzzle, and OnExit removes the same three handlers. The
 * constructor copies the managers out of the shared ManagerRefs, and Destroy nulls every copied
 * reference.
 */
using Abstract.FSM;
using static SceneDataSO;

public class GameplayState_FlowDirector : FSMBehaviour
{
	PlayerMovementManager m_playerMovementManager;
	private IGameplaySceneManager _mGameplaySceneManager;
	UserDataManager m_userDataManager;
	HintableManager m_hintableManager;
	InteractuableManager m_interactuableManager;
	GameplayEntranceManager m_entranceManager;
	private EnemiesManager m_enemiesManager;
	private UserInputManager m_userInputManager;
	private SceneRequiredComponents m_sceneRequiredComponents;
	private GameplayMenuManager m_menuManager;
	private GameplayCameraManager m_cameraManager;
	private CutSceneManager m_cutSceneManager;
	private FlowDirectorManager m_flowDirectorManager;

	/// <summary>
	/// Each manager is read from ManagerRefs once here, so the handlers below work on these cached
	/// fields.
	/// </summary>
	public GameplayState_FlowDirector(ManagerRefs managerRefs, FSMState owner) : base(owner)
	{
		m_interactuableManager = managerRefs.interactableManager;
		m_entranceManager = managerRefs.entranceManager;
		m_hintableManager = managerRefs.hintableManager;
		m_playerMovementManager = managerRefs.characterManager;
		_mGameplaySceneManager = managerRefs.gameplaySceneManager;
		m_userDataManager = managerRefs.userDataManager;
		 m_enemiesManager = managerRefs.enemiesManager;
		m_userInputManager = managerRefs.inputManager;
		m_sceneRequiredComponents = managerRefs.sceneRequiredComponents;
		m_menuManager = managerRefs.menuManager;
		m_cameraManager = managerRefs.cameraManager;
		m_cutSceneManager = managerRefs.cutSceneManager;
		m_flowDirectorManager = managerRefs.flowDirectorManager;
	}
	public override void Destroy()
	{
		base.Destroy();

		m_interactuableManager = null;
		 m_entranceManager = null;
		 m_hintableManager = null;
		m_playerMovementManager = null;
		_mGameplaySceneManager = null;
		m_userDataManager = null;
		m_enemiesManager = null;

		 m_userInputManager = null;
		 m_sceneRequiredComponents = null;

		 m_menuManager = null;
		 m_cameraManager = null;
		m_cutSceneManager = null;
		m_flowDirectorManager = null;
	}

	public override void OnEnter(string eventID = "None")
	{
		// Subscribing before SetActiveCurrentPuzzle means input, menu and exit events raised as
		// soon as the puzzle becomes active already reach this state's handlers.
		m_userInputManager.UserActionEvent += UserActionEvent;

		m_flowDirectorManager.puzzleExitEvent += PuzzleExitEvent;

		m_menuManager.StatelessManagerEvents += MenuManagerEvents;

		m_flowDirectorManager.SetActiveCurrentPuzzle();
	}

	public override void OnExit(string eventID = "None")
	{
		// Removes exactly the handlers added in OnEnter; skipping this would leave them attached,
		// and a later OnEnter would add them again so each event would be forwarded twice.
		m_userInputManager.UserActionEvent -= UserActionEvent;

		m_menuManager.StatelessManagerEvents -= MenuManagerEvents;

		m_flowDirectorManager.puzzleExitEvent -= PuzzleExitEvent;
	}

	private void PuzzleExitEvent()
	{
		// The owning machine is told to switch by the event enum's name as a string, which is the
		// form SendEvent takes throughout these states.
		GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.PuzzleGoToFreePlay.ToString());
	}

	private void UserActionEvent(UserInputManager.UserAction userAction , object payload)
	{
		// The payload is passed on unchanged; only the flow director interprets it for the active
		// puzzle.
		m_flowDirectorManager.TriggerUserActionOnCurrentPuzzle(userAction, payload);
	}

	private void MenuManagerEvents(object menuEvent)
	{
		m_flowDirectorManager.TriggerGameActionOnCurrentActivePuzzle(menuEvent);
	}

}
