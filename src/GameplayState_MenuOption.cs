/*
 * Drives the pause and options menus on top of GameplayState_MenuBase. On enter it applies the
 * menu blur profile and opens either the options menu, when entered through OpenRealOptionsMenu,
 * or the normal menu, and remembers which one so the closing animation targets the same menu. It
 * also quits through a loading curtain and loads another save slot chosen in the options menu.
 */
using Abstract.FSM;

public class GameplayState_MenuOption : GameplayState_MenuBase
{
	private System.Action UserTryToMoveMainMenu;
	public GameplayMenuManager.GameplayMenuState currentMenuState;
	public GameplayState_MenuOption(MenuBaseRefs menuBaseRefs, FSMState owner) : base(menuBaseRefs, owner)
	{
		// The main menu action is taken from the transition manager once and handed to the menu
		// manager only when the options menu opens.
		UserTryToMoveMainMenu = menuBaseRefs.m_gameplayTransitionManager.MoveToMainMenu;
	}
	public override void OnEnter(string eventID = "None")
	{
		base.OnEnter(eventID);
		m_cameraManager.SetCameraProfile(GameplayCameraManager.CameraEffects.MenuBlur, false);
		if (eventID == GameplaySceneManager.GameplayEvents.OpenRealOptionsMenu.ToString())
		{
			m_gameplayMenuManager.UserTryToMoveMainMenu = UserTryToMoveMainMenu;
			currentMenuState = GameplayMenuManager.GameplayMenuState.OptionsMenu;
			m_gameplayMenuManager.OpenMenuRefactor(GameplayMenuManager.GameplayMenuState.OptionsMenu, true);
			// The save slot callback exists only while the options menu is open; it is cleared
			// when that menu closes or after a load.
			m_gameplayMenuManager.OnLoadFromSaveSlot = LoadSaveSlot;
		}
		else
		{
			currentMenuState = GameplayMenuManager.GameplayMenuState.Normal;
			m_gameplayMenuManager.OpenMenuRefactor(GameplayMenuManager.GameplayMenuState.Normal, true);
		}
	}

	public override void Destroy()
	{
		base.Destroy();

		UserTryToMoveMainMenu = null;
	}

	public override void OnExit(string eventID = "None")
	{
		base.OnExit(eventID);
		m_cameraManager.SetCameraProfile(GameplayCameraManager.CameraEffects.NormalGameplay, false);
	}

	/// <summary>
	/// Closes whichever menu was opened and sends CloseOptionMenu only after the closing animation
	/// reports ready.
	/// </summary>
	protected override void OnMenuTriggerExit()
	{
		if (currentMenuState == GameplayMenuManager.GameplayMenuState.OptionsMenu)
		{
			m_gameplayMenuManager.OpenMenuRefactor(GameplayMenuManager.GameplayMenuState.OptionsMenu, false, null, OnMenuAnimExitReady);
			m_gameplayMenuManager.OnLoadFromSaveSlot = null;
		}
		else
		{
			m_gameplayMenuManager.OpenMenuRefactor(GameplayMenuManager.GameplayMenuState.Normal, false, null, OnMenuAnimExitReady);
		}

	}

	private void OnMenuAnimExitReady()
	{
		GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.CloseOptionMenu.ToString());
	}

	public void OnExitButtonPressed()
	{
		m_loadingScreenSceneManager.LaunchCurtain(OnExitCurtainReady);
	}

	void OnExitCurtainReady(bool curtainNotFail)
	{
		// A failed curtain leaves the game in the menu; only a successful one sends
		// CloseGameFromOptionMenu.
		if (curtainNotFail)
			GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.CloseGameFromOptionMenu.ToString());
	}

	void LoadSaveSlot( string saveSlot )
	{
		UnityEngine.Debug.Log("load save slot");

		// Gameplay data is loaded inside the slot selection callback, so loading starts only after
		// the slot is set.
		PersistentData.SetSaveSlotSelected(saveSlot, (noError) =>
		{
			PersistentData.instance.I_LoadGameplayData(m_gameplaySceneManager.GetCurrentBuildVersion(), OnLoadGameplayData);
		});
	}

	private void OnLoadGameplayData(bool value)
	{
		// Reads the selected slot's data, or new data, and teleports to its last scene before
		// closing the options menu and dropping the load callback.
		GameplayData saveData = PersistentData.LoadGameplayDataFromSelectedOrNew();

		PersistentData.fromRecorder = true;

		m_entraceManager.TeleportToScene(saveData.lastScene, false, true);

		m_gameplayMenuManager.ForceOptionsMenuCLose();

		m_gameplayMenuManager.OpenMenuRefactor(GameplayMenuManager.GameplayMenuState.OptionsMenu, false); //close options menu
		m_gameplayMenuManager.OnLoadFromSaveSlot = null;
	}
}
