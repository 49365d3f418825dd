/*
 * Shows a confirmation panel with exit and cancel buttons, each wired in InitialSetup to raise its
 * matching public action on a pointer click. Open resets both buttons and shows the panel; Close
 * and Reset hide it. On either click InitialSetup runs again, hiding the panel and re-initialising
 * both buttons before the action is raised, so handlers find the panel already closed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ViewConfirmExit : MonoBehaviour
{
    private MenuView m_menuView;

    [SerializeField] private GameObject m_panelItemsParent;

    [SerializeField] private TopPanelButton m_exitbutton;
    [SerializeField] private TopPanelButton m_cancelbutton;


    public Action OnButtonExitPressed;
    public Action OnButtonCancelPressed;


    public void InitialSetup()
    {
        m_panelItemsParent.SetActive(false);
        m_exitbutton.InitialSetup();
        m_cancelbutton.InitialSetup();

        m_exitbutton.OnButtonEvent = OnExitButtonPressed;
        m_cancelbutton.OnButtonEvent = OnCancelButtonPressed;
    }

    public void Set(MenuView menuView)
    {
        m_menuView = menuView;
    }

    public void Open()
    {
        m_exitbutton.Reset();
        m_cancelbutton.Reset();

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

    /// <summary>
    /// Button events other than a pointer click are ignored.
    /// </summary>
    public void OnCancelButtonPressed(MenuImageButtonBehaviour.ButtonBehaviour buttonBehaviour)
    {
        if (buttonBehaviour == MenuImageButtonBehaviour.ButtonBehaviour.PointerClick)
        {
            InitialSetup();
            OnButtonCancelPressed?.Invoke();
        }
    }

    public void OnExitButtonPressed(MenuImageButtonBehaviour.ButtonBehaviour buttonBehaviour)
    {
        if (buttonBehaviour == MenuImageButtonBehaviour.ButtonBehaviour.PointerClick)
        {
            InitialSetup();
            OnButtonExitPressed?.Invoke();
        }
    }
}
