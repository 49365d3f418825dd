/*
 * Controls a menu of three buttons whose up/down navigation forms a loop, built once by
 * InitialSetup. The options and load buttons ask the owner to switch panels through SwitchToPanel,
 * while the exit button opens a warning whose confirm action blocks input and raises
 * OnUserExitsGameplay. OnEnter shows the panel, focuses the first button and registers
 * OnUserAction with UserInputManager, but Cancel is only acted on once a 0.2 s tween has set
 * m_onPannel. OnExit calls ListenToActions with the flag set and hides the panel. SwitchToSettings
 * and SwitchToMenu hand the screen to OptionsMenuController and back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ViewOptionsMenu : BaseMenuController
{
    public enum OptionsMenuState
    {
        Base,
        Options,
        LoadScreen,
        ExitGameplay
    }

    [SerializeField] private GameObject PanelItems;
    [SerializeField] private GameObject GammaView;
    public OptionsMenuController OptionsMenuController;
    public ExitGameWaringController exitGameWaringController;
    public OptionMenuButton exitMainMenuButton;
    public OptionMenuButton optionsMenuButton;
    public OptionMenuButton LoadGameButton;
    private INavItem m_currentNavItem;
    private List<INavItem> navItems = new List<INavItem>();

    public DebugBuildInfo panel_DebugViewInfo;

    public Action OnUserExitsGameplay;
    public Action OnUserClosePannel;
    public Action<OptionsMenuState> SwitchToPanel;

    public bool m_onPannel;
    public bool m_onExitWarning;

    public override void OnDestroy()
    {
        base.OnDestroy();
        PanelItems = null;
        GammaView = null;
        OptionsMenuController = null;
        exitGameWaringController = null;
        exitMainMenuButton = null;
        optionsMenuButton = null;
        LoadGameButton = null;
        m_currentNavItem = null;
        navItems?.Clear();
        navItems = null;
        panel_DebugViewInfo = null;
        OnUserExitsGameplay = null;
        OnUserClosePannel = null;
        SwitchToPanel = null;
    }

    public void InitialSetup()
    {
        // The base-class flag keeps navItems from being filled twice; without it a second call
        // would append the three buttons again.
        if (m_panelInitializated)
        {
            return;
        }

        m_currentNavItem = null;

        navItems.Add(optionsMenuButton.navigationButton);
        navItems.Add(LoadGameButton.navigationButton);
        navItems.Add(exitMainMenuButton.navigationButton);

        // With the three buttons, options goes up to exit and down to load, and exit goes down to
        // options, closing the loop; items that are not NavItemButton keep their existing
        // references.
        for (int i = 0; i < navItems.Count; i++)
        {
            INavItem previousItem = i > 0 ? navItems[i - 1] : navItems[navItems.Count - 1];
            INavItem currentItem = navItems[i];
            INavItem nextItem = i == navItems.Count - 1 ? navItems[0] : navItems[i + 1];

            NavItemButton navItemBt = currentItem as NavItemButton;
            if (navItemBt == null)
            {
                continue;
            }

            navItemBt.navigationReferences.up = previousItem;
            navItemBt.navigationReferences.down = nextItem;
        }

        optionsMenuButton.onClick = () => { ButtonPressed("optionsMenuButton"); };
        LoadGameButton.onClick = () => { ButtonPressed("LoadGameButton"); };
        exitMainMenuButton.onClick = () => { ButtonPressed("exitMainMenuButton"); };

        m_panelInitializated = true;
    }

    private void ButtonPressed(string buttonName)
    {
        if (string.Equals(buttonName, "optionsMenuButton"))
        {
            SwitchToPanel?.Invoke(OptionsMenuState.Options);
            return;
        }

        if (string.Equals(buttonName, "LoadGameButton"))
        {
            SwitchToPanel?.Invoke(OptionsMenuState.LoadScreen);
            return;
        }

        if (string.Equals(buttonName, "exitMainMenuButton"))
        {
            ShowExitWarning();
            return;
        }
    }

    private void ShowExitWarning(bool set = true)
    {
        // The set argument only sets the flag, and the warning is entered either way.
        m_onExitWarning = set;

        exitGameWaringController.SetActions(
            () =>
            {
                // OnUserExitsGameplay is called without a null check, so a handler must be
                // assigned before the warning is confirmed.
                UserInputManager.BlockInputs();
                OnUserExitsGameplay();
            },
            () =>
            {
                // Cancelling clears the flag so Cancel can close the menu again, closes the
                // warning and returns focus to the first menu button.
                m_onExitWarning = false;
                exitGameWaringController.OnExit(null, true);
                GameplayMenuFakeCursor.SetNavOption(navItems[0], true);
            });

        exitGameWaringController.OnEnter(null, true);
    }

    public override void OnEnter(Action onEndCallback = null, bool withAnim = true, string command = null)
    {
        PanelItems.SetActive(true);
        GammaView.SetActive(false);

        // The first button is focused only once InitialSetup has filled navItems.
        if (navItems.Count > 0)
        {
            GameplayMenuFakeCursor.SetNavOption(navItems[0], true);
        }

        UserInputManager.ListenToActions(OnUserAction, false);

        // m_onPannel turns true only when this 0.2 s tween on m_ownGO completes, so input arriving
        // right after opening is ignored.
        LeanTween.value(m_ownGO, 0, 1, 0.2f).setOnComplete(() =>
        {
            m_onPannel = true;
        });

        onEndCallback?.Invoke();
    }

    private void OnUserAction(UserInputManager.UserAction action, object payload)
    {
        if (!m_onPannel)
        {
            return;
        }

        // Movement actions are dropped; any other action reaches the Cancel check, which closes
        // the menu only while the exit warning is not showing.
        if (action == UserInputManager.UserAction.LeftAxisMove)
        {
            return;
        }

        if (action == UserInputManager.UserAction.StopRunButton)
        {
            return;
        }

        if (action == UserInputManager.UserAction.DPADMove)
        {
            return;
        }

        if (action == UserInputManager.UserAction.RightAxisMove)
        {
            return;
        }

        if (!m_onExitWarning && action == UserInputManager.UserAction.Cancel)
        {
            OnUserClosePannel?.Invoke();
        }
    }

    public override void OnExit(Action onEndCallback = null, bool withAnim = true)
    {
        m_onPannel = false;
        UserInputManager.ListenToActions(OnUserAction, true);
        PanelItems.SetActive(false);
        GammaView.SetActive(false);

        onEndCallback?.Invoke();
    }

    public void Reset()
    {
        m_onPannel = false;
    }

    public void SwitchToSettings()
    {
        PanelItems.SetActive(false);
        OptionsMenuController.OnEnter(null, true, null);
        // Clearing m_onPannel makes OnUserAction ignore Cancel while the settings screen is up.
        m_onPannel = false;
    }

    public void SwitchToMenu()
    {
        // The panel and m_onPannel come back only in OptionsMenuController's completion callback,
        // while focus returns to the first button straight away.
        OptionsMenuController.OnExit(() =>
        {
            m_onPannel = true;
            PanelItems.SetActive(true);
        }, true);

        GameplayMenuFakeCursor.SetNavOption(navItems[0], true);
    }

    public void TurnOnPanelItems(bool turn = true)
    {
        PanelItems.SetActive(turn);
    }
}
