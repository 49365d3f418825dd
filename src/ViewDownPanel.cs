/*
 * Manages a panel holding a single exit button: InitialSetup hides the panel and routes the
 * button's events to OnButtonPressed, which on a pointer click resets the button and raises
 * OnButtonExitPressed. Open and Close only toggle the panel, which stays open after the click.
 */
using System;
using UnityEngine;

public class ViewDownPanel : MonoBehaviour
{
    private MenuView m_menuView;
    [SerializeField] private GameObject m_panelItemsParent;
    [SerializeField] private TopPanelButton m_exitbutton;

    public Action OnButtonExitPressed;

    public void InitialSetup()
    {
        m_panelItemsParent.SetActive(false);
        m_exitbutton.InitialSetup();
        m_exitbutton.OnButtonEvent = OnButtonPressed;
    }

    public void Set(MenuView menuView)
    {
        m_menuView = menuView;
    }

    public void Open()
    {
        m_panelItemsParent.SetActive(true);
    }

    public void Close()
    {
        m_panelItemsParent.SetActive(false);
    }

    public void Reset()
    {
        m_panelItemsParent.SetActive(false);
        m_exitbutton.Reset();
    }

    public void OnButtonPressed(MenuImageButtonBehaviour.ButtonBehaviour buttonBehaviour)
    {
        if (buttonBehaviour == MenuImageButtonBehaviour.ButtonBehaviour.PointerClick)
        {
            m_exitbutton.Reset();
            OnButtonExitPressed?.Invoke();
        }
    }
}
