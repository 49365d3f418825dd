/*
 * State-machine step that opens the shared SaveScreenController in Save mode from the gameplay
 * menu and reports the outcome through OnUserSaveAccepted or OnUserSaveCancel. OnEnter subscribes
 * to menu input and hands its slot and close handlers to the controller, and OnExit detaches them
 * and closes the screen. A chosen slot goes to the menu manager's SetSlotSelected, whose success
 * flag decides which outcome fires. Input is ignored until the first Update after entry clears
 * m_isOpening.
 */
using FlowDirector;
using FlowDirector.Nodes.Gameplay.Menu;
using System;
using TS.Items;
using UnityEngine;
using UnityEngine.UI;

namespace TS.Gameplay.Menu
{
    public class GM_StateSaveScreenMenu : GM_BaseState
    {
        private UserInputManager m_userInputManager;
        private ViewOptionsMenu optionsView;

        public enum OptionsMenuState { BaseScreen, Options, LoadScreen }
        public OptionsMenuState currentState = OptionsMenuState.BaseScreen;

        public System.Action OnUserSaveCancel;
        public System.Action OnUserSaveAccepted;

        public IFakeCursor Cursor { get { return m_menuView.Cursor; } }

        public bool m_isOpening = true;

        public GM_StateSaveScreenMenu(GameplayMenuManager gameplayMenuManager, GameplayMenuGeneralView gameplayMenuGeneralView, UserInputManager userInputManager, Abstract.FSM.FSMState owner) : base(gameplayMenuManager, gameplayMenuGeneralView, owner)
        {
        }
        public override void OnEnter(string eventID = "None")
        {
            Debug.Log("save!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            // Cached on entry so the close handler can hide the options panel items.
            optionsView = m_menuView.m_optionsMenu;

            m_menuView.Cursor.Open();
            m_isOpening = true;
            // Paired with the -= in OnExit, so each entry and exit adds and removes one
            // subscription.
            m_menuManager.UserActionEvent += OnUserActionEvent;
            m_menuView.Open();
            m_menuManager.saveScreenController.InitialSetup();
            // The callbacks are assigned before OpenSave, so a slot press after its asynchronous
            // load already reaches this state.
            m_menuManager.saveScreenController.OnSaveFromSlot = OnSaveFromSlot;
            m_menuManager.saveScreenController.OnWindowCloseEvent = OnLoadWindowCloseEvent;
            m_menuManager.saveScreenController.OpenSave();
        }

        void OnSaveFromSlot(string slotToSave)
        {
            m_menuManager.SetSlotSelected(slotToSave,

                (bool wasDataSavedCorrectly) =>
                {
                    if (wasDataSavedCorrectly)
                    {
                        Debug.Log("OnSaveFromSlot - final step data saved correctly");
                        // On success the slot list is refreshed, so the saved slot shows its new
                        // summary before the accepted callback runs.
                        m_menuManager.saveScreenController.UpdateData();
                        OnUserSaveAccepted?.Invoke();
                    }
                    else
                    {
                        Debug.Log("OnSaveFromSlot - final step data not saved... canceling...");
                        OnUserSaveCancel?.Invoke();
                    }
                }
            );
        }

        void OnLoadWindowCloseEvent()
        {
            // Closing the window without saving hides the options panel items and counts as a
            // cancel.
            optionsView.TurnOnPanelItems(false);
            OnUserSaveCancel?.Invoke();
        }

        public override void OnExit(string eventId = "None")
        {
            m_menuManager.saveScreenController.OnSaveFromSlot = null;
            m_menuManager.saveScreenController.OnWindowCloseEvent = null;
            m_menuManager.saveScreenController.CloseSave();
            // Reset so the next entry again ignores input until its first Update.
            m_isOpening = true;
            m_menuView.Cursor.Close();
            m_menuView.Close();
            m_menuManager.UserActionEvent -= OnUserActionEvent;
        }

        public override void Update()
        {
            // Input events that arrive before this first frame are dropped by OnUserActionEvent.
            if (m_isOpening)
            {
                m_isOpening = false;
            }
            U_CalculateMousePosition();
        }

        private void U_CalculateMousePosition()
        {
            m_menuView.UpdateCursorPosition();
        }

        private void OnUserActionEvent(UserInputManager.UserAction action, object payload)
        {
            if (m_isOpening)
                return;

            if (action == UserInputManager.UserAction.LeftAxisMove)
            {
                Vector2 inputAxis = (Vector2)payload;
                if (inputAxis.sqrMagnitude > 0.001f)
                    m_menuView.LastAnalogMovement = new Vector3(inputAxis.x, inputAxis.y, 0f);
                else
                    m_menuView.LastAnalogMovement = new Vector3(0f, 0f, 0f);
            }
                

            if (action == UserInputManager.UserAction.DPADMove)
            {
                // While the examine panel is open, any non-zero D-pad input jumps the cursor to
                // the done button. Example: (0,1) moves the cursor, while (0,0) is stored as zero
                // input.
                if (m_menuView.ExaminateItemPanel.isOpen)
                {
                    if (((Vector2)payload).sqrMagnitude != 0)
                    {
                        m_menuView.MoveCursorToDoneButton();
                    }
                    else
                    {
                        m_menuView.lastDPADInput = m_menuView.DPADInput;
                        m_menuView.DPADInput = ((Vector2)payload).normalized;
                    }
                }
                else
                {
                    m_menuView.lastDPADInput = m_menuView.DPADInput;
                    m_menuView.DPADInput = ((Vector2)payload).normalized;
                }
            }

            // Simulates a full left click at the cursor position.
            if (action == UserInputManager.UserAction.ActionateHintable)
            {
                m_menuView.Cursor.OnMouseClickLeftDown();
                m_menuView.Cursor.OnMouseClickLeftUp();

            }
        }
    }

}
