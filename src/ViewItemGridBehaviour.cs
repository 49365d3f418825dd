/*
 * Builds and drives the inventory item grid. It clones baseButton in rows of three, wires their
 * keyboard and gamepad navigation, fills them from a list of items and tracks which slot has its
 * item menu open. Slots report clicks back through SetItemMenu, which raises OnItemSelected, and
 * report hover through SetBottomTextID. SetData rebuilds the whole grid before filling it, so slot
 * references taken earlier point at destroyed slots afterwards. Lookups by item ID or UID search
 * m_itemButtons in order.
 */
using System;
using System.Collections.Generic;
using TMPro;
using TS.Items;
using UnityEngine;
using UnityEngine.UI;

public class ViewItemGridBehaviour : MonoBehaviour
{
	[SerializeField] private GameObject m_panelItems;
	[SerializeField] private ItemMenuOptionBehaviour m_itemMenuOptionBehaviour;
	[SerializeField] private Transform m_gridItemsParent;
	[SerializeField] private ScrollRect m_gridItemsScroll;
	[SerializeField] private MultilanguageUIAutotext bottomItemNameText;

	public ButtonItemGameplayMenuBehaviour baseButton;
	public NavItemParent navItemReference;
	public NavItemParent topPanelReference;
	/// <summary>
	/// The slot whose item menu is open; set by SetItemMenu and cleared by CloseItemMenu.
	/// </summary>
	private ButtonItemGameplayMenuBehaviour m_currentItemMenuOpened;
	/// <summary>
	/// Slots in grid order: index i sits in row i / 3 and column i % 3.
	/// </summary>
	public List<ButtonItemGameplayMenuBehaviour> m_itemButtons = new List<ButtonItemGameplayMenuBehaviour>();
	private MenuView m_menuView;

	public Action<ButtonItemGameplayMenuBehaviour> OnItemSelected;

	public ItemMenuOptionBehaviour MenuItemOption => m_itemMenuOptionBehaviour;

	private void OnDestroy()
	{
		OnItemSelected = null;
		m_itemButtons = null;
		m_itemButtons?.Clear();
		m_panelItems = null;
		m_itemMenuOptionBehaviour = null;
		m_gridItemsParent = null;
		m_gridItemsScroll = null;
		bottomItemNameText = null;
		baseButton = null;
		navItemReference = null;
		topPanelReference = null;
		m_currentItemMenuOpened = null;
	}
	
	public void InitialSetup()
	{
		m_itemMenuOptionBehaviour.Set(this);
		// Starts with 12 empty slots, which is four rows of three.
		ResetAndFillGrid(12);
		m_panelItems.SetActive(false);
		m_itemMenuOptionBehaviour?.CloseMenu();
	}

	public void ResetAndFillGrid(int count)
	{
		if (m_itemButtons != null)
		{
			foreach (var child in m_itemButtons)
			{
				// Both the slot object and its component are destroyed; every slot is rebuilt
				// below.
				GameObject.Destroy(child.gameObject);
				GameObject.Destroy(child);
			}
		}

		m_itemButtons = new List<ButtonItemGameplayMenuBehaviour>();
		// The template is active while it is cloned so the copies start active; it is hidden again
		// at the end.
		baseButton.gameObject.SetActive(true);

		float buttonSize = 272;
		float offset = 18f;
		// The content height fits whole rows: 12 slots give 4 rows, so the height is 4 * 272 + 18
		// = 1106.
		float numberOfRows = Mathf.Ceil(count / 3.0f);
		m_gridItemsParent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,
			numberOfRows * buttonSize + offset);
		m_gridItemsScroll.verticalScrollbar.numberOfSteps = 0;

		for (int i = 0; i < count; i++)
		{
			var b = Instantiate(baseButton, m_gridItemsParent);
			// Each clone is offset from the template's position by its column and row; slot 4 is
			// column 1, row 1, so it moves by (272, -272).
			b.GetComponent<RectTransform>().anchoredPosition +=
				new Vector2(i % 3 * buttonSize, -Mathf.Floor(i / 3) * buttonSize);
			if (b != null)
			{
				b.navButton = b.gameObject.GetComponent<NavItemButton>();
				b.navButton.gridID = i;

				m_itemButtons.Add(b);
				b.SetItemGridBehaviour(this);
				b.InitialSetup();
			}
		}

		m_gridItemsScroll.verticalNormalizedPosition = 1.0f;

		var parent = navItemReference;
		int rows = (int)Mathf.Ceil(count / 3f);

		// The wiring indexes i*3+2 in every row, so count must be a positive multiple of 3;
		// InitialSetup and SetData both pass one.
		for (int i = 0; i < rows; i++)
		{
			int columns = 3;

			// The parent's references are cleared on each row and then replaced after the loop.
			parent.SetMovement(new NavReferences());

			// Horizontal moves wrap within the row: column 0 goes left to column 2 and right to
			// column 1, and the other columns follow the same cycle.
			var left = m_itemButtons[i * columns + 2].navButton;
			var right = m_itemButtons[i * columns + 1].navButton;
			// Up and down link to the same column in the neighbouring row. They are null on the
			// first and last rows, which makes NavItemButton.Move ask the parent instead.
			var up = i - 1 < 0 ? null : m_itemButtons[(i - 1) * columns].navButton;
			var down = i + 1 >= rows ? null : m_itemButtons[(i + 1) * columns].navButton;

			m_itemButtons[i * columns].navButton.SetMovement(new NavReferences()
			{
				left = left,
				right = right,
				up = up,
				down = down,
				parent = parent
			});

			left = m_itemButtons[i * columns].navButton;
			right = m_itemButtons[i * columns + 2].navButton;
			up = i - 1 < 0 ? null : m_itemButtons[(i - 1) * columns + 1].navButton;
			down = i + 1 >= rows ? null : m_itemButtons[(i + 1) * columns + 1].navButton;

			m_itemButtons[i * columns + 1].navButton.SetMovement(new NavReferences()
			{
				left = left,
				right = right,
				up = up,
				down = down,
				parent = parent
			});

			left = m_itemButtons[i * columns + 1].navButton;
			right = m_itemButtons[i * columns].navButton;
			up = i - 1 < 0 ? null : m_itemButtons[(i - 1) * columns + 2].navButton;
			down = i + 1 >= rows ? null : m_itemButtons[(i + 1) * columns + 2].navButton;

			m_itemButtons[i * columns + 2].navButton.SetMovement(new NavReferences()
			{
				left = left,
				right = right,
				up = up,
				down = down,
				parent = parent
			});

		}

		// After all rows, the parent gets only an up link to the top panel, and resolveDestination
		// points at the first slot.
		navItemReference.SetMovement(new NavReferences()
		{
			up = topPanelReference,
		});

		navItemReference.resolveDestination = m_itemButtons[0].navButton;
		baseButton.gameObject.SetActive(false);
	}

	public void SetItemMenu(ButtonItemGameplayMenuBehaviour ItemButtonBehaviour)
	{
		// Listeners run before m_currentItemMenuOpened is updated, so during the callback it still
		// holds the previous slot.
		OnItemSelected?.Invoke(ItemButtonBehaviour);
		m_currentItemMenuOpened = ItemButtonBehaviour;
	}

	public void CloseItemMenu()
	{
		m_currentItemMenuOpened?.CloseButton();
		m_currentItemMenuOpened = null;
		m_itemMenuOptionBehaviour?.CloseMenu();
	}

	public void Set(MenuView menuView)
	{
		m_menuView = menuView;
		m_itemMenuOptionBehaviour.SetMenuView(m_menuView);
	}

	public void Open()
	{
		m_panelItems.SetActive(true);
	}

	public void Close()
	{
		m_panelItems.SetActive(false);
	}

	/// <summary>
	/// Empties every slot and hides the panel; the grid keeps its current size.
	/// </summary>
	public void Reset()
	{
		m_itemMenuOptionBehaviour?.CloseMenu();
		foreach (var item in m_itemButtons)
		{
			item.Reset();
		}

		m_panelItems.SetActive(false);
	}

	public void SetData(List<CollectableGuiItem> menuItems)
	{
		// Returns at once when OnDestroy has cleared the list.
		if (m_itemButtons == null)
			return;

		// The size is always a multiple of 3 and larger than the item count, leaving at least one
		// empty slot. For example, 7 items give (7 / 3 + 1) * 3 = 9, raised to the minimum of 12;
		// 12 items give 15; a null or empty list gives 12.
		var rows = (((menuItems?.Count ?? 0) / 3) + 1) * 3;
		ResetAndFillGrid(Mathf.Max(rows, 12));

		for (int i = 0; i < m_itemButtons.Count; i++)
		{
			var itemButton = m_itemButtons[i];
			itemButton.Reset();
			// Slots past the end of the list are emptied with SetItemData(null).
			if (menuItems != null && menuItems.Count > 0 && i <= menuItems.Count - 1)
			{
				var itemData = menuItems[i];
				itemButton.SetItemData(itemData);
			}
			else
			{
				itemButton.SetItemData(null);
			}
		}
	}


	public void AddNewItem(CollectableGuiItem itemToAdd, Action onEndAnimationReady = null)
	{
		// Takes the first empty slot; when none is free, the item is not shown and
		// onEndAnimationReady never runs.
		for (int i = 0; i < m_itemButtons.Count; i++)
		{
			var itemButton = m_itemButtons[i];
			if (itemButton.isSet == false)
			{
				itemButton.AddItemWithAnimation(itemToAdd, onEndAnimationReady);
				return;
			}
		}
	}

	public ButtonItemGameplayMenuBehaviour GetItemButton(int guiItemID)
	{
		foreach (var item in m_itemButtons)
		{
			// Matches on ItemId and skips empty slots; the first match wins.
			if (item != null && item.ItemData != null && item.ItemData.ItemId == guiItemID)
			{
				return item;
			}
		}

		return null;
	}

	public void DeselectAllButtons()
	{
		foreach (var item in m_itemButtons)
		{
			item.DeselectButton();
		}
	}

	public void SetBottomTextID(string id)
	{
		bottomItemNameText.Setup(id);
	}

	public ButtonItemGameplayMenuBehaviour ForceSetSelected(CollectableGuiItem itemOnGridSaved)
	{
		// Empty slots have no ItemData and are skipped.
		foreach (var item in m_itemButtons)
		{
			// Matches on UID, unlike GetItemButton, which uses ItemId.
			if (item.ItemData != null && item.ItemData.UID == itemOnGridSaved.UID)
			{
				item.ForceSelectedButton();
				return item;
			}
		}

		return null;
	}

	public ButtonItemGameplayMenuBehaviour GetItem(CollectableGuiItem itemOnGridSaved)
	{
		foreach (var item in m_itemButtons)
		{
			// Empty slots have null ItemData; the resulting exception is caught and that slot is
			// skipped.
			try
			{
				if (item.ItemData.UID == itemOnGridSaved.UID)
				{
					return item;
				}
			}
			catch (Exception e)
			{
			}
		}

		return null;
	}
}
