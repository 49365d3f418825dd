/*
 * Runs the inventory screen of the gameplay menu while it is in its normal state. OnEnter wires
 * the view's grid, tab, exit-confirmation and examine-panel delegates plus the manager's input
 * events, and OnExit clears them and resets the grab state. Selecting a grid item opens a submenu
 * of option ids, and OnMenuOptionSelected routes each id to equip, heal, grab, combine, change
 * clothes or examine. Grab and use flags live on GameplayMenuManager through wrapper properties,
 * so they are shared beyond this state. Opening the examine panel saves the selected grid item and
 * grab flag, and closing it restores both.
 */
using System;
using System.Collections.Generic;
using Abstract.FSM;
using static SceneDataSO;
using TS.Items;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

namespace TS.Gameplay.Menu
{
	/// <summary>
	/// Uses m_menuManager, m_menuView, m_itemOnExaminatePanel and isOpenExaminateItemPanel, none of
	/// which is declared in this class.
	/// </summary>
	public class GM_StateNormal : GM_BaseState
	{
		private UserInputManager m_userInputManager;
		/// <summary>
		/// Turns on the "use_item" option and the menu blur during examination; set through
		/// EnableUseItemOnWorld and cleared in OnExit.
		/// </summary>
		private bool m_enabledUseItemOnWorld = false;
		private bool m_usingItemAutoDrop = false;
		/// <summary>
		/// Set by the "combine_item" option. While true, the next grid selection becomes the second
		/// item of a combination and the top tabs stay disabled.
		/// </summary>
		public bool isCombining;
		/// <summary>
		/// Holds the grid item that was selected when the examine panel opened, so closing the
		/// panel can reselect its button and, if needed, grab it again.
		/// </summary>
		protected CollectableGuiItem m_itemOnGridSaved = null;
		/// <summary>
		/// Set when the examine panel opens while an item is grabbed by click;
		/// OnExaminationWindowClose reads it to grab the item again.
		/// </summary>
		protected bool m_itemSavedIsUsingClick = false;
		/// <summary>
		/// True while an examine panel opened by this state is showing. Cancel then closes the
		/// panel, mouse-over packets are ignored, and both close methods return early when it is
		/// false.
		/// </summary>
		private bool externalItemOpen = false;
		/// <summary>
		/// Makes Cancel do nothing while the examine panel is opening; the completion callback
		/// passed to OpenPanel clears it.
		/// </summary>
		private bool m_examinateItemBlockedInput;
		/// <summary>
		/// These wrappers read and write the manager's fields, so the grab state outlives this
		/// object and is seen by any code holding the manager; OnExit resets all of them.
		/// </summary>
		public bool isItemGrabbed { get => m_menuManager.isItemGrabbed; set => m_menuManager.isItemGrabbed = value; }
		public string m_usingItemId { get => m_menuManager.m_usingItemId; set => m_menuManager.m_usingItemId = value; }
		public bool m_isUsingItem { get => m_menuManager.m_isUsingItem; set => m_menuManager.m_isUsingItem = value; }
		public bool m_usingItemClick { get => m_menuManager.m_usingItemClick; set => m_menuManager.m_usingItemClick = value; }
		private CollectableGuiItem m_itemOnGridSelected { get => m_menuManager.m_itemOnGridSelected; set => m_menuManager.m_itemOnGridSelected = value; }
		public IFakeCursor Cursor => m_menuView.Cursor;

		// explicit propierties
		public bool canExitMenuWithInput = false;

		/// <summary>
		/// Follows the manager's OnInputEnabled event. When false, stick and D-pad navigation still
		/// update the view, but every later action in OnUserActionEvent is ignored.
		/// </summary>
		private bool isInputEnabled = true;
		/// <summary>
		/// While true, weapons get no equip or unequip option; OnExit resets it.
		/// </summary>
		public bool isPuzzleZoomMenu = false;

		public Action<string> OnItemPuzzleReadyEvent = null;
		/// <summary>
		/// Receives the item base id with true when an item is grabbed through "use_item", and with
		/// false when a grab is released. OnExit nulls it, so listeners must subscribe again after
		/// each entry.
		/// </summary>
		public Action<string, bool> OnGrabUsableItemEvent = null;
		public Action<bool, CollectableGuiItem> OnEquipItemEvent = null;
		public Action OnButtonExitPressedEvent = null;

		/// <summary>
		/// Grid button selected last; it is deselected when a different button is chosen, marked
		/// during combine, and deselected by Cancel while an item is held.
		/// </summary>
		ButtonItemGameplayMenuBehaviour currentSelectedGrid;
		/// <summary>
		/// Runs once when the examine panel closes and is then cleared; OnAddItem uses it to pass
		/// the packet callback.
		/// </summary>
		private Action UserCloseExaminateCallback;

		public GM_StateNormal(GameplayMenuManager gameplayMenuManager, GameplayMenuGeneralView gameplayMenuGeneralView, UserInputManager userInputManager, FSMState owner) : base(gameplayMenuManager, gameplayMenuGeneralView, owner)
		{
		}

		/// <summary>
		/// Every handler is added with +=, so a second OnEnter without an OnExit in between would
		/// subscribe them twice.
		/// </summary>
		public override void OnEnter(string eventID = "None")
		{
			canExitMenuWithInput = true;
			isInputEnabled = true;
			isCombining = false;
			m_menuView.DisableTopPanelButtons(false);
			m_menuView.DisableMenuFullPanel(false);
			var data = m_menuManager.m_MenuData;

			m_menuView.TopPanel.SetWeapon(data.equippedWeapon);
			UpdateHealth();

			m_menuView.Cursor.Open();
			m_menuView.ExaminateItemPanel.On3DImagePressed += OnItemVisualizationPressed;
			m_menuView.ExaminateItemPanel.OnItemPuzzleCompleted += OnItemPuzzleReady;
			m_menuView.ExaminateItemPanel.OnViewCloseButton += OnExaminationWindowClose;

			m_menuView.ItemGrid.Open();
			m_menuView.ItemGrid.SetData(data.items);
			m_menuView.ItemGrid.OnItemSelected += OnItemOnGridSelected;

			m_menuView.TopPanel.Open();
			m_menuView.TopPanel.SetSelection(0);
			m_menuView.TopPanel.OnButtonPressed += OnTopPannelButtonPressed;

			m_menuView.DownPanel.Open();
			// The down panel's exit only opens the confirmation. Confirming raises
			// OnButtonExitPressedEvent, and cancelling first resets and then reopens the down
			// panel, because both handlers sit on one multicast delegate.
			m_menuView.DownPanel.OnButtonExitPressed = m_menuView.ConfirmMenu.Open;
			m_menuView.ConfirmMenu.OnButtonExitPressed = OnButtonExitPressed;
			m_menuView.ConfirmMenu.OnButtonCancelPressed = m_menuView.DownPanel.Reset;
			m_menuView.ConfirmMenu.OnButtonCancelPressed += m_menuView.DownPanel.Open;

			m_menuManager.UserActionEvent += OnUserActionEvent;

			m_menuManager.OnInputEnabled += OnInputEnabledFromGame;

			m_itemOnGridSaved = null;

			// The view opens before the default grid option is chosen and the entry animation
			// starts.
			m_menuView.Open(true);

			m_menuView.SetDefaultGridOption();

			m_menuView.TriggerEntryAnimation();
		}

		private void OnInputEnabledFromGame(bool inputEnabled) => isInputEnabled = inputEnabled;

		/// <summary>
		/// The exit animation starts at once, but panels are reset and the canvas turned off only
		/// when it completes; every line after it runs straight away.
		/// </summary>
		public override void OnExit(string eventId = "None")
		{
			currentSelectedGrid = null;
			m_itemOnGridSaved = null;
			isPuzzleZoomMenu = false;
			m_menuView.TriggerExitAnimation(() =>
			{
				m_menuView.ResetPanelsAndTurnOffCanvas(0);
			});

			m_enabledUseItemOnWorld = false;
			// Assigning null removes every handler on these view delegates, not only the ones this
			// state added.
			m_menuView.ExaminateItemPanel.On3DImagePressed = null;
			m_menuView.ExaminateItemPanel.OnViewCloseButton = null;
			m_menuView.ExaminateItemPanel.OnItemPuzzleCompleted = null;
			m_menuView.Cursor.Close();
			m_menuView.ItemGrid.OnItemSelected = null;
			m_menuView.TopPanel.OnButtonPressed = null;

			isOpenExaminateItemPanel = false;

			m_menuView.DownPanel.OnButtonExitPressed = null;
			m_menuView.ConfirmMenu.OnButtonExitPressed = null;
			m_menuView.ConfirmMenu.OnButtonCancelPressed = null;

			isItemGrabbed = false;
			m_itemOnGridSelected = null;
			m_itemOnExaminatePanel = null;
			OnGrabUsableItemEvent = null;

			m_usingItemClick = false;
			m_usingItemId = null;
			m_isUsingItem = false;

			m_menuManager.UserActionEvent -= OnUserActionEvent;
			m_menuView.ExaminateItemPanel.OnViewCloseButton = null;
			SetUsingItemAutoDrop(false);
		}

		/// <summary>
		/// Moves the fake cursor every frame. Once the 3D object's animator reports the "Disabled"
		/// state, it clears "isExit" and turns the animator off, and it stays off until other code
		/// turns it back on.
		/// </summary>
		public override void Update()
		{
			U_CalculateMousePosition();
			if(m_menuView.GUI3DObjectIsState("Disabled"))
			{
				if (m_menuView.Gui3DObjectAnimator.GetBool("isExit"))
				{
					m_menuView.Gui3DObjectAnimator.SetBool("isExit", false);
				}
				m_menuView.Gui3DObjectAnimator.enabled = false;
			}
		}

		private void OnButtonExitPressed()
		{
			OnButtonExitPressedEvent?.Invoke();
		}

		/// <summary>
		/// Acts in three modes. While combining, the chosen item is paired with the item selected
		/// when combining began. While an item is held, the selection is undone. Otherwise a
		/// context submenu is built for the item.
		/// </summary>
		private void OnItemOnGridSelected(ButtonItemGameplayMenuBehaviour itemSelected)
		{
			if (isCombining)
			{
				if (currentSelectedGrid != itemSelected)
				{
					// A previous selection is deselected only when a different button is chosen,
					// so choosing the same button again keeps its highlight.
					currentSelectedGrid?.DeselectButton();
				}
				currentSelectedGrid = itemSelected;
				m_itemOnExaminatePanel = itemSelected.ItemData;
				var mergeCenterItem = m_itemOnGridSelected;
				var mergeItem = m_itemOnExaminatePanel;

				// Items that consume each other are handled on the grid and combining ends at
				// once. Any other pair goes to the manager, which answers through
				// OnMergeRequestAnswer.
				if (CollectableGuiItem.ItemsCanBeConsumedBetweenThem(mergeItem, mergeCenterItem))
				{
					ConsumeItemsBetweenThemOnGrid(mergeItem, mergeCenterItem);
					isCombining = false;
					DeselectView();
				}
				else OnMergeItems();

				// Both outcomes release the grab flag and restore the default cursor sprite.
				isItemGrabbed = false;
				m_menuView.Cursor.ResetDefaultSprite();
			}
			else if (m_isUsingItem)
			{
				itemSelected.DeselectButton();
				return;
			}
			else
			{
				if (currentSelectedGrid != itemSelected)
				{
					currentSelectedGrid?.DeselectButton();
				}

				currentSelectedGrid = itemSelected;
				var itemData = itemSelected.ItemData;
				m_itemOnGridSelected = itemData;

				var options = new List<ItemMenuOptionBehaviour.ButtonDefinition>();

				// For example, an unequipped weapon that has CollectableItemSaveData and is not an
				// archive, outside puzzle zoom, gets "equip", "examinate_item" and "combine_item",
				// in that order.
				if (itemData.IsItem || itemData.IsResource)
				{
					if (itemData.IsWeapon)
					{
						// Equip options need save data of type CollectableItemSaveData; its
						// IsEquiped flag chooses between unequip and equip.
						if ((itemData.GetSaveData() as CollectableItemSaveData) is var itemSaveData && itemSaveData != null && !isPuzzleZoomMenu)
						{
							if (itemSaveData.IsEquiped)
							{
								options.Add(new ItemMenuOptionBehaviour.ButtonDefinition("unequip", "Elrak"));
							}
							else
							{
								options.Add(new ItemMenuOptionBehaviour.ButtonDefinition("equip", "Equip"));
							}
						}
					}

					if (itemData.IsHealth)
					{
						if (itemData.GetSaveData() as CollectableItemSaveData is var itemSaveData && itemSaveData != null)
						{
							options.Add(new ItemMenuOptionBehaviour.ButtonDefinition("heal", "Heal"));
						}

					}

					// Grabbing for use in the world is offered only after
					// EnableUseItemOnWorld(true).
					if (itemData.IsUsable && m_enabledUseItemOnWorld)
					{
						options.Add(new ItemMenuOptionBehaviour.ButtonDefinition("use_item", "Grab"));
					}
				}

				// Every item can be examined; combine is left out only for archives, and only
				// skins can change clothes.
				options.Add(new ItemMenuOptionBehaviour.ButtonDefinition("examinate_item", "Examinate"));

				if (!itemData.IsArchive)
				{
					options.Add(new ItemMenuOptionBehaviour.ButtonDefinition("combine_item", "Combine"));
				}

				if(itemData.IsSkin)
				{
					options.Add(new ItemMenuOptionBehaviour.ButtonDefinition("change_clothes", "Change Clothes"));
				}

				m_menuView.currentOption = itemSelected.navButton;

				// The grid button becomes the submenu's resolve destination, so leaving the
				// submenu can lead back to this button.
				m_menuView.ItemGrid.MenuItemOption.navItemReference.resolveDestination = (NavItemButton)m_menuView.currentOption;

				var submenu = m_menuView.ItemGrid.MenuItemOption.OpenMenu(options, OnMenuOptionSelected, "SubMenuItem");

				m_menuView.currentOption = submenu;
				// A tween from 0 to 0 acts only as a 0.05 second timer, so the cursor is placed in
				// the submenu after it opens.
				LeanTween.value(m_menuView.currentOption.GetGameObject(), 0, 0, 0.05f).setOnComplete(() =>
				{
					m_menuView.PlaceCursorInCurrentOption();
				});
			}
		}

		/// <summary>
		/// Callers first make m_itemOnGridSelected the same item, because its mouse sprite is
		/// preferred over the item's UiSprite. Sets the shared grab flags and disables the full
		/// panel until OnClickAcceptedWithItemUsed runs.
		/// </summary>
		private void SetItemGrabbed(CollectableGuiItem item, bool notifyGrabbed = false)
		{
			m_menuView.ViewButtonHint.Open();

			m_itemOnGridSaved = null;

			Sprite guiItemSprite = item.UiSprite;

			if (m_itemOnGridSelected.UiSpriteMouse != null)
			{
				guiItemSprite = m_itemOnGridSelected.UiSpriteMouse;
			}

			// si el item que estamos agarrando es interactuable le decimos al main menu que el item esta grabbeado y lo puede usar en el mundo
			if (notifyGrabbed)
			{
				OnGrabUsableItemEvent?.Invoke(item.ItemBaseId, true);
			}

			m_usingItemId = item.ItemBaseId;
			m_menuView.DisableMenuFullPanel(true);
			m_isUsingItem = true;
			m_usingItemClick = true;
			m_menuView.Cursor.SetItemSprite(guiItemSprite);
		}

		/// <summary>
		/// After any option, if the view still has a current option, the cursor moves to the parent
		/// of that nav button. "examinate_item" clears currentOption inside OpenExaminateItemPanel,
		/// so it skips that move.
		/// </summary>
		private void OnMenuOptionSelected(string option)
		{
			switch (option)
			{
				case "close_item_menu":
					{
						m_menuView.ItemGrid.MenuItemOption.CloseMenu();
					}
					break;
				case "examinate_item":
					OpenExaminateItemPanel(m_itemOnGridSelected);
					break;
				case "use_item":
					{
						m_menuView.ItemGrid.MenuItemOption.CloseMenu();

						// These returns also skip the cursor move after the switch; nothing is
						// grabbed while another item is held, and nothing is grabbed unless the
						// selection is an item or a resource.
						if (m_isUsingItem) return;

						if (!m_itemOnGridSelected.IsItem && !m_itemOnGridSelected.IsResource) return;

						SetItemGrabbed(m_itemOnGridSelected, true);
						PlayMonoliticSFX("MenuClick");
					}
					break;
				case "equip":
					{
						m_menuView.ItemGrid.MenuItemOption.CloseMenu();
						m_menuManager.OnGuiEquipWeapon(true, m_itemOnGridSelected);
						PlayMonoliticSFX("MenuEquip");

					}
					break;
				case "unequip":
					{
						m_menuView.ItemGrid.MenuItemOption.CloseMenu();
						m_menuManager.OnGuiEquipWeapon(false, m_itemOnGridSelected);
						PlayMonoliticSFX("MenuEquip");
						break;
					}
				case "combine_item":
					{
						isCombining = true;
						// The button is marked and the tabs are disabled, so the grid cannot
						// change while the second item is being chosen.
						currentSelectedGrid.CombineButton(true);
						m_menuView.DisableTopPanelButtons(true);
						m_menuView.ItemGrid.MenuItemOption.CloseMenu();
						PlayMonoliticSFX("MenuClick");
					}
					break;
				case "heal":
					{
						m_menuManager.RequestHealPlayerWithObject(m_itemOnGridSelected);
						PlayMonoliticSFX("MenuHeal");
						m_menuView.ItemGrid.MenuItemOption.CloseMenu();
						// After the heal request, one unit of the selected item is removed by its
						// UID.
						RemoveItemEvent(m_itemOnGridSelected.UID, 1);
					}
					break;
				case "change_clothes":
					{
						Debug.Log(m_itemOnGridSelected.ItemBaseId);
						// The manager maps the item base id to a skin value, which the user data
						// manager stores as the current skin.
						var skinEnum = m_menuManager.ChangeClothes(m_itemOnGridSelected.ItemBaseId);
						m_menuManager.m_userDataManager.SetCurrentSkin(skinEnum);
						m_menuView.ItemGrid.MenuItemOption.CloseMenu();
					}
					break;
			}

			if (m_menuView.currentOption != null)
			{
				m_menuView.currentOption = ((NavItemButton)m_menuView.currentOption).navigationReferences.parent.Resolve();
				m_menuView.PlaceCursorInCurrentOption();
			}
		}

		/// <summary>
		/// Every menu sound plays through the same "MenuSFX_MenuClick" container, with the given id
		/// choosing the sound.
		/// </summary>
		private void PlayMonoliticSFX(string id)
		{
			var mcId = "MenuSFX_MenuClick";
			SFXManagerProxy.Instance.PlayMonolithicSFX(mcId, id);
		}

		/// <summary>
		/// Blocks Cancel, leaves grid navigation, switches the helper to Examinate and saves the
		/// callback before opening the panel.
		/// </summary>
		private void OpenExaminateItemPanel(CollectableGuiItem itemSelected, Action callback = null)
		{
			m_examinateItemBlockedInput = true;
			m_menuView.notInGrid = true;
			m_menuView.currentOption = null;
			m_menuManager.helperSwitcher.SwitchHelper(HelpersSwitcher.HelperState.Examinate);
			externalItemOpen = true;
			UserCloseExaminateCallback = callback;

			m_menuView.ItemGrid.MenuItemOption.CloseMenu();
			m_itemOnExaminatePanel = itemSelected;
			// When nothing is selected, as with an item added by a packet, the examined item
			// counts as the selection, so its description and observable prefab can be read.
			if (m_itemOnGridSelected == null)
			{
				m_itemOnGridSelected = m_itemOnExaminatePanel;
			}

			isOpenExaminateItemPanel = true;
			var l = m_menuManager.GetCurrentLang();
			ExaminateItemOption(m_itemOnExaminatePanel.ItemBaseId, m_itemOnGridSelected.GetItemDescription(l), m_itemOnGridSelected, m_itemOnGridSelected.ObservableItem);
			m_menuView.ExaminateItemPanel.SetViewCloseButton(false);

			// A held item is remembered before OnClickAcceptedWithItemUsed releases it, so it can
			// be held again when the panel closes.
			if (m_usingItemClick)
				m_itemSavedIsUsingClick = true;

			OnClickAcceptedWithItemUsed();

			// queremos guardar el item que estamos examinando para poder volverlo a abrir despues
			m_itemOnGridSaved = m_itemOnGridSelected;
			m_itemOnGridSelected = null;
		}

		/// <summary>
		/// Finds the grid button for guiItem, marks its equipped state and refreshes the top panel
		/// weapon from the menu data; logs if no button matches.
		/// </summary>
		public void EquipItem(bool equip, int guiItem)
		{
			var b = m_menuView.ItemGrid.GetItemButton(guiItem);
			if (b != null)
			{
				b.SetWeaponEquipped(equip);
				var data = m_menuManager.m_MenuData;

				m_menuView.TopPanel.SetWeapon(data.equippedWeapon);
			}
			else
			{
				Debug.Log("equip item button not founded");
			}

		}

		public void UpdateHealth()
		{
			m_menuView.TopPanel.health = m_menuManager.m_MenuData.playerHealth;
		}

		/// <summary>
		/// Blurs the menu when world use is on, raises the observation event, wires the hint and
		/// letter handlers and opens the panel. OnExitAnimationComplete is cleared before the exit
		/// animation so no earlier completion handler runs.
		/// </summary>
		private void ExaminateItemOption(string itemid, string description, CollectableGuiItem guiItem, GameObject prefab)
		{
			if (m_enabledUseItemOnWorld)
			{
				m_menuManager.SetMenuBlur(true);
			}

			m_menuView.ItemGrid.transform.position = m_menuView.ItemGrid.transform.position + new Vector3(0, 0, 0);

			OnItemObservationPanelOpen?.Invoke(true);
			m_menuView.ExaminateItemPanel.ShowHintTextEvent = ShowItemCommentary;
			m_menuView.ExaminateItemPanel.OpenLetterOrBanerEvent = ShowItemOrLetterTextEvent;
			m_menuView.ExaminateItemPanel.OpenPanel(itemid, description, guiItem, prefab, null, () =>
			{
				m_examinateItemBlockedInput = false;
			});

			m_menuView.OnExitAnimationComplete = null;

			m_menuView.TriggerExitAnimation(null);
		}

		/// <summary>
		/// Letter popups cover the examine panel with the full text panel and turn off 3D touch
		/// until OpenLetterPanelBackEvent undoes it; any other text type only replaces the
		/// description for a while.
		/// </summary>
		public void ShowItemOrLetterTextEvent(string itemTextID)
		{
			var text = m_menuManager.GetItemObsText(itemTextID);
			if (text.type == ItemObservation.TextType.LETTERPOPUP)
			{
				m_menuView.ExaminateItemPanel.HideNoLetterItems(true);
				m_menuView.currentOption = m_menuView.TextFullPanel.GetActiveButton();
				m_menuView.ExaminateItemPanel.Set3dGuiTouch(false);
				m_menuView.TextFullPanel.Open(text.text);
				m_menuView.TextFullPanel.onBackPressedEvent = OpenLetterPanelBackEvent;
				m_menuView.TextFullPanel.onChangeText = OpenLetterPanelChangeTextEvent;

				m_menuManager.helperSwitcher.SwitchHelper(HelpersSwitcher.HelperState.ExaminatePopup);
			}
			else
			{
				m_menuView.ExaminateItemPanel.SetTemporalTextOnDescription(text.text);
			}
		}

		/// <summary>
		/// Closes one layer per call: the full text panel first, then the examine panel, and only
		/// when neither was open it asks the manager to close the menu.
		/// </summary>
		public void ExaminationWindowCloseCommand()
		{
			if (m_menuView.CloseTextFullPanel()) return;
			if (m_menuView.isExaminateItemPanelOpen)
			{
				m_examinateItemBlockedInput = true;
				OnExaminationWindowClose();
				m_examinateItemBlockedInput = false;
				
				return;
			}

			m_menuManager.UserTryToCloseMenu();
		}

		/// <summary>
		/// Does nothing unless this state opened the panel. It then restores the helper for the
		/// current menu state, refills the grid for the current tab, plays the entry animations and
		/// either grabs the saved item again or shows the hand cursor.
		/// </summary>
		public void OnExaminationWindowClose()
		{
			if (!externalItemOpen)
				return;
			 
			m_menuView.CloseExaminatePanel(false);
			 
			externalItemOpen = false;
			m_menuView.notInGrid = false;
			if (m_menuManager.currentMenuState == GameplayMenuManager.GameplayMenuState.Normal)
			{
				m_menuManager.helperSwitcher.SwitchHelper(HelpersSwitcher.HelperState.NormalMenu);
			}
			else if (m_menuManager.currentMenuState == GameplayMenuManager.GameplayMenuState.InteractuableZoom)
			{
				m_menuManager.helperSwitcher.SwitchHelper(HelpersSwitcher.HelperState.InteractiveZoom);
			}
			else if (m_menuManager.currentMenuState == GameplayMenuManager.GameplayMenuState.Commentary)
			{
				m_menuManager.helperSwitcher.SwitchHelper(HelpersSwitcher.HelperState.Commentary);
			}
			OnTopPannelButtonPressed(m_menuView.TopPanel.currentOption);			
			CloseExaminationPanel();
			m_menuView.SetGUI3DObjectTrigger("RotateObjectIn");
			m_menuView.TriggerEntryAnimation();

			if (m_enabledUseItemOnWorld)
			{
				m_menuManager.SetMenuBlur(false);
			}

			// comprobamos si el item que teniamos agarrado lo hemos requerido para ver su descripcion
			// y lo volvemos a poner cogido
			if (m_itemSavedIsUsingClick)
			{
				m_itemSavedIsUsingClick = false;
				m_itemOnGridSelected = m_itemOnGridSaved;
				SetItemGrabbed(m_itemOnGridSaved, false);
			}
			else
				GameplayMenuFakeCursor.Instance.SetCursorType(GameplayMenuFakeCursor.PointerType.Hand);

			if (m_itemOnGridSaved != null)
			{
				currentSelectedGrid = m_menuView.ItemGrid.GetItem(m_itemOnGridSaved);
				// The saved item may no longer be on the grid, for example after it was consumed.
				// In that case the close callback runs and the method stops here.
				if (currentSelectedGrid == null)
				{
					UserCloseExaminateCallback?.Invoke();
					UserCloseExaminateCallback = null;
					return;
				}
				m_menuView.currentOption = currentSelectedGrid.navButton;
				// A tween from 0 to 0 delays cursor placement on the saved grid button by 0.2
				// seconds.
				LeanTween.value(m_menuView.currentOption.GetGameObject(), 0, 0, 0.2f).setOnComplete(() =>
				{
					m_menuView.PlaceCursorInCurrentOption();
				});
			}

			// The close callback runs once whether or not the saved grid item was found.
			UserCloseExaminateCallback?.Invoke();
			UserCloseExaminateCallback = null;
		}

		/// <summary>
		/// Letter-type commentary opens the full text panel with the text list; any other type is
		/// wrapped in a one-element list for the description.
		/// </summary>
		public void ShowItemCommentary(string itemId, string commentaryId, int page = 0)
		{
			var text = m_menuManager.GetItemCommentary(itemId, commentaryId, 0);

			if (text.TextType == CollectableText.TextType.LETTERPOPUP)
			{
				m_menuView.ExaminateItemPanel.HideNoLetterItems(true);
				m_menuView.currentOption = m_menuView.TextFullPanel.GetActiveButton();
				m_menuView.ExaminateItemPanel.Set3dGuiTouch(false);
				m_menuView.TextFullPanel.Open(text.TextList);
				m_menuView.TextFullPanel.onBackPressedEvent = OpenLetterPanelBackEvent;
				m_menuView.TextFullPanel.onChangeText = OpenLetterPanelChangeTextEvent;
			}
			else
			{
				List<string> commentaryText = new List<string>();
				commentaryText.Add(text.Text);
				m_menuView.ExaminateItemPanel.SetTemporalTextOnDescription(commentaryText);
			}
		}

		private void OpenLetterPanelChangeTextEvent(int page)
		{

		}

		/// <summary>
		/// Reverses the letter popup: shows the hidden items again, closes the full text panel,
		/// turns 3D touch back on and returns the helper to Examinate.
		/// </summary>
		private void OpenLetterPanelBackEvent()
		{
			m_menuView.ExaminateItemPanel.HideNoLetterItems(false);
			m_menuView.TextFullPanel.Close();
			m_menuView.ExaminateItemPanel.Set3dGuiTouch(true);
			m_menuView.currentOption = null;
			m_menuManager.helperSwitcher.SwitchHelper(HelpersSwitcher.HelperState.Examinate);
		}

		/// <summary>
		/// Tab 0 shows items, 1 resources and 2 files. Any other value leaves the grid as it was,
		/// but the cursor still moves to the top panel.
		/// </summary>
		private void OnTopPannelButtonPressed(int buttonPressed)
		{
			var data = m_menuManager.m_MenuData;

			CloseExaminationPanel();
			switch (buttonPressed)
			{
				case 0: // ITEMS

					m_menuView.TopPanel.SetSelection(0);
					m_menuView.ItemGrid.SetData(data.items);
					break;

				case 1: // RESOURCES

					m_menuView.TopPanel.SetSelection(1);
					m_menuView.ItemGrid.SetData(data.resources);
					break;

				case 2: // FILES

					m_menuView.TopPanel.SetSelection(2);
					m_menuView.ItemGrid.SetData(data.files);
					break;
			}

			m_menuView.currentOption = m_menuView.TopPanel.GetOption();
			m_menuView.PlaceCursorInCurrentOption();
		}

		private void U_CalculateMousePosition()
		{
			m_menuView.UpdateCursorPosition();
		}

		/// <summary>
		/// Pressing the 3D image only matters while an item is grabbed, and then requests a merge
		/// with the examined item.
		/// </summary>
		private void OnItemVisualizationPressed()
		{
			if (isItemGrabbed)
			{
				OnMergeItems();
				return;
			}
		}

		/// <summary>
		/// The manager answers through OnMergeRequestAnswer; if nobody handles OnItemMergeRequest,
		/// no answer comes and the combine state stays as it is.
		/// </summary>
		private void OnMergeItems()
		{
			m_menuManager.OnItemMergeRequest?.Invoke(m_itemOnExaminatePanel, m_itemOnGridSelected, OnMergeRequestAnswer);
		}

		/// <summary>
		/// On success the grid reloads the items list, whichever tab is shown, and the merged item
		/// opens for examination with Cancel blocked. On failure the first text of
		/// "Menu_CantCombine" is shown. Both paths deselect the grid.
		/// </summary>
		private void OnMergeRequestAnswer(bool mergeable, CollectableGuiItem mergedItem)
		{
			if (mergeable && mergedItem != null)
			{
				var data = m_menuManager.m_MenuData;
				var inventoryItems = data.items;
				m_menuView.ItemGrid.SetData(inventoryItems);
				m_menuView.ExaminateItemPanel.Close();
				OnItemObservationPanelOpen?.Invoke(false);
				CloseExaminationPanel();
				var l = m_menuManager.m_interactuableManager.GetCurrentLanguage();
				isCombining = false;
				m_menuView.DisableTopPanelButtons(false);
				m_menuView.DisableMenuFullPanel(false);
				m_examinateItemBlockedInput = true;
				// Set after CloseExaminationPanel so the new panel counts as opened by this state.
				externalItemOpen = true;
				ExaminateItemOption(mergedItem.ItemBaseId, mergedItem.GetItemDescription(l), mergedItem, mergedItem.ObservableItem);
			}
			else
			{
				isCombining = false;
				var title = m_menuManager.GetCommentary("Menu_CantCombine")[0].Text;
				m_menuManager.descriptionTextManager.CreateText(title, TextAlignment.Left);
			}

			DeselectView();
		}

		public void DeselectView()
		{
			m_menuView.DisableTopPanelButtons(false);
			m_menuView.ItemGrid.DeselectAllButtons();
		}

		public void OnItemPuzzleReady(string itemId)
		{
			OnItemPuzzleReadyEvent?.Invoke(itemId);
			CloseExaminationPanel();
		}

		/// <summary>
		/// The highlight always changes, but the sprite changes only when no item is held, so a
		/// held item's sprite stays on the cursor.
		/// </summary>
		public void MouseHighlight(bool enable, string spriteToApply = null)
		{
			m_menuView.Cursor.Highlight(enable);
			if (!m_isUsingItem)
			{
				m_menuView.Cursor.SetSprite(spriteToApply);
			}
		}

		/// <summary>
		/// The In state applies the pointer type and every other state restores the default sprite;
		/// both are skipped while an item is held.
		/// </summary>
		public void MouseHighlight(GameplayMenuManager.MouseOverInOutPacket.MouseState state, GameplayMenuFakeCursor.PointerType pointerType)
		{
			bool enable = state == GameplayMenuManager.MouseOverInOutPacket.MouseState.In;

			if (!m_isUsingItem)
			{
				if (enable)
				{
					m_menuView.Cursor.SetCursorType(pointerType);
				}
				else
				{
					m_menuView.Cursor.ResetDefaultSprite();
				}
			}
		}

		/// <summary>
		/// Opens an item from outside the grid. Unlike OpenExaminateItemPanel, it saves no grid
		/// item and does not block Cancel.
		/// </summary>
		public void ItemOpen(CollectableGuiItem collectableItem)
		{
			externalItemOpen = true;
			MouseHighlight(false);
			var l = m_menuManager.m_interactuableManager.GetCurrentLanguage();
			ExaminateItemOption(collectableItem.ItemBaseId, collectableItem.GetItemDescription(l), collectableItem, collectableItem.ObservableItem);
		}

		public void EnableUseItemOnWorld(bool enable = true)
		{
			m_enabledUseItemOnWorld = enable;
		}

		public void SetUsingItemAutoDrop(bool enable)
		{
			m_usingItemAutoDrop = enable;
		}

		public void ShowCommentary(string commentaryId)
		{
			Debug.Log("show commentary...");
			var texts = m_menuManager.GetCommentary(commentaryId);
			m_menuView.ExaminateItemPanel.SetTemporalTextOnDescription(texts);
		}

		/// <summary>
		/// Finds the puzzle by HintableId and its clickable point by interactuableId. Then "BH",
		/// "IW" or "IC" chooses the bare-hand, wrong-item or correct-item commentary; any other key
		/// makes the dictionary throw KeyNotFoundException.
		/// </summary>
		public void GetPuzzleComentaryIds(string interactuableId, string HintableId, string typeMessage)
		{
			var puzzle = m_menuManager.m_interactuableManager.GetInteractuableOfType<SceneInteractivePuzzle>(HintableId);
			if (puzzle == null)
			{
				Debug.Log("Puzzle HintableId ID not Found");
				return;
			}

			foreach (SceneInteractivePuzzle_Clickeable point in puzzle.ClickeablePoints)
			{
				if (point.InteractuableId == interactuableId)
				{
					Dictionary<string, string> getId = new Dictionary<string, string>();
					getId.Add("BH", point.OnItemBareHand);
					getId.Add("IW", point.OnItemWrong);
					getId.Add("IC", point.OnItemCorrect);
					ShowCommentary(getId[typeMessage]);
					return;
				}
			}

			Debug.Log("Puzzle HintableId ID Found, interactuable id not Found");
		}

		/// <summary>
		/// Reaches the base close only when this state opened the panel, and clears the flag, so a
		/// second call does nothing.
		/// </summary>
		protected override void CloseExaminationPanel()
		{
			if (!externalItemOpen)
				return;

			base.CloseExaminationPanel();

			externalItemOpen = false;
		}

		/// <summary>
		/// While a view animation plays, stored movement is cleared and the action is dropped.
		/// Stick and D-pad input is handled before the isInputEnabled check, so navigation keeps
		/// working while actions are disabled.
		/// </summary>
		private void OnUserActionEvent(UserInputManager.UserAction action, object payload)
		{
			if (m_menuView.AnimatorIsPlaying())
			{
				m_menuView.LastAnalogMovement = new Vector3(0, 0, 0);
				m_menuView.DPADInput = new Vector3(0, 0, 0);
				return;
			}
			if (action == UserInputManager.UserAction.LeftAxisMove)
			{
				Vector2 direction = (Vector2)payload;

				// A squared magnitude of 0.001 is a dead zone of about 0.03 stick deflection.
				if (direction.sqrMagnitude > 0.001)
				{
					m_menuView.LastAnalogMovement = new Vector3(direction.x, direction.y, 0.0f);
				}
				else
				{
					m_menuView.LastAnalogMovement = new Vector3(0, 0, 0);
				}
			}

			if (action == UserInputManager.UserAction.DPADMove)
			{
				// While an examine panel is open that OpenExaminateItemPanel did not open, such as
				// through ItemOpen, any D-pad press sends the cursor to the done button.
				if (!isOpenExaminateItemPanel && m_menuView.ExaminateItemPanel.isOpen && ((Vector2)payload).sqrMagnitude != 0)
				{
					m_menuView.MoveCursorToDoneButton(false);

					return;
				}
				m_menuView.lastDPADInput = m_menuView.DPADInput;
				// The previous D-pad value is kept before the new direction is stored as a unit
				// vector.
				m_menuView.DPADInput = ((Vector2)payload).normalized;
			}

			if (!isInputEnabled)
				return;

			// Acts as a full left click of the fake cursor, and first re-enables the panels when
			// nothing is held or being combined.
			if (action == UserInputManager.UserAction.ActionateHintable)
			{
				if (!m_isUsingItem && !isCombining)
				{
					m_menuView.DisableTopPanelButtons(false);
					m_menuView.DisableMenuFullPanel(false);
					m_usingItemClick = false;
				}

				m_menuView.Cursor.OnMouseClickLeftDown();
				m_menuView.Cursor.OnMouseClickLeftUp();
			}

			// Cancel undoes one thing per press, in this order: an open examination, a held item,
			// a combine, the text panel, then the examine panel or submenu, and last the menu
			// itself.
			if (action == UserInputManager.UserAction.Cancel)
			{
				if (m_examinateItemBlockedInput)
					return;

				if (externalItemOpen)
				{
					ExaminationWindowCloseCommand();
					return;
				}
				else if (m_isUsingItem)
				{
					// deseleccionamos el item
					currentSelectedGrid.DeselectButton();
					OnClickAcceptedWithItemUsed();
					return;
				}
				else if (isCombining)
				{
					DeselectView();
					isCombining = false;
					return;
				}
				else if (!m_menuView.CloseTextFullPanel())
				{
					bool examinePanelIsOpen = m_menuView.CloseExaminatePanel(true);
					bool subMenuIsOpen = m_menuView.CloseCurrentSubMenu();

					if (!subMenuIsOpen && !examinePanelIsOpen && canExitMenuWithInput)
					{
						m_menuManager.UserTryToCloseMenu();
					}
				}
			}

			// Opening the held item for examination saves the grab, and closing the panel restores
			// it.
			if (action == UserInputManager.UserAction.StartRunButton && m_isUsingItem)
			{
				OpenExaminateItemPanel(m_itemOnGridSelected);
			}

			if (action == UserInputManager.UserAction.SkipLeft || action == UserInputManager.UserAction.SkipRight)
			{
				if (!m_isUsingItem && !isCombining && !isOpenExaminateItemPanel)
				{
					int direction = action == UserInputManager.UserAction.SkipLeft ? -1 : 1;
					// Mathf.Repeat wraps the tabs: from tab 0, SkipLeft gives Repeat(-1, 3) = 2,
					// and from tab 2, SkipRight gives 0.
					int next = (int)Mathf.Repeat(m_menuView.TopPanel.currentOption + direction, 3);
					m_menuView.CloseCurrentSubMenu();
					OnTopPannelButtonPressed(next);
					return;
				}
			}

			if (action == UserInputManager.UserAction.RightAxisMove)
			{
				Vector2 direction = (Vector2)payload;

				// The scroll step is y times deltaTime divided by rows, times 10; for y = 1,
				// deltaTime = 0.016 and 4 rows, that is 0.04 per frame.
				if (direction.sqrMagnitude > 0.02)
				{
					int rows = m_menuView.GetRows();
					float value = m_menuView.itemGridScroll.verticalNormalizedPosition + (direction.y * Time.deltaTime / rows * 10f);
					m_menuView.TweenScrollHeight(value);
				}
			}
			// Every action that did not return earlier also reaches the full text panel.
			m_menuView.TextFullPanel.UserActionEvent(action, payload);
		}
		/// <summary>
		/// Releases any grab: restores the default cursor, re-enables the panels, clears the shared
		/// grab flags, raises the grab event with false and hides the button hint.
		/// </summary>
		public override void OnClickAcceptedWithItemUsed()
		{
			m_menuView.Cursor.ResetDefaultSprite();
			m_menuView.DisableTopPanelButtons(false);
			m_menuView.DisableMenuFullPanel(false);
			m_isUsingItem = false;
			m_usingItemId = null;
			OnGrabUsableItemEvent?.Invoke(m_usingItemId, false);
			m_usingItemClick = false;
			m_menuView.ViewButtonHint.Close();
		}

		/// <summary>
		/// An added item opens for examination at once, and the packet callback runs when that
		/// panel closes.
		/// </summary>
		protected override void OnAddItem(CollectableGuiItem item, Action packetCallback)
		{
			OpenExaminateItemPanel(item, packetCallback);
		}

		public void ExternalMouseOverPacket(GameplayMenuManager.MouseOverInOutPacket mouseOverPacket)
		{
			// si tenemos un item en examinatepanel el cursor no debe cambiar con los items al pasar por encima
			if (externalItemOpen)
				return;

			MouseHighlight(mouseOverPacket.mouseState, mouseOverPacket.pointerType);
		}

		/// <summary>
		/// Passing false disables the full menu panel and passing true enables it.
		/// </summary>
		public override void SetInputs(bool b)
		{
			m_menuView.DisableMenuFullPanel(!b);
		}
	}
}
