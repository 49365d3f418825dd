/*
 * Page navigation bar with left and right buttons and a current/max page readout. Button presses
 * are forwarded as "left" or "right" through ButtonPressEvent. SetState shows, hides and disables
 * each button and updates the numbers.
 */
using System;
using TMPro;
using UnityEngine;

public class PageMovement : MonoBehaviour
{
    [SerializeField]
    private ItemOptionMenuButtonBehaviour m_leftButton;
    [SerializeField]
    private ItemOptionMenuButtonBehaviour m_rightButton;
    [SerializeField]
    private TextMeshProUGUI m_currentPage;
    [SerializeField]
    private TextMeshProUGUI m_maxPageCount;

    public Action<string> ButtonPressEvent;
    public void InitialSetup()
    {
        // The id given here is what OnButtonPress receives; any id other than "left" or "right" is
        // ignored.
        m_leftButton.SetButton("left", "", OnButtonPress);
        m_rightButton.SetButton("right", "", OnButtonPress);
    }


    void Awake()
    {


    }

    void OnButtonPress(string button)
    {
        if (button == "left")
        {
            ButtonPressEvent?.Invoke("left");
        }

        if(button == "right")
        {
            ButtonPressEvent?.Invoke("right");
        }
    }

    public void SetState(bool left, bool right, int currentPage, int maxPage)
    {
        m_leftButton.gameObject.SetActive(left);
        m_rightButton.gameObject.SetActive(right);
        m_currentPage.text = currentPage.ToString();
        m_maxPageCount.text = maxPage.ToString();

        // Hidden buttons are also disabled for navigation, which GetActiveButton relies on.
        m_leftButton.navButton.isDisabled = !left;
        m_rightButton.navButton.isDisabled = !right;
    }
    void OnButtonPress()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Close()
    {
        // Hides and disables both buttons and shows 0 of 0.
        SetState(false , false ,0 ,0);
    }

    /// <summary>
    /// Prefers the right button, then the left. Returns null when both are disabled, as after
    /// Close.
    /// </summary>
    public INavItem GetActiveButton()
    {
        if (!m_rightButton.navButton.isDisabled)
        {
            return m_rightButton.navButton;
        }

        if (!m_leftButton.navButton.isDisabled)
        {
            return m_leftButton.navButton;
        }
        return null;
    }
}
