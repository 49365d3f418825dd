/*
 * Builds a pop-up list of option buttons for an item from id/text pairs, links each button's
 * up/down navigation into a wrap-around loop and returns the first button for focus. Presses on
 * any generated button go to the single callback stored by OpenMenu, and pointer clicks reported
 * by the menu view reach the same callback as "close_item_menu". The view subscription happens in
 * OpenMenu only if SetMenuView ran first, and each OpenMenu adds one subscription that each
 * CloseMenu removes.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemMenuOptionBehaviour : MonoBehaviour
{
    #region Clases

    /// <summary>
    /// Pairs the ID passed back through the callback and used for the localisation setup with the
    /// text shown on the button.
    /// </summary>
    public class ButtonDefinition
    {
        public string Text;
        public string ID;

        public ButtonDefinition(string id, string text)
        {
            Text = text;
            ID = id;
        }
    }

    #endregion

    private Transform m_InitialParent;
    private Transform m_currentParent;

    [SerializeField] private RectTransform m_rootObject;
    [SerializeField] private RectTransform m_internalItems;
    [SerializeField] private GameObject ButtonPrefab;

    private MenuView m_menuView;
    private ViewItemGridBehaviour m_viewItemGridBehaviour;

    private System.Action<string> onItemOptionCallback;
    private ButtonItemGameplayMenuBehaviour m_currItemSelected;

    public ItemOptionMenuButtonBehaviour ButtonGrab;
    public ItemOptionMenuButtonBehaviour ButtonExamine;

    public NavItemParent navItemReference;

    private void OnDestroy()
    {
        onItemOptionCallback = null;
        m_currItemSelected = null;
        m_viewItemGridBehaviour = null;
        m_menuView = null;

        ButtonGrab = null;
        ButtonExamine = null;
    }

    void Start()
    {
    }

    private void Update()
    {
    }


    void ShowMenu(bool animate = false)
    {
        // The root is collapsed to zero width and tweened back to full width over 0.1 s with
        // LeanTween's pingPong ease; the object is enabled whether or not it animates.
        if (animate)
        {
            Vector3 initialScale = Vector3.one;
            initialScale.x = 0;
            m_rootObject.localScale = initialScale;
            LeanTween.scaleX(m_rootObject.gameObject, 1, 0.1f).setEase(LeanTweenType.pingPong);
        }

        m_rootObject.gameObject.SetActive(true);
    }

    private void HideMenu()
    {
        m_rootObject.gameObject.SetActive(false);
    }

    public NavItemButton OpenMenu(List<ButtonDefinition> buttonDefinitions, System.Action<string> onMenuOptionCallback, string tag = "")
    {
        // Each call adds another handler, so the view's clicks reach this menu once per OpenMenu
        // that has not yet been matched by CloseMenu.
        if (m_menuView != null)
        {
            m_menuView.UserInteractionEvent += OnViewUserInputEvents;
        }

        // Destroy Buttons
        foreach (Transform child in m_internalItems)
        {
            // Unity defers Destroy to the end of the frame, so the old children still sit under
            // m_internalItems while the new buttons are added.
            Destroy(child.gameObject);
        }

        // Add new Buttons
        List<ItemOptionMenuButtonBehaviour> menuOptionButtons = new List<ItemOptionMenuButtonBehaviour>();
        foreach (ButtonDefinition bdef in buttonDefinitions)
        {
            GameObject menuOption = Instantiate(ButtonPrefab, m_internalItems);
            // Any non-empty tag gives each button the fixed tag "ItemMenuOption"; the argument's
            // own value is not applied.
            if (tag != "")
            {
                menuOption.tag = "ItemMenuOption";
            }

            ItemOptionMenuButtonBehaviour menuOptionBehaviour = menuOption.GetComponent<ItemOptionMenuButtonBehaviour>();
            menuOptionBehaviour.SetButton(bdef.ID, bdef.Text, OnButtonMenuPressed);
            menuOptionButtons.Add(menuOptionBehaviour);

            menuOption.GetComponent<MultilanguageUIAutotext>()?.Setup(bdef.ID);
        }

        // Nav Properties
        navItemReference.SetMovement(new NavReferences());
        for (int i = 0; i < menuOptionButtons.Count; i++)
        {
            // With three buttons, index 0 goes up to 2 and down to 1, and index 2 goes down to 0,
            // so navigation wraps both ways; a single button points to itself in both directions.
            INavItem nitemUp = (i == 0) ? menuOptionButtons[menuOptionButtons.Count - 1].navButton : menuOptionButtons[i - 1].navButton;
            INavItem nitemDown = (i == menuOptionButtons.Count - 1) ? menuOptionButtons[0].navButton : menuOptionButtons[i + 1].navButton;

            menuOptionButtons[i].navButton.SetMovement(new NavReferences() { up = nitemUp, down = nitemDown, parent = navItemReference });
        }

        onItemOptionCallback = onMenuOptionCallback;
        ShowMenu(true);

        // With an empty definitions list there is no element 0, and this indexing throws
        // ArgumentOutOfRangeException.
        return menuOptionButtons[0].navButton;
    }

    public void CloseMenu()
    {
        if (m_menuView != null)
        {
            m_menuView.UserInteractionEvent -= OnViewUserInputEvents;
        }

        HideMenu();
    }

    #region utilities Mouse handling

    public void Set(ViewItemGridBehaviour viewItemGridBehaviour)
    {
        m_viewItemGridBehaviour = viewItemGridBehaviour;
    }

    public void SetMenuView(MenuView menuView)
    {
        m_menuView = menuView;
    }

    private void OnViewUserInputEvents(MenuImageButtonBehaviour.ButtonBehaviour buttonBehaviour, object emitter)
    {
        // Any pointer click the view reports while subscribed is treated as a request to close the
        // item menu.
        if (buttonBehaviour == MenuImageButtonBehaviour.ButtonBehaviour.PointerClick)
        {
            onItemOptionCallback?.Invoke("close_item_menu");
        }
    }

    private void OnButtonMenuPressed(string buttonID)
    {
        onItemOptionCallback?.Invoke(buttonID);
    }

    #endregion
}
