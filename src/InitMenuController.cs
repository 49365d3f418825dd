/*
 * Title menu panel. InitialSetup wires each button to a ButtonActions value and builds a looping
 * up/down navigation list. OnEnter shows the panel and places the fake cursor on the first entry,
 * and OnButtonPressed passes the chosen action to InitMenuManager. SetRefs must supply the manager
 * before any button is pressed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class InitMenuController : BaseMenuController
{
	[Serializable]
	public class References
	{
		public ItemOptionMenuButtonBehaviour newGameButton;

		public ItemOptionMenuButtonBehaviour continueButton;

		public ItemOptionMenuButtonBehaviour optionsButton;

		public ItemOptionMenuButtonBehaviour exitButton;

		public ItemOptionMenuButtonBehaviour loadGameButton;

		public ItemOptionMenuButtonBehaviour changeUserButton;
	}

	public enum ButtonActions
	{
		GoToFirstScene,
		ExitFromGame,
		SwitchToSettings,
		ContinueSaved,
		OpenSavedScreen,
		ChangeUserScreen
	}

	public InitMenuController.References refs;

	/// <summary>
	/// Set by the first button press and cleared only in OnEnter, so only one press per visit
	/// reaches the manager.
	/// </summary>
	private bool disableInputs;

	private InitMenuManager m_initMenuManager;

	private InitMenuManager.Managers m_managers;

	public GameObject steamSubscribe;

	public GameObject demoVersion_Message;

	private List<INavItem> navItems = new List<INavItem>();

	public void SetRefs(InitMenuManager.Managers managers, InitMenuManager menuManager)
	{
		m_managers = managers;
		m_initMenuManager = menuManager;
	}

	public override void InitialSetup()
	{
		base.InitialSetup();
		base.gameObject.SetActive(value: false);
		// The demo widgets are toggled only when the gameplay scene manager exists; otherwise they
		// keep their state from the scene.
		if (SingletonGameplaySceneManager.Instance != null)
		{
			bool isDemoVersion = SingletonGameplaySceneManager.Instance.GetSceneData().gameSettings.IsDemoVersion;
			steamSubscribe.SetActive(isDemoVersion);
			demoVersion_Message.SetActive(isDemoVersion);
		}
		refs.continueButton.SetButton("continue", "", delegate
		{
			OnButtonPressed(ButtonActions.ContinueSaved);
		});
		// Without save data, Continue is hidden and left out of navigation, so New Game becomes
		// the first entry.
		if (!PersistentData.HaveSaveData())
		{
			refs.continueButton.ShowButton(show: false);
		}
		else
		{
			navItems.Add(refs.continueButton.navButton);
		}
		navItems.Add(refs.newGameButton.navButton);
		refs.newGameButton.SetButton("newgame", "", delegate
		{
			OnButtonPressed(ButtonActions.GoToFirstScene);
		});
		navItems.Add(refs.loadGameButton.navButton);
		refs.loadGameButton.SetButton("loadgame", "", delegate
		{
			OnButtonPressed(ButtonActions.OpenSavedScreen);
		});
		navItems.Add(refs.optionsButton.navButton);
		refs.optionsButton.SetButton("options", "", delegate
		{
			OnButtonPressed(ButtonActions.SwitchToSettings);
		});
		// Change User is always hidden and never added to navigation.
		refs.changeUserButton.ShowButton(show: false);
		navItems.Add(refs.exitButton.navButton);
		refs.exitButton.SetButton("exitButton", "", delegate
		{
			OnButtonPressed(ButtonActions.ExitFromGame);
		});
		// Links each entry to its neighbours with wrap-around. With five entries, entry 0 goes up
		// to Exit at index 4, and Exit goes down to entry 0. Only NavItemButton entries get these
		// links.
		for (int i = 0; i < navItems.Count; i++)
		{
			INavItem previousItem = ((i <= 0) ? navItems[navItems.Count - 1] : navItems[i - 1]);
			INavItem currentItem = navItems[i];
			INavItem nextItem = ((i == navItems.Count - 1) ? navItems[0] : navItems[i + 1]);
			if (currentItem is NavItemButton navItemButton && !(navItemButton == null))
			{
				navItemButton.navigationReferences.up = previousItem;
				navItemButton.navigationReferences.down = nextItem;
			}
		}
	}

	public override void OnEnter(System.Action onEndCallback = null, bool withAnim = true, string command = null)
	{
		base.gameObject.SetActive(value: true);
		// The first list entry is Continue when a save exists and New Game otherwise.
		GameplayMenuFakeCursor.SetNavOption(navItems[0], placeOnPosition: true);
		if (onEndCallback != null)
		{
			onEndCallback();
		}
		disableInputs = false;
	}

	public override void OnExit(System.Action onEndCallback = null, bool withAnim = true)
	{
		UnityEngine.Debug.Log("gameObject.SetActive(false);");
		base.gameObject.SetActive(value: false);
		if (onEndCallback != null)
		{
			onEndCallback();
		}
	}

	public void OnButtonPressed(ButtonActions action)
	{
		if (disableInputs)
		{
			return;
		}
		disableInputs = true;
		// Every action leaves disableInputs set. ChangeUserScreen has no branch here.
		if (action == ButtonActions.ContinueSaved)
		{
			m_initMenuManager.ContinueSaved();
			return;
		}
		if (action == ButtonActions.ExitFromGame)
		{
			m_initMenuManager.ExitFromGame();
			return;
		}
		if (action == ButtonActions.OpenSavedScreen)
		{
			m_initMenuManager.MoveToMenu(InitMenuManager.InitMenuState.SaveScreen);
			return;
		}
		if (action == ButtonActions.GoToFirstScene)
		{
			m_initMenuManager.GoToScene("first");
			return;
		}
		if (action == ButtonActions.SwitchToSettings)
		{
			m_initMenuManager.MoveToMenu(InitMenuManager.InitMenuState.Options);
		}
	}
}
