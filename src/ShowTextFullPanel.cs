/*
 * Displays a full-screen text panel with a single string or a list of pages, using a PageMovement
 * component for page controls. InitialSetup must run first: it hooks the back button and hides the
 * panel. Opening with a list stores it and routes page-button presses, SkipLeft/SkipRight actions
 * and horizontal D-pad input through ButtonPagesPress, which moves the page index and updates the
 * text and page state. Closing clears the text and hides the panel and page controls, and the back
 * button also raises onBackPressedEvent first.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShowTextFullPanel : MonoBehaviour
{
    public Action onBackPressedEvent;
    public Action<int> onChangeText;

    [SerializeField] private GameObject PanelItemsParent;
    [SerializeField] private TextMeshProUGUI m_text;

    [SerializeField] private ItemOptionMenuButtonBehaviour m_backButton;

    [SerializeField] private PageMovement m_pageMovement;

    private List<string> m_textList;
    private bool isTextList;
    private int m_currPage;
    private int m_maxPage;
    public bool moving = true;
    public bool isOpen => PanelItemsParent.activeSelf;

    public void InitialSetup()
    {
        m_backButton.SetButton("", "", ButtonBackPressed);

        m_pageMovement.InitialSetup();

        PanelItemsParent.SetActive(false);
    }

    void ButtonBackPressed(string buttonId)
    {
        onBackPressedEvent?.Invoke();
        Close();
    }

    public void Close()
    {
        m_text.text = "";
        PanelItemsParent.SetActive(false);
        m_pageMovement.Close();
    }

    public void Open(string textToShow)
    {
        SetupCentralText(textToShow);
        PanelItemsParent.SetActive(true);
        m_currPage = 0;
        m_maxPage = 0;
        // With m_maxPage at 0, no branch in ButtonPagesPress matches, so paging input does nothing
        // in single-text mode.
        m_pageMovement.SetState(false, false, 0, 0);
    }

    public void Open(List<string> snTextList)
    {
        m_textList = snTextList;
        isTextList = true;
        PanelItemsParent.SetActive(true);
        // The first page is read before any count check, so an empty or null list throws here.
        SetupCentralText(snTextList[0]);
        m_currPage = 0;
        m_maxPage = snTextList.Count - 1;
        m_pageMovement.ButtonPressEvent = ButtonPagesPress;
        // Pages are reported 1-based: a three-page list starts as 1 of 3, with the second flag set
        // only when there is more than one page.
        m_pageMovement.SetState(false, snTextList != null && snTextList.Count > 1, m_currPage + 1, m_maxPage + 1);
        moving = false;
    }

    void ButtonPagesPress(string direction)
    {
        // For three pages (m_maxPage 2), right from 0 takes the general branch (0 < 1) and reports
        // 2 of 3 with both flags set, and right from 1 takes the boundary branch and reports 3 of
        // 3 with the second flag off. Left at page 0 and right at the last page match no branch,
        // so nothing changes.
        if ("left" == direction)
        {
            if (m_currPage == 1)
            {
                m_currPage -= 1;
                SetupCentralText(m_textList[m_currPage]);
                m_pageMovement.SetState(false, true, m_currPage + 1, m_maxPage + 1);
                return;
            }

            if (m_currPage > 1)
            {
                m_currPage -= 1;
                SetupCentralText(m_textList[m_currPage]);
                m_pageMovement.SetState(true, true, m_currPage + 1, m_maxPage + 1);
            }
        }
        else if ("right" == direction)
        {
            if (m_currPage == m_maxPage - 1)
            {
                m_currPage += 1;
                SetupCentralText(m_textList[m_currPage]);
                m_pageMovement.SetState(true, false, m_currPage + 1, m_maxPage + 1);
                return;
            }

            if (m_currPage < m_maxPage - 1)
            {
                m_currPage += 1;
                SetupCentralText(m_textList[m_currPage]);
                m_pageMovement.SetState(true, true, m_currPage + 1, m_maxPage + 1);
            }
        }
    }

    void SetupCentralText(string snText)
    {
        m_text.text = snText;
    }

    public void Reset()
    {
        // The page-button hook is cleared before closing, so later page presses no longer reach
        // this panel; PageMovement.Close runs again inside Close.
        moving = false;
        m_pageMovement.ButtonPressEvent = null;
        m_pageMovement.Close() ;
        Close();
    }

    public void UserActionEvent(UserInputManager.UserAction action, object payload)
    {
        if (isOpen)
        {
            if (action == UserInputManager.UserAction.SkipLeft)
            {
                ButtonPagesPress("left");
                return;
            }
            if (action == UserInputManager.UserAction.SkipRight)
            {
                ButtonPagesPress("right");
                return;
            }

            if (action == UserInputManager.UserAction.DPADPressed)
            {
                // Only the sign of x matters, and a vector with x of zero changes nothing.
                if (payload is Vector2 vector)
                {
                    if (vector.x < 0)
                    {
                        ButtonPagesPress("left");
                    }

                    if (vector.x > 0)
                    {
                        ButtonPagesPress("right");
                    }
                }
            }
        }
    }

    public INavItem GetActiveButton()
    {
        // Focus prefers the page control's active button and falls back to the back button when it
        // reports none.
        var item = m_pageMovement.GetActiveButton();
        if (item == null)
        {
            item = m_backButton.navButton;
        }

        return item;
    }
}
