/*
 * FSM state for the in-game options menu. OnEnter sets up the base options view, the save screen
 * and the options controller, links their callbacks back into this state or the manager, opens the
 * cursor and view, subscribes to user input and shows the Base panel. SwitchToPanel moves between
 * the Base, Options and LoadScreen panels; the new panel is entered only after the current one
 * finishes exiting. Update moves the cursor every frame, and OnUserActionEvent turns DPAD, analog
 * stick and confirm input into cursor state.
 */
using Abstract.FSM;
using Rewired;
using System;
using TS.Items;
using UnityEngine;
using UnityEngine.UI;
using static GameplayMenuManager;

namespace TS.Gameplay.Menu
{
    public class GM_StateOptionsMenu : GM_BaseState
    {
        private UserInputManager m_userInputManager; 

        private ViewOptionsMenu baseOptionsView;
        private OptionsMenuController optionsView;
        private SaveScreenController saveScreenView;
        public ViewOptionsMenu.OptionsMenuState currentState;
        private bool initialized;
        /// <summary>
        /// Set only inside the exit callback in SwitchToPanel, so it changes once the previous
        /// panel has finished closing.
        /// </summary>
        private BaseMenuController m_panelCurrent;

        public bool m_isOpening = true;

        public GM_StateOptionsMenu(GameplayMenuManager gameplayMenuManager, GameplayMenuGeneralView gameplayMenuGeneralView, UserInputManager userInputManager, FSMState owner) : base(  gameplayMenuManager,   gameplayMenuGeneralView, owner)
        {
        }

        

        public override void OnEnter(string eventID = "None")
        {
            baseOptionsView = m_menuView.m_optionsMenu;
            
            baseOptionsView.InitialSetup();

            // Lets buttons in the base view switch panels through this state.
            baseOptionsView.SwitchToPanel = SwitchToPanel;

            baseOptionsView.OnUserClosePannel = m_menuManager.UserTryToCloseMenu;
            baseOptionsView.OnUserExitsGameplay = m_menuManager.UserTryToMoveMainMenu;

            saveScreenView = m_menuManager.saveScreenController;
            saveScreenView.InitialSetup();

            optionsView = baseOptionsView.OptionsMenuController;
            optionsView.InitialSetup();

            // Backing out of the options panel returns to the Base panel.
            optionsView.EventToCallOnBackReady = () =>
            {
                SwitchToPanel(ViewOptionsMenu.OptionsMenuState.Base);
            };

            m_menuView.Cursor.Open();
            m_isOpening = true;

            m_menuManager.UserActionEvent += OnUserActionEvent;

            m_menuView.Open();
            currentState = ViewOptionsMenu.OptionsMenuState.Base;
            // On the first entry no panel is current, so Base opens at once. OnExit does not clear
            // m_panelCurrent, so on later entries that panel's OnExit runs before Base opens.
            SwitchToPanel(currentState);
        }



        private void SwitchToPanel(ViewOptionsMenu.OptionsMenuState panelToSwitch)
        {
            BaseMenuController panelToOpen = null; 
            
            switch(panelToSwitch)
            {
                case ViewOptionsMenu.OptionsMenuState.Base:
                    panelToOpen = baseOptionsView;
                    break;

                case ViewOptionsMenu.OptionsMenuState.Options:
                    panelToOpen = optionsView;
                   break;

                case ViewOptionsMenu.OptionsMenuState.LoadScreen:

                    panelToOpen = saveScreenView;
                    // The load screen callbacks are assigned again each time that panel is opened.
                    saveScreenView.OnLoadFromSlot = OnLoadFromSlot;
                    saveScreenView.OnWindowCloseEvent = () =>
                    {
                        SwitchToPanel(ViewOptionsMenu.OptionsMenuState.Base);
                    };

                    break;
            }

            if (panelToOpen != null)
            {
                // The closure captures panelToOpen, so the panel entered is the one asked for when
                // the switch started.
                Action OnCloseCallback = () =>
                {
                    m_panelCurrent = panelToOpen;
                    panelToOpen.OnEnter(null, true);
                };

                if (m_panelCurrent != null)
                {
                    m_panelCurrent.OnExit(OnCloseCallback, true);
                }
                else
                {
                    OnCloseCallback.Invoke();
                }

            }
            
        }

        void OnLoadFromSlot(string saveSlot)
        {
            m_menuManager.LoadNewSave(saveSlot);
        }

        public override void OnExit(string eventId = "None")
        {
            // The implicit bool check skips the exit when no panel has been opened.
            if (m_panelCurrent)
            {
                m_panelCurrent.OnExit();
            }

            m_isOpening = true;
            m_menuView.Cursor.Close();

            m_menuView.Close();

            saveScreenView.CloseSave();

            // Removes only this handler, leaving other subscribers in place.
            m_menuManager.UserActionEvent -= OnUserActionEvent;
        }

        public override void Update()
        {
            // Cleared on the first Update after entering; OnEnter and OnExit set it back to true.
            if (m_isOpening)
            {
                m_isOpening = false;
            }
            U_CalculateMousePosition();
        }

        void U_CalculateMousePosition()
        {
            m_menuView.UpdateCursorPosition();
        }

        public void OnUserActionEvent(UserInputManager.UserAction action, object payload)
        {

            if (action == UserInputManager.UserAction.DPADMove)
            {
                // While the examine panel is open, any non-zero DPAD input moves the cursor to the
                // done button and the direction is not stored.
                if (m_menuView.ExaminateItemPanel.isOpen)
                {
                    if (((Vector2)payload).sqrMagnitude != 0)
                    {
                        m_menuView.MoveCursorToDoneButton();
                        return;
                    }
                }

                m_menuView.lastDPADInput = m_menuView.DPADInput;
                // Normalized so the view gets a unit direction; a zero vector stays zero.
                m_menuView.DPADInput = ((Vector2)payload).normalized;
                
            }
            if (action == UserInputManager.UserAction.ActionateHintable)
            {
                // A confirm input is treated as a full left click, press then release.
                m_menuView.Cursor.OnMouseClickLeftDown();
                m_menuView.Cursor.OnMouseClickLeftUp();
            }
            if (action == UserInputManager.UserAction.LeftAxisMove)
            {
                Vector2 tempAnalog = (Vector2)payload;
                // The limit is on squared length, so sticks shorter than about 0.032 count as
                // centred and store a zero vector.
                if (tempAnalog.sqrMagnitude > 0.001)
                {
                    m_menuView.LastAnalogMovement = new Vector3(tempAnalog.x, tempAnalog.y, 0);
                }
                else
                {
                    m_menuView.LastAnalogMovement = new Vector3(0, 0, 0);
                }
            }
        }





    }
}
