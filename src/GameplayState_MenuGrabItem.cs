/*
 * Shows the grab-object menu and leaves this state when the user is done with it. OnEnter builds a
 * grab packet either for the map, when entered through OpenMapWithGrabbableItem, or for the
 * current hintable; the menu calls back through the packet, which closes the menu and sends
 * CloseMenuGrabableItem. OnExit records the hintable as used in the current scene and runs its
 * after action.
 */
using Abstract.FSM;
using TS.Items;

internal class GameplayState_MenuGrabItem : FSMBehaviour
{
	IGameplaySceneManager _mGameplaySceneManager;
	GameplayMenuManager m_menuManager;
	UserInputManager m_userInput;
	UserDataManager m_userDataManager;
	InteractuableManager m_interactuableManager;
	HintableManager m_hintableManager;
	FSMState optionMenuState;
	GameplayCameraManager m_cameraManager;
	string m_currHintableID;
	public HintableBehaviour m_selectedHintable;
	public GameplayState_MenuGrabItem(ManagerRefs managerRefs, FSMState owner) : base(owner)
	{
		_mGameplaySceneManager = managerRefs.gameplaySceneManager;
		m_menuManager = managerRefs.menuManager;
		m_userInput = managerRefs.inputManager;
		m_userDataManager = managerRefs.userDataManager;
		m_interactuableManager = managerRefs.interactableManager;
		m_hintableManager = managerRefs.hintableManager;
		m_cameraManager = managerRefs.cameraManager;
	}

	public override void Destroy()
	{
		base.Destroy();

		_mGameplaySceneManager = null;
		m_menuManager = null;
		m_userInput = null;
		m_userDataManager = null;

		m_interactuableManager = null;
		m_hintableManager = null;
		 optionMenuState = null;
		 m_cameraManager = null;

		m_selectedHintable = null;
	}

	public override void OnEnter(string eventID = "None")
	{
		//Subscribe userInputs
		m_userInput.UserActionEvent += OnUserActionEvent;
		// These defaults serve the hintable case: the item is added automatically and not forced
		// open in the inventory.
		bool autoAddItem = true;
		string itemID = "";
		bool showOnInventory = false;
		// Map case: the item is fixed to Archive_Map, not auto-added but shown on the inventory,
		// and no hintable is read, so the stored hintable ID is empty.
		if (eventID == GameplaySceneManager.GameplayEvents.OpenMapWithGrabbableItem.ToString())
		{
			autoAddItem = false;
			m_currHintableID = "";
			itemID = "Archive_Map";
			showOnInventory = true;
		}
		else
		{
			itemID = "";
			m_currHintableID = m_hintableManager.GetCurrentHintableID();
			m_selectedHintable = m_hintableManager.GetCurrentHintableBehaviour();
		}

		FlowDirector.Nodes.Gameplay.Menu.MenuGrabItem.GrabItemPacket packet = new FlowDirector.Nodes.Gameplay.Menu.MenuGrabItem.GrabItemPacket();
		packet.itemID = itemID;
		// The menu calls OnUserGetItem when the user is done, which closes the menu and sends the
		// closing event.
		packet.OnUserGetItem = OnMenuTriggerExit;
		packet.itemOnSceneID = m_currHintableID;
		packet.autoAddItem = autoAddItem;
		packet.forceOpenGrabbedItemOnInventory = showOnInventory;


		m_menuManager.OpenMenuRefactor(GameplayMenuManager.GameplayMenuState.GrabObject, true, packet);
	}

	public void OnUserAddItem(CollectableGuiItem guiItem)
	{

	}
	public override void OnExit(string eventID = "None")
	{

		//add item to used as interactable
		string currSceneId = _mGameplaySceneManager.GetCurrentSceneID();
		m_userDataManager.AddUsedInteractable(currSceneId, m_currHintableID);
		// The after action runs once and the reference is cleared, so a later map visit does not
		// run it again.
		m_selectedHintable?.TriggerAftertAction();
		m_selectedHintable = null;
		//deSubscribe userInputs
		m_userInput.UserActionEvent -= OnUserActionEvent;
	}


	void OnUserActionEvent(UserInputManager.UserAction action, object payload)
	{
	}

	void OnMenuTriggerExit()
	{
		m_menuManager.OpenMenuRefactor(GameplayMenuManager.GameplayMenuState.GrabObject, false);

		GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.CloseMenuGrabableItem.ToString());

	}
		
	/// <summary>
	/// Runs the hintable's after trigger only when asked, marks the item's base ID as used in the
	/// current scene and adds its base item to the inventory.
	/// </summary>
	private void OnAddNewItem(CollectableGuiItem itemAdded, bool isHintable = false)
	{

		//if hintable, execute ontrigger event
		if (isHintable)
		{
			m_hintableManager.TriggerCurrHintable("after");
		}
		//add item to used as interactable
		string currSceneId = _mGameplaySceneManager.GetCurrentSceneID();
		m_userDataManager.AddUsedInteractable(currSceneId, itemAdded.ItemBaseId);

		_mGameplaySceneManager.AddItemToInventory(itemAdded.GetBaseItem());
	}
}
