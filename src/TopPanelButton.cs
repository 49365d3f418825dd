/*
 * Tracks a top-panel button's hover and pressed state and mirrors it on the border image. Events
 * come from the MenuImageButtonBehaviour or from the OnMouse methods, which feed the same handler.
 * Each event is passed to OnButtonEvent first and then updates state. Hovering selects the button
 * only while it is not pressed, and a click marks it pressed unless isNotPressable is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopPanelButton : MonoBehaviour
{
	[SerializeField]
	private MenuImageButtonBehaviour			m_menuImageBehaviour;

	[SerializeField]
	private Image								m_buttonBorderImage;

	public NavItemButton navButton;
	public bool isSelected;
	public bool isPressed;
	public bool isNotPressable;

	public System.Action<MenuImageButtonBehaviour.ButtonBehaviour> OnButtonEvent;

	public void InitialSetup()
	{
		// InitialSetup must run before events arrive, since it clears selection and subscribes the
		// handler.
		SelectButton(false);

		// Calling this again adds a second subscription, so each event would be handled twice.
		m_menuImageBehaviour.ButtonBehaviourEvent += OnButtonEvents;
	}

	public MenuImageButtonBehaviour GetButton()
	{
		return m_menuImageBehaviour;
	}

	private void OnButtonEvents(MenuImageButtonBehaviour.ButtonBehaviour buttonBehaviour)
	{
		OnButtonEvent?.Invoke(buttonBehaviour);

		switch (buttonBehaviour)
		{
			case MenuImageButtonBehaviour.ButtonBehaviour.PointerEnter:
				// While pressed, enter and exit leave the border alone. Only
				// EnablePressedMenu(false) or CloseButton clears it.
				if (!isSelected && !isPressed)
				{
					SelectButton(true);
				}
				break;

			case MenuImageButtonBehaviour.ButtonBehaviour.PointerExit:
				if (isSelected && !isPressed)
				{
					SelectButton(false);
				}
				break;

			case MenuImageButtonBehaviour.ButtonBehaviour.PointerClick:
				{
					EnablePressedMenu();
					break;
				}
		}
	}

	public void SelectButton(bool select = true)
	{
		isSelected = select;

		EnableHoverBorder(select);
	}

	private void EnableHoverBorder(bool enable = true)
	{
		m_buttonBorderImage.enabled = enable;
   }

	public void EnablePressedMenu(bool enable = true)
	{
		if (!isNotPressable)
		{
			isPressed = enable;

			EnableHoverBorder(enable);
		}
	}

	public void SetItem(ViewItemGridBehaviour viewItemBehaviour)
	{
		
   }

	public void CloseButton()
	{
		// Pressed is cleared before selection, so the border ends up hidden in both cases.
		EnablePressedMenu(false);

		SelectButton(false);
	}

	public void Reset()
	{
		CloseButton();
   }

	public void OnMouseClick()
	{
		OnButtonEvents(MenuImageButtonBehaviour.ButtonBehaviour.PointerClick);
	}

	public void OnMouseEnter()
	{
		OnButtonEvents(MenuImageButtonBehaviour.ButtonBehaviour.PointerEnter);

	}

	public void OnMouseExit()
	{
		OnButtonEvents(MenuImageButtonBehaviour.ButtonBehaviour.PointerExit);

	}

   
}
