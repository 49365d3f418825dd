/*
 * Runs the grab-object screen of the gameplay menu as one FSM state. On entry it shows the
 * manager's m_currentGrabbedObject in the examine panel, and OnExit or ForcedReset detach the
 * handlers it attached. User actions arrive through the manager's UserActionEvent slot, while the
 * examine panel calls back for hints, letters and its close button. Accepting the item takes two
 * steps: GrabPanelGrabAccepted starts the exit animation and sets isExit, and later Update sees
 * the 3D object reach its Disabled state and asks the manager to close the grab menu.
 */
using UnityEngine;
using Abstract.FSM;
using TS.Items;
using System.Collections.Generic;
using Rewired;

namespace TS.Gameplay.Menu
{
    public class GM_StateGrabObject : FSMBehaviour, IUpdatable
	{
		private GameplayMenuManager m_gameplayMenuManager;
		private GameplayMenuGeneralView m_menuView;
		private UserInputManager m_userInputManager;
		private TS.Items.CollectableGuiItem m_itemGrabbed;

		/// <summary>
		/// Set once acceptance starts; after that OnUserActionEvent still moves the cursor but
		/// drops text-panel input and Cancel.
		/// </summary>
		private bool isClosing;

		/// <summary>
		/// Stays false until the examine panel's open callback runs, so a close request that
		/// arrives while the item is still loading is ignored.
		/// </summary>
		private bool m_objectToShowLoaded;

		public GM_StateGrabObject(GameplayMenuManager gameplayMenuManager, GameplayMenuGeneralView gameplayMenuGeneralView, UserInputManager userInputManager, FSMState owner) :
			base(owner)
		{
			m_gameplayMenuManager = gameplayMenuManager;
			m_menuView = gameplayMenuGeneralView;
			m_userInputManager = userInputManager;
		}

		public override void OnEnter(string eventID = "None")
		{
			var menuData = m_gameplayMenuManager.m_MenuData;
			var item = m_gameplayMenuManager.m_currentGrabbedObject;
			m_objectToShowLoaded = false;
			isClosing = false;

			m_itemGrabbed = item;

			m_menuView.currentOption = null;
			m_menuView.notInGrid = true;

			m_menuView.Cursor.Open();

			//Lang
			var lang = m_gameplayMenuManager.m_interactuableManager.GetCurrentLanguage();

			m_menuView.Open(true);

			m_gameplayMenuManager.UserActionEvent = OnUserActionEvent;

			// This is subscribed with +=, so OnExit and ForcedReset must unsubscribe; otherwise
			// each entry would add another handler, and one close click would run acceptance
			// several times.
			m_menuView.ExaminateItemPanel.OnViewCloseButton += GrabPanelGrabAccepted;

			ExaminateItemOption(item.ItemBaseId, item.GetItemDescription(lang), item, item.ObservableItem);


		}



		private void ExaminateItemOption(string itemid, string description, CollectableGuiItem guiItem, GameObject prefab)
		{
			m_menuView.ItemGrid.transform.position += Vector3.zero;

			m_menuView.ExaminateItemPanel.ShowHintTextEvent = ShowItemCommentary;
			m_menuView.ExaminateItemPanel.OpenLetterOrBanerEvent = ShowItemOrLetterTextEvent;

			HelpersSwitcher.instance.TurnAllOff();
			// The completion callback, not OpenPanel itself, marks the item as loaded and shows
			// the examine helper that TurnAllOff hid just before.
			m_menuView.ExaminateItemPanel.OpenPanel(itemid, description, guiItem, prefab, null, () =>
			{
				m_objectToShowLoaded = true;
				HelpersSwitcher.instance.SwitchHelper(HelpersSwitcher.HelperState.Examinate);
			});
			m_menuView.TriggerExitAnimation(null);
		}


		public void ShowItemOrLetterTextEvent(string itemTextID)
		{

			var multiText = m_gameplayMenuManager.GetItemObsText(itemTextID);

			// A letter popup takes over the screen: non-letter items are hidden and 3D touch is
			// turned off until OpenLetterPanelBackEvent restores both. Any other text is shown for
			// a short time in the description area.
			if (multiText.type == TS.Items.ItemObservation.TextType.LETTERPOPUP)
			{

				m_menuView.ExaminateItemPanel.HideNoLetterItems();
				m_menuView.ExaminateItemPanel.Set3dGuiTouch(false);

				m_menuView.TextFullPanel.Open(multiText.text);
				m_menuView.TextFullPanel.onBackPressedEvent = OpenLetterPanelBackEvent;
				m_menuView.TextFullPanel.onChangeText = OpenLetterPanelChangeTextEvent;
				m_gameplayMenuManager.helperSwitcher.SwitchHelper(HelpersSwitcher.HelperState.ExaminatePopup);
				
				
			}
			else
			{
				m_menuView.ExaminateItemPanel.SetTemporalTextOnDescription(multiText.text);
			}

		}

		public void ShowItemCommentary(string itemId, string commentaryId, int page = 0)
		{

			var text = m_gameplayMenuManager.GetItemCommentary(itemId, commentaryId, 0);

			if (text.TextType == TS.Items.CollectableText.TextType.LETTERPOPUP)
			{
				m_menuView.ExaminateItemPanel.HideNoLetterItems();
				m_menuView.ExaminateItemPanel.Set3dGuiTouch(false);
				m_menuView.TextFullPanel.Open(text.TextList);
				m_menuView.TextFullPanel.onBackPressedEvent = OpenLetterPanelBackEvent;
				m_menuView.TextFullPanel.onChangeText = OpenLetterPanelChangeTextEvent;
				m_gameplayMenuManager.helperSwitcher.SwitchHelper(HelpersSwitcher.HelperState.ExaminatePopup);
			}
			else
			{
				// A plain commentary is wrapped in a one-element list because the panel's
				// temporary-text call takes a list.
				var tempTextArray = new List<string>();
				tempTextArray.Add(text.Text);
				m_menuView.ExaminateItemPanel.SetTemporalTextOnDescription(tempTextArray);
			}
		}


		private void OpenLetterPanelBackEvent()
		{
			m_menuView.ExaminateItemPanel.HideNoLetterItems(false);
			m_menuView.TextFullPanel.Close();
			m_menuView.ExaminateItemPanel.Set3dGuiTouch(true);
			m_gameplayMenuManager.helperSwitcher.SwitchHelper(HelpersSwitcher.HelperState.Examinate);
		}

		private void OpenLetterPanelChangeTextEvent(int page)
		{

		}


		public override void OnExit(string eventID = "None")
		{
			m_menuView.notInGrid = false;
			m_menuView.GrabItemPanel.OpenLetterPanelEvent = null;
			m_menuView.TextFullPanel.onBackPressedEvent = null;
			m_menuView.TextFullPanel.Close();
			m_menuView.Cursor.Close();
			m_menuView.ItemGrid.Close();
			m_menuView.ExaminateItemPanel.OnViewCloseButton -= GrabPanelGrabAccepted;

			m_gameplayMenuManager.UserActionEvent = null;
			m_menuView.Close(true);

		}
		public void Update()
		{
			U_CalculateMousePosition();
			// Checked every frame. When the 3D object reaches its Disabled state while isExit is
			// set, the flag is cleared first so the close runs only once, and then the manager
			// closes the menu. The animator is turned off whenever that state is reached.
			if (m_menuView.GUI3DObjectIsState("Disabled"))
			{
				if (m_menuView.Gui3DObjectAnimator.GetBool("isExit"))
				{
					m_menuView.Gui3DObjectAnimator.SetBool("isExit", false);
					OnEndAddItemAnimationReady();
				}
				m_menuView.Gui3DObjectAnimator.enabled = false;
			}
		}

		private void GrabPanelGrabAccepted()
		{
			if (!m_objectToShowLoaded) return;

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

		private void OnUserActionEvent(UserInputManager.UserAction action, object payload)
		{
			// While any view animation is playing, the stored analog and D-pad movement are zeroed
			// and the action is dropped, so the cursor cannot drift during a transition.
			if (m_menuView.AnimatorIsPlaying())
			{
				m_menuView.LastAnalogMovement = new Vector3(0, 0, 0);
				m_menuView.DPADInput = new Vector3(0, 0, 0);

				return;
			}

			if (action == UserInputManager.UserAction.LeftAxisMove)
			{

				var analogmovement = (Vector2)payload;



				// Dead zone: a squared length above 0.001 (a length of about 0.032) counts as
				// movement. For example, (0.02, 0.02) gives 0.0008, which is treated as no
				// movement.
				if (analogmovement.sqrMagnitude > 0.001)
				{
					m_menuView.LastAnalogMovement = new Vector3(analogmovement.x, analogmovement.y, 0);
				}
				else
				{
					m_menuView.LastAnalogMovement = new Vector3(0, 0, 0);
				}
			}




			if (action == UserInputManager.UserAction.DPADMove)
			{
				// The previous D-pad value goes into lastDPADInput before the new one is stored
				// normalized; a diagonal of (1, 1) becomes about (0.71, 0.71).
				m_menuView.lastDPADInput = m_menuView.DPADInput;
				m_menuView.DPADInput = ((Vector2)payload).normalized;
			}






			if (action == UserInputManager.UserAction.ActionateHintable)
			{
				m_menuView.Cursor.OnMouseClickLeftDown();
				m_menuView.Cursor.OnMouseClickLeftUp();
			}

			if (isClosing) return;

            m_menuView.TextFullPanel.UserActionEvent(action, payload);
			// The full-text panel receives every action first, and Cancel accepts the item only
			// when CloseTextFullPanel returns false.
			if (action == UserInputManager.UserAction.Cancel && !m_menuView.CloseTextFullPanel())
			{
				GrabPanelGrabAccepted();
			}
		}

        /// <summary>
        /// Repeats the OnExit teardown step for step, so a reset from outside the FSM leaves the
        /// view, the handlers and the manager slot as a normal exit would.
        /// </summary>
        public void ForcedReset()
        {
			m_menuView.notInGrid = false;
			m_menuView.GrabItemPanel.OpenLetterPanelEvent = null;
			m_menuView.TextFullPanel.onBackPressedEvent = null;
			m_menuView.TextFullPanel.Close();
			m_menuView.Cursor.Close();
			m_menuView.ItemGrid.Close();
			m_menuView.ExaminateItemPanel.OnViewCloseButton -= GrabPanelGrabAccepted;

			m_gameplayMenuManager.UserActionEvent = null;
			m_menuView.Close(true);
		}

        public void OnSceneEnter()
        {
		}
    }
}
