/*
 * Drives one menu option button from MenuImageButtonBehaviour pointer events. Hovering selects it,
 * leaving deselects it, and a click calls the press callback with the button's ID. The Fake
 * methods let other navigation simulate those events, and isInteractable gates every path.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ItemOptionMenuButtonBehaviour : MonoBehaviour{

	[SerializeField] MenuImageButtonBehaviour m_menuImageBehaviour;
	[SerializeField] Image m_buttonBorderImage;
	[SerializeField] TextMeshProUGUI m_buttonText;

	Color selectedColor = Color.white;
	/// <summary>
	/// About 0.86 gray on each channel, used for unselected text when highlighting is on.
	/// </summary>
	Color deselectedColor = new Color(220/255f, 220/255f, 220/255f);

	public bool useTextHighlighting;

	public NavItemButton navButton;

	public Action OnButtonPressUp;
    bool isInteractable = true;
    
	private void OnDestroy()
	{
		m_menuImageBehaviour = null;
		m_buttonBorderImage = null;
		m_buttonText = null;
		navButton = null;
		OnButtonPressUp = null;
		m_buttonID = null;
		m_OnButtonPress = null;
		m_onButtonEnter = null;
	}

    public bool isSelected = false;
    public  bool isPressed = false;

	string m_buttonID;
	Action<string> m_OnButtonPress;
    public Action m_onButtonEnter;

	void Start () {
        EnableHoverBorder(false);
        if (useTextHighlighting)
        {
            m_buttonText.color = deselectedColor;
        }
		// Subscribed in Start, so pointer events before then are not handled.
		m_menuImageBehaviour.ButtonBehaviourEvent += OnButtonEvents;
	}

	void OnButtonEvents(MenuImageButtonBehaviour.ButtonBehaviour buttonBehaviour){

		if (!isInteractable) return;

		switch (buttonBehaviour)
		{
			case MenuImageButtonBehaviour.ButtonBehaviour.PointerEnter:
				if (!isSelected)
				{
					SelectButton();
				}
				break;
			case MenuImageButtonBehaviour.ButtonBehaviour.PointerExit:
				if (isSelected)
				{
					SelectButton(false);
				}
				break;
			case MenuImageButtonBehaviour.ButtonBehaviour.PointerClick:
				EnablePressedMenu();
				break;
			default:
				break;
		}
	}

    public void FakeOnClick()
    {
        if (!isInteractable) return;
        // isInteractable is also checked inside OnButtonEvents, so these guards only skip the call
        // earlier.
        OnButtonEvents(MenuImageButtonBehaviour.ButtonBehaviour.PointerClick);
    }

    public void FakeSelected(bool value)
    {
        if (!isInteractable) return;

        if(value)
            OnButtonEvents(MenuImageButtonBehaviour.ButtonBehaviour.PointerEnter);
        else
            OnButtonEvents(MenuImageButtonBehaviour.ButtonBehaviour.PointerExit);
    }

	void SelectButton(bool select = true){
        if (!isInteractable) return;

        if (useTextHighlighting)
        {
            if (select)
            {
                // _GlowPower is a TextMeshPro shader property; 0.1 adds a slight glow on select,
                // and 0 removes it.
                m_buttonText.fontMaterial.SetFloat("_GlowPower", 0.1f);
                m_buttonText.color = selectedColor;                

            }
            else
            {
                m_buttonText.fontMaterial.SetFloat("_GlowPower", 0);
                m_buttonText.color = deselectedColor;
            }
        }
		
		isSelected = select;
		EnableHoverBorder (select);
        // Invoked on deselect as well as on select, and the highlight sound plays both times.
        m_onButtonEnter?.Invoke();

        SFXManagerProxy.Instance?.PlayMonolithicSFXConditional("MenuSFX_MenuClickHighlight", "MenuSFX_MenuClick", "MenuHighlight");
    }

    void EnableHoverBorder(bool enable = true)
    {
        m_buttonBorderImage.enabled = enable;
    }

    void EnablePressedMenu(bool enable = true)
    {
        if (!isInteractable) return;

        if (enable)
        {
            // The callback receives the ID given to SetButton.
            m_OnButtonPress?.Invoke(m_buttonID);
        }
    }

    public void SetButton(string buttonID, string buttonText, Action<string> onButtonPressedCallback)
    {
        m_buttonID = buttonID;
        // Replaces the whole callback list, including anything added through AddPressCallback.
        m_OnButtonPress = onButtonPressedCallback;

        // An empty or null label keeps the current text.
        if (!string.IsNullOrEmpty(buttonText))
        {
            m_buttonText.text = buttonText;
        }
    }

    public void CloseButton()
    {
        // With false nothing is invoked, so closing only deselects the button.
        EnablePressedMenu(false);
        SelectButton(false);
    }

    public void DisableButton()
    {
        // Deselected while still interactable, as a disabled button ignores FakeSelected.
        FakeSelected(false);
        isInteractable = false;
    }

    public void EnableButton()
    {
        isInteractable = true;
    }

    public void ShowButton(bool show = true)
    {
        gameObject.SetActive(show);
    }

    public void AddPressCallback(Action<string> aux)
    {
        // Adds to the delegate, so every added callback runs on press.
        m_OnButtonPress += aux;
    }



}
