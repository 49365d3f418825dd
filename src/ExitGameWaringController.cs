/*
 * Runs a two-button exit confirmation panel. OnEnter wires OK and Cancel to ButtonPressed only on
 * first setup, sends input actions to OnUserActions and shows root. OnExit passes the same handler
 * with the opposite flag and hides root. The callbacks come from SetActions; if none are set, a
 * press changes only local state. Choosing OK blocks inputs before it runs the caller's action.
 */
using Rewired;
using System;
using UnityEngine;

public class ExitGameWaringController : BaseMenuController
{
    public GameObject root;
    public ItemOptionMenuButtonBehaviour buttonOk;
    public ItemOptionMenuButtonBehaviour buttonCancel;

    Action OnUserOK;
    Action OnUserCancel;

    /// <summary>
    /// OK sets this so that a later Cancel action is ignored; it is cleared at the start of every
    /// OnEnter.
    /// </summary>
    bool isExitAccepted;

    public void SetActions(Action OnUserOk, Action OnUserCancel)
    {
        this.OnUserOK = OnUserOk;
        this.OnUserCancel = OnUserCancel;
    }

    public void ButtonPressed(bool exitButton)
    {
        if (exitButton)
        {
            UserInputManager.BlockInputs();
            isExitAccepted = true;
            OnUserOK?.Invoke();
            return;
        }

        OnUserCancel?.Invoke();
    }
    public override void OnEnter(Action onEndCallback = null, bool withAnim = true, string command = null)
    {

        isExitAccepted = false;

        if (!m_panelInitializated)
        {
            buttonOk.SetButton("", "", (string a) => ButtonPressed(true));
            buttonCancel.SetButton("", "", (string a) => ButtonPressed(false));
            // Each button's left and right neighbours both point at the other button, so
            // horizontal navigation toggles between the pair.
            buttonOk.navButton.navigationReferences.left = buttonCancel.navButton;
            buttonOk.navButton.navigationReferences.right = buttonCancel.navButton;
            buttonCancel.navButton.navigationReferences.left = buttonOk.navButton;
            buttonCancel.navButton.navigationReferences.right = buttonOk.navButton;
            GameplayMenuFakeCursor.SetNavOption(buttonCancel.navButton, true);
        }

        m_panelSelected = true;
        UserInputManager.ListenToActions(OnUserActions, false);
        base.OnEnter(onEndCallback, withAnim, null);
        root.SetActive(true);
    }

    public override void OnExit(Action onEndCallback = null, bool withAnim = true)
    {
        m_panelSelected = false;
        UserInputManager.ListenToActions(OnUserActions, true);
        base.OnExit(onEndCallback, withAnim);
        root.SetActive(false);
    }

    void OnUserActions(UserInputManager.UserAction action, object payload)
    {
        // Only Cancel is handled here; confirming goes through the buttons.
        if (!m_panelSelected) {  return;}
        if (isExitAccepted) { return; }

        if (action == UserInputManager.UserAction.Cancel)
        {
            ButtonPressed(false);
        }
    }




}
