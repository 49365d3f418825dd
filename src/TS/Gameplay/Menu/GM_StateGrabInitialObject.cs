/*
 * Runs a state-machine step in which a grabbed item is shown in the examine panel and the player
 * must read its texts before it is put away. Update moves m_interactionState from ComingOut to
 * WaitingPressRT and its sub-state to WaitingUserPressRT. The k_textRT text then arms
 * WaitingUserOpenLetter, and the next item click switches to WaitingToEndSecondInteractions.
 * There, the front photo text plays sounds and an effect once and locks input until EvaluateReady
 * runs, and the back photo text sets the second flag. Once both flags are set, the exit animation
 * starts, and Update detects its end to close the menu.
 */
using FlowDirector.Nodes.Gameplay.Menu;
using System;
using TS.Items;
using static TS.Items.ItemObservation;
using UnityEngine;

namespace TS.Gameplay.Menu
{
    public class GM_StateGrabInitialObject : Abstract.FSM.FSMBehaviour, Abstract.FSM.IUpdatable
    {
        /// <summary>
        /// Text IDs compared against the IDs the examine panel reports and passed to
        /// GetItemObsText.
        /// </summary>
        private const string k_textRT = "IntroLetterDirectionText";
        private const string k_textBackLetter = "IntroLetterBackText";
        private const string k_textFrontTextPhoto = "IntroLetterFotoDescription";
        private const string k_textBackTextPhoto = "IntroLetterText";
        private const string k_textFrontTextPhotoSecond = "IntroLetterFotoDescription2";
        /// <summary>
        /// Sound IDs played under separate keys when the front photo text is first shown.
        /// </summary>
        private string k_sfxhurt = "InitialLetter_PhotographSFX";
        private string k_sfxCarolineTalk = "InitialLetter_PhotographDialog";

        private enum InteractionState
        {
            None,
            WaitingPressRT,
            WaitingToOpenLetter,
            WaitingToEndSecondInteractions,
            ComingOut
        }
        private enum WaitingPressRTStates
        {
            OnEnter,
            WaitingUserPressRT,
            WaitingUserOpenLetter
        }
        public FlowDirector.Nodes.Gameplay.Menu.MenuInitialGrabItem.Packet Packet;
        private GameplayMenuManager m_gameplayMenuManager;
        private GameplayMenuGeneralView m_menuView;

        private UserInputManager m_userInputManager;
        private TS.Items.CollectableGuiItem m_itemGrabbed;
        private GameplayCameraManager m_cameraManager;
        private bool isClosing;
        private InteractionState m_interactionState;
        /// <summary>
        /// While true, ShowItemOrLetterTextEvent and most input are ignored. It is set by the first
        /// front photo text and cleared by EvaluateReady.
        /// </summary>
        private bool m_showingUnskippableText;

        private string k_itemID;

        /// <summary>
        /// True while the full-text letter panel is open, and it makes Cancel close that panel.
        /// </summary>
        public bool OnLetterPopup;
        private bool m_firstMessageLaunched;
        private bool m_secondMessageLaunched;
        /// <summary>
        /// Sub-state of WaitingPressRT; it only matters while m_interactionState is WaitingPressRT.
        /// </summary>
        private WaitingPressRTStates m_pressRTState;

        public GM_StateGrabInitialObject(GameplayMenuManager gameplayMenuManager, GameplayMenuGeneralView gameplayMenuGeneralView, UserInputManager userInputManager, GameplayCameraManager cameraManager, Abstract.FSM.FSMState owner) : base(owner)
        {
            m_gameplayMenuManager = gameplayMenuManager;
            m_menuView = gameplayMenuGeneralView;
            m_userInputManager = userInputManager;

            m_cameraManager = cameraManager;
        }

        /// <summary>
        /// The state starts as ComingOut, which the next Update turns into WaitingPressRT. The
        /// input handler and click evaluation are wired only when the panel's open callback fires.
        /// </summary>
        public override void OnEnter(string eventID = "None")
        {
            OnLetterPopup = false;
            GameplayMenuManager.MenuData menuSceneData = m_gameplayMenuManager.m_MenuData;
            CollectableGuiItem item = m_gameplayMenuManager.m_currentGrabbedObject;
            isClosing = false;
            m_itemGrabbed = item;
            m_menuView.notInGrid = true;

            m_menuView.Cursor.Open();

            SceneDataSO.LanguagesEnum currentLanguage = m_gameplayMenuManager.m_interactuableManager.GetCurrentLanguage();
            k_itemID = item.ItemBaseId;
            ExaminateItemOption(item.ItemBaseId, item.GetItemDescription(currentLanguage), item, item.ObservableItem, () =>
            {
                m_gameplayMenuManager.UserActionEvent = OnUserActionEvent;
                m_menuView.ExaminateItemPanel.SetItemClickEvaluationAction(EvaluateAnimationClick);
                m_menuView.Open();
                m_menuView.TriggerExitAnimation(null);
            });
            m_interactionState = InteractionState.ComingOut;
        }

        private void ExaminateItemOption(string itemid, string description, CollectableGuiItem guiItem, GameObject prefab, Action onEnd)
        {
            m_menuView.ItemGrid.transform.position += new Vector3(0, 0, 0);
            // The panel reports each requested text ID back through ShowItemOrLetterTextEvent.
            m_menuView.ExaminateItemPanel.OpenLetterOrBanerEvent = ShowItemOrLetterTextEvent;
            m_menuView.ExaminateItemPanel.SetViewCloseButton(false);
            m_menuView.ExaminateItemPanel.SetDescriptionTextItems(false);
            m_menuView.ExaminateItemPanel.OpenPanel(itemid, description, guiItem, prefab, null, () =>
            {
                onEnd?.Invoke();
            });
            m_menuView.TriggerExitAnimation(null);
        }
        public void ShowItemOrLetterTextEvent(string itemTextID)
        {
            if (m_showingUnskippableText)
            {
                return;
            }
            ConsolidatedLocalizedText itemText = m_gameplayMenuManager.GetItemObsText(itemTextID);
            // The k_textRT text only advances the sub-state here; the text itself is still
            // displayed below.
            if (itemTextID == k_textRT
                && m_interactionState == InteractionState.WaitingPressRT
                && m_pressRTState == WaitingPressRTStates.WaitingUserPressRT)
            {
                m_pressRTState = WaitingPressRTStates.WaitingUserOpenLetter;

            }
            else if (m_interactionState == InteractionState.WaitingToEndSecondInteractions)
            {
                if (itemTextID == k_textFrontTextPhoto)
                {
                    // On the first request, two sounds and the pain effect play and input is
                    // locked. Any later request shows the k_textFrontTextPhotoSecond text instead.
                    if (!m_firstMessageLaunched)
                    {
                        m_firstMessageLaunched = true;
                        string key = "conversationsfx";
                        string secondKey = "carolinetalksfx";
                        SFXManagerProxy.Instance.PlayMonolithicSFX(key, k_sfxhurt);
                        SFXManagerProxy.Instance.PlayMonolithicSFX(secondKey, k_sfxCarolineTalk);
                        m_showingUnskippableText = true;
                        m_gameplayMenuManager.guiFxManager.PlayAnim(GuiFxManager.Fx.PainFX);
                    }
                    else
                    {
                        itemText = m_gameplayMenuManager.GetItemObsText(k_textFrontTextPhotoSecond);
                    }
                }
                else if (itemTextID == k_textBackTextPhoto)
                {
                    // The back photo text only sets the second flag and is shown normally.
                    if (!m_secondMessageLaunched)
                    {
                        m_secondMessageLaunched = true;
                    }
                }
            }

            // Popup texts go to the full-text panel, which hides the other items and 3D touch. Any
            // other text goes to the description text manager, which calls EvaluateReady when it
            // finishes.
            if (itemText.type == TextType.LETTERPOPUP)
            {
                m_menuView.ExaminateItemPanel.HideNoLetterItems(true);
                m_menuView.ExaminateItemPanel.Set3dGuiTouch(false);
                m_menuView.TextFullPanel.Open(itemText.text);
                m_menuView.TextFullPanel.onBackPressedEvent = OpenLetterPanelBackEvent;
                m_menuView.TextFullPanel.onChangeText = OpenLetterPanelChangeTextEvent;

                m_gameplayMenuManager.helperSwitcher.SwitchHelper(HelpersSwitcher.HelperState.ExaminatePopup);
                OnLetterPopup = true;
            }
            else
            {
                m_gameplayMenuManager.descriptionTextManager.CreateListOfTexts(itemText.text, TextAlignment.Center, true, EvaluateReady);
            }
        }
        /// <summary>
        /// Undoes the popup setup and then calls EvaluateReady, so closing a letter can also
        /// release the lock and finish the sequence.
        /// </summary>
        private void OpenLetterPanelBackEvent()
        {
            m_menuView.ExaminateItemPanel.HideNoLetterItems(false);
            m_menuView.TextFullPanel.Close();

            m_menuView.ExaminateItemPanel.Set3dGuiTouch(true);
            m_menuView.currentOption = null;

            m_gameplayMenuManager.helperSwitcher.SwitchHelper(HelpersSwitcher.HelperState.ExaminateInit);
            OnLetterPopup = false;
            EvaluateReady();
        }
        /// <summary>
        /// Example: the front photo text sets the first flag and the back photo text sets the
        /// second. Whichever of them finishes last leaves both set here, which starts
        /// GrabPanelGrabAccepted.
        /// </summary>
        void EvaluateReady()
        {
            if (m_showingUnskippableText)
            {
                m_showingUnskippableText = false;
            }
            if (m_firstMessageLaunched && m_secondMessageLaunched)
            {
                GrabPanelGrabAccepted();
            }
        }
        void OpenLetterPanelChangeTextEvent(int page)
        {
        }
        /// <summary>
        /// Clearing UserActionEvent stops menu input from reaching this state; ForcedReset performs
        /// the same teardown.
        /// </summary>
        public override void OnExit(string eventID = "None")
        {
            m_menuView.ExaminateItemPanel.SetDescriptionTextItems(true);
            m_menuView.notInGrid = false;
            m_gameplayMenuManager.helperSwitcher.TurnAllOff();
            m_menuView.GrabItemPanel.OpenLetterPanelEvent = null;
            m_menuView.TextFullPanel.onBackPressedEvent = null;
            m_menuView.TextFullPanel.Close();
            m_menuView.Cursor.Close();
            m_menuView.ItemGrid.Close();
            m_gameplayMenuManager.UserActionEvent = null;
            m_menuView.Close();
        }

        public void Update()
        {
            U_CalculateMousePosition();
            // for initial animation
            if (m_menuView.GUI3DObjectIsState("Disabled"))
            {
                if (m_menuView.Gui3DObjectAnimator.GetBool("isExit"))
                {
                    m_menuView.Gui3DObjectAnimator.SetBool("isExit", false);
                    OnEndAddItemAnimationReady();
                }
                m_menuView.Gui3DObjectAnimator.enabled = false;
            }
            // ComingOut lasts exactly one frame. The other cases do nothing here, because progress
            // comes from text events and item clicks.
            switch (m_interactionState)
            {
                case InteractionState.ComingOut:
                    m_interactionState = InteractionState.WaitingPressRT;
                    m_pressRTState = WaitingPressRTStates.OnEnter;
                    break;
                case InteractionState.WaitingPressRT:
                    switch (m_pressRTState)
                    {
                        case WaitingPressRTStates.OnEnter:
                            m_pressRTState = WaitingPressRTStates.WaitingUserPressRT;
                            break;
                    }
                    break;
                case InteractionState.WaitingToOpenLetter:
                    break;
                case InteractionState.WaitingToEndSecondInteractions:
                    break;
            }
        }

        /// <summary>
        /// isClosing makes the input handler drop everything after movement and clicks. The isExit
        /// flag is what Update watches for.
        /// </summary>
        private void GrabPanelGrabAccepted()
        {
            isClosing = true;
            m_menuView.GrabItemPanel.HideOptionButtons();
            m_menuView.Gui3DObjectAnimator.Play("RotateItemOut", 0);
            m_menuView.Gui3DObjectAnimator.SetBool("isExit", true);
            m_menuView.ExaminateItemPanel.Close();
        }

        private void OnEndAddItemAnimationReady()
        {
            m_gameplayMenuManager.CloseGrabItemMenu();
        }

        private void U_CalculateMousePosition()
        {
            m_menuView.UpdateCursorPosition();
        }

        /// <summary>
        /// Returns false for the click that moves to WaitingToEndSecondInteractions. Every other
        /// click shows k_textBackLetter and returns true to the panel.
        /// </summary>
        public bool EvaluateAnimationClick()
        {
            if (m_interactionState == InteractionState.WaitingPressRT
                && m_pressRTState == WaitingPressRTStates.WaitingUserOpenLetter)
            {
                m_interactionState = InteractionState.WaitingToEndSecondInteractions;
                return false;
            }
            ShowItemOrLetterTextEvent(k_textBackLetter);
            return true;
        }


        #region User Events
        private void OnUserActionEvent(UserInputManager.UserAction action, object payload)
        {
            // While any animation plays, all input is dropped, and stored movement is zeroed
            // unless the unskippable text is showing.
            if (m_menuView.AnimatorIsPlaying())
            {
                if (m_showingUnskippableText)
                {
                    return;
                }
                m_menuView.LastAnalogMovement = new Vector3(0, 0, 0);
                m_menuView.DPADInput = new Vector3(0, 0, 0);
                return;
            }

            if (action == UserInputManager.UserAction.LeftAxisMove)
            {
                if (m_showingUnskippableText)
                {
                    return;
                }
                Vector2 inputAxis = (Vector2)payload;
                // Dead zone: a squared magnitude of 0.001 corresponds to a stick deflection of
                // about 0.032.
                if (inputAxis.sqrMagnitude > 0.001f)
                    m_menuView.LastAnalogMovement = new Vector3(inputAxis.x, inputAxis.y, 0f);
                else
                    m_menuView.LastAnalogMovement = new Vector3(0f, 0f, 0f);
            }
            if (action == UserInputManager.UserAction.DPADMove)
            {
                if (m_showingUnskippableText)
                {
                    return;
                }
                m_menuView.lastDPADInput = m_menuView.DPADInput;
                // Normalized, so a diagonal (1,1) is stored as about (0.707,0.707); a zero vector
                // stays zero.
                m_menuView.DPADInput = ((Vector2)payload).normalized;
            }

            if (action == UserInputManager.UserAction.ActionateHintable)
            {
                if (m_showingUnskippableText)
                {
                    return;
                }
                // Simulates a full left click at the cursor position.
                m_menuView.Cursor.OnMouseClickLeftDown();
                m_menuView.Cursor.OnMouseClickLeftUp();
            }
            // Movement and clicks are handled before this check, so the cursor keeps working while
            // the item closes.
            if (isClosing)
            {
                return;
            }

            if (!m_showingUnskippableText)
            {
                m_menuView.TextFullPanel.UserActionEvent(action, payload);
            }
            if (action == UserInputManager.UserAction.Cancel && !m_showingUnskippableText)
            {
                if (OnLetterPopup)
                {
                    // When CloseTextFullPanel returns false, the back handler runs here to restore
                    // the examine view.
                    if (!m_menuView.CloseTextFullPanel())
                    {
                        OpenLetterPanelBackEvent();
                    }
                }
            }
        }


        #endregion

        #region Forced Reset
        /// <summary>
        /// Same teardown as OnExit, for callers that must clear this state outside a normal exit.
        /// </summary>
        public void ForcedReset()
        {
            m_menuView.ExaminateItemPanel.SetDescriptionTextItems(true);
            m_menuView.notInGrid = false;
            m_gameplayMenuManager.helperSwitcher.TurnAllOff();
            m_menuView.GrabItemPanel.OpenLetterPanelEvent = null;
            m_menuView.TextFullPanel.onBackPressedEvent = null;
            m_menuView.TextFullPanel.Close();
            m_menuView.Cursor.Close();
            m_menuView.ItemGrid.Close();
            m_gameplayMenuManager.UserActionEvent = null;
            m_menuView.Close();
        }


        #endregion

        public void OnSceneEnter()
        {
        }
    }
}
