/*
 * Drives a left/centre/right selector widget and turns its presses into a single integer callback.
 * The controller tracks pointer hover over its minus, plus and background buttons to show a
 * highlight and enable D-pad handling. Horizontal D-pad presses become onClick(1) or onClick(-1).
 * OptionMenuButtonBaseBehaviour subscribes to the buttons' clicks and to onClick, mapping minus to
 * -1, centre to 0 and plus to 1. It forwards these to a supplied handler or its overridable
 * OnPress.
 */
using System;
using TMPro;
using UnityEngine;

public class OptionMenuButtonController : MonoBehaviour
{
    public OptionMenuButton Button_Minus;
    public OptionMenuButton Button_Plus;
    public OptionMenuButton Button_Center;
    public OptionMenuButton Button_Background;
    public MultilanguageUIAutotext multilangUIText;

    public TextMeshProUGUI selectorText;

    public GameObject BackgroundItemOver;
    public GameObject BackgroundItemSelected;

    bool m_isSelected = false;
    /// <summary>
    /// Index of the hovered button: 0 minus, 1 plus, 2 background, -1 none.
    /// </summary>
    int activeButton = -1;

    public NavItemButton navigationRef;

    public Action<int> onClick;
    public void Awake()
    {
        if (Button_Minus)
        {
            Button_Minus.onEnter += () => OnEnterClick(0);
            Button_Minus.onExit += () => OnExitClick(0);
        }

        if (Button_Plus)
        {
            Button_Plus.onEnter += () => OnEnterClick(1);
            Button_Plus.onExit += () => OnExitClick(1);
        }

        if (Button_Background)
        {
            Button_Background.onEnter += () => OnEnterClick(2);
            Button_Background.onExit += () => OnExitClick(2);
        }

        // Listens from Awake onward, but input only has an effect while a button is hovered
        // (m_isSelected).
        UserInputManager.ListenToActions(OnUserAction, false);
    }

    void OnEnterClick(int button)
    {
        activeButton = button;
        BackgroundItemOver.SetActive(true);
        m_isSelected = true;

    }

    private void OnUserAction(UserInputManager.UserAction action, object payload)
    {
        // Only D-pad presses with a Vector2 payload count, and a zero x sends nothing. onClick
        // must be set by then, since it is invoked directly.
        if (m_isSelected && action == UserInputManager.UserAction.DPADPressed && payload is Vector2)
        {
            Vector2 vect = (Vector2)payload;

            if (vect.x > 0)
            {
                onClick.Invoke(1);
            }
            if (vect.x < 0)
            {
                onClick.Invoke(-1);
            }
            
        }
    }

    void OnExitClick(int button)
    {
        // Leaving any button stops D-pad handling. The highlight is hidden only when leaving the
        // button that turned it on, so exiting an earlier hovered button keeps the current
        // highlight.
        m_isSelected = false;
        if (button == activeButton)
        {
            BackgroundItemOver.SetActive(false);
            activeButton = -1;
        }
    }

    public void SetMultilangID(string multilangID)
    {
        multilangUIText.id = multilangID;
    }

    public void SetText(string text)
    {
        selectorText.SetText(text, true);
    }

    public INavItem GetNavItem()
    {
        if (navigationRef != null)
        {
            return navigationRef;
        }
        return null;
    }


    void OnDestroy()
    {
        Button_Minus = null;
        Button_Plus = null;
        Button_Center = null;
        Button_Background = null;
        multilangUIText = null;
        selectorText = null;
        BackgroundItemOver = null;
        BackgroundItemSelected = null;
        navigationRef = null;
        onClick = null;
    }
}

public class OptionMenuButtonBaseBehaviour
{
    /// <summary>
    /// Subscribes to whichever of the centre, minus and plus buttons exist, plus the controller's
    /// onClick, which carries D-pad steps.
    /// </summary>
    public OptionMenuButtonBaseBehaviour(OptionMenuButtonController baseButton, Action<int> onPress = null, Action forceUpdate = null)
    {
        m_baseButton = baseButton;
        ActionOnPressed = onPress;
        ForceUpdate = forceUpdate;

        if (m_baseButton.Button_Center)
        {
            m_baseButton.Button_Center.onClick += () => OnButtonPressed(0);
        }

        if (m_baseButton.Button_Minus)
        {
            m_baseButton.Button_Minus.onClick += () => OnButtonPressed(-1);
        }

        if (m_baseButton.Button_Plus)
        {
            m_baseButton.Button_Plus.onClick += () => OnButtonPressed(1);
        }

        m_baseButton.onClick += (int pos) => OnButtonPressed(pos);
    }

    private void OnButtonPressed(int pos)
    {
        // A supplied onPress replaces OnPress entirely; subclasses see presses only when none was
        // given.
        if (ActionOnPressed != null)
        {
            ActionOnPressed(pos);

        } else
        {
            OnPress(pos);
        }
    }

    // if pos == -1 left, 0 center, 1 right
    protected virtual void OnPress(int pos) { }

    public void ForceUpdateData()
    {
        // Does nothing unless a forceUpdate action was passed in.
        ForceUpdate?.Invoke();
    }

    public void Destroy()
    {
        m_baseButton = null;
        ActionOnPressed = null;
        ForceUpdate = null;
    }

    protected OptionMenuButtonController m_baseButton;

    protected Action<int> ActionOnPressed;
    protected Action ForceUpdate;

}
