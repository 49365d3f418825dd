/*
 * Drives the save/load slot menu. Awake hides everything and links the three slots and the back
 * button into a vertical navigation ring. It also pairs the accept and cancel buttons of each
 * warning dialog. The Open methods show the window with the Save or Load title and place
 * GameplayMenuFakeCursor on the first slot. The warning methods show a dialog with the cursor on
 * Cancel, and return the cursor to the first slot when the dialog is hidden. SetSlotsInfo fills
 * the three slots from a dictionary of slot data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SaveScreenView : MonoBehaviour
{
    /// <summary>
    /// Holds exactly three slots; Awake and SetSlotsInfo address them by name, not by index.
    /// </summary>
    [Serializable]
    public class SaveSlots{
        public SaveSlotOnCanvas slot1;
        public SaveSlotOnCanvas slot2;
        public SaveSlotOnCanvas slot3;
        public void Destroy() {
            slot1 = null;
            slot2 = null;
            slot3 = null;
        }
    }

    [Serializable]
    public class ExitDataLoseView
    {
        public GameObject root;
        public ItemOptionMenuButtonBehaviour ok;
        public ItemOptionMenuButtonBehaviour cancel;

        public void Destroy() {
            root = null;
            ok = null;
            cancel = null;
        }
    }

    public SaveSlots saveSlots;

    public GameObject viewRoot;
    public GameObject windowRootSaveSlot;
    public GameObject OverrideWarningScreenRoot;
    public GameObject LoadWarningScreenRoot;

    public ItemOptionMenuButtonBehaviour ButtonBack;

    public ItemOptionMenuButtonBehaviour ButtonLoadBack;
    public ItemOptionMenuButtonBehaviour ButtonLoadConfirm;
    public ItemOptionMenuButtonBehaviour AcceptOverrideButton;
    public ItemOptionMenuButtonBehaviour CancelOverrideButton;

    public ItemOptionMenuButtonBehaviour LoadWarningAcceptButton;
    public ItemOptionMenuButtonBehaviour LoadWarningCancelButton;

    public GameObject MenuTitleSave;
    public GameObject MenuTitleLoad;
    public ExitDataLoseView exitDataLoseView;

    public GameObject ScreenBlock;

    private List<INavItem> mainMenuNavItems = new List<INavItem> ();

    /// <summary>
    /// Drops every reference when the object is destroyed; saveSlots and exitDataLoseView are
    /// cleared through their own Destroy methods first.
    /// </summary>
    private void OnDestroy()
    {
        saveSlots.Destroy();
        saveSlots = null;
        viewRoot = null;
        windowRootSaveSlot = null;
        OverrideWarningScreenRoot = null;
        LoadWarningScreenRoot = null;
        ButtonBack = null;
        ButtonLoadBack = null;
        ButtonLoadConfirm = null;
        AcceptOverrideButton = null;
        CancelOverrideButton = null;
        LoadWarningAcceptButton = null;
        LoadWarningCancelButton = null;
        MenuTitleSave = null;
        MenuTitleLoad = null;
        exitDataLoseView.Destroy();
        exitDataLoseView = null;
        mainMenuNavItems?.Clear();
        mainMenuNavItems = null;
        ScreenBlock = null;
    }

    public void Awake()
    {
        viewRoot.SetActive(false);

        ButtonBack.ShowButton(false);
        ButtonLoadBack.ShowButton(false);
        ButtonLoadConfirm.ShowButton(false);

        windowRootSaveSlot.SetActive(false);

        // The list order is the vertical navigation order: slot 1, slot 2, slot 3, then Back.
        mainMenuNavItems.Add(saveSlots.slot1.GetNavItem());
        mainMenuNavItems.Add(saveSlots.slot2.GetNavItem());
        mainMenuNavItems.Add(saveSlots.slot3.GetNavItem());
        mainMenuNavItems.Add(ButtonBack.navButton);

        // Links the items as a ring. With four items, index 0 gets up = Back and down = slot 2,
        // and index 3 (Back) gets down = slot 1.
        for (int i = 0; i < mainMenuNavItems.Count; i++)
        {
            var prev = i > 0 ? mainMenuNavItems[i - 1] : mainMenuNavItems[mainMenuNavItems.Count - 1];
            var curr = mainMenuNavItems[i];
            var next = i == mainMenuNavItems.Count - 1 ? mainMenuNavItems[0] : mainMenuNavItems[i + 1];

            var navItem = curr as NavItemButton;
            // Items that are not NavItemButton keep whatever links they had, and the loop moves
            // on.
            if (navItem == null)
                continue;

            navItem.navigationReferences.up = prev;
            navItem.navigationReferences.down = next;
        }

        NavItemButton cancel = CancelOverrideButton.navButton;
        NavItemButton accept = AcceptOverrideButton.navButton;

        // Accept and cancel are linked separately, apart from the slot ring, so the cursor cannot
        // leave the dialog.
        SetHorizontalCrossReference(accept, cancel);

        cancel = LoadWarningCancelButton.navButton;
        accept = LoadWarningAcceptButton.navButton;

        SetHorizontalCrossReference(accept, cancel);

    }


    /// <summary>
    /// Every direction on each button points to the other one, so any directional input flips
    /// between the two.
    /// </summary>
    public void SetHorizontalCrossReference(NavItemButton accept, NavItemButton cancel) {

        accept.navigationReferences.left = cancel;
        accept.navigationReferences.right = cancel;
        accept.navigationReferences.up = cancel;
        accept.navigationReferences.down = cancel;

        cancel.navigationReferences.left = accept;
        cancel.navigationReferences.right = accept;
        cancel.navigationReferences.up = accept;
        cancel.navigationReferences.down = accept;
    }

    public void InitialSetup()
    {
    }

    public void Close()
    {

    }

    /// <summary>
    /// Opens the window in load mode: the Load title is shown and the Save title hidden.
    /// </summary>
    public void OpenNormal()
    {
        viewRoot.SetActive(true);
        windowRootSaveSlot.SetActive(true);
        MenuTitleLoad.SetActive(true);
        MenuTitleSave.SetActive(false);
        ButtonBack.ShowButton(true);

        GameplayMenuFakeCursor.SetNavOption(mainMenuNavItems[0], true);
    }

    public void CloseNormal()
    {
        viewRoot.SetActive(false);
        windowRootSaveSlot.SetActive(false);
        ButtonBack.ShowButton(false);
    }

    /// <summary>
    /// Needs at least three entries and takes them in the dictionary's enumeration order. With
    /// fewer than three, the list index throws ArgumentOutOfRangeException.
    /// </summary>
    public void SetSlotsInfo(Dictionary<string, PersistentData.SaveSlotInfo> saveSlotsInfo)
    {
        var saveSlotList = saveSlotsInfo.Keys.ToList();
        saveSlots.slot1.SetData(saveSlotsInfo[saveSlotList[0]]);
        saveSlots.slot2.SetData(saveSlotsInfo[saveSlotList[1]]);
        saveSlots.slot3.SetData(saveSlotsInfo[saveSlotList[2]]);
    }

    /// <summary>
    /// Showing the dialog puts the cursor on Cancel, so accepting takes a deliberate move; hiding
    /// it returns the cursor to the first slot.
    /// </summary>
    public void ShowOverrideWarning(bool set)
    {
        OverrideWarningScreenRoot.SetActive(set);

        if(set)
        {
            GameplayMenuFakeCursor.SetNavOption(CancelOverrideButton.navButton, true);
        }
        else
        {
            GameplayMenuFakeCursor.SetNavOption(mainMenuNavItems[0], true);
        }
    }

    public void ShowLoadWarning(bool set)
    {
        LoadWarningScreenRoot.SetActive(set);

        if (set)
        {
            GameplayMenuFakeCursor.SetNavOption(LoadWarningCancelButton.navButton, true);
        }
        else
        {
            GameplayMenuFakeCursor.SetNavOption(mainMenuNavItems[0], true);
        }
    }

    /// <summary>
    /// Same as OpenNormal but with the Save title shown instead of Load.
    /// </summary>
    public void OpenSave()
    {
        viewRoot.SetActive(true);
        windowRootSaveSlot.SetActive(true);

        MenuTitleLoad.SetActive(false);
        MenuTitleSave.SetActive(true);
        ButtonBack.ShowButton(true);
        GameplayMenuFakeCursor.SetNavOption(mainMenuNavItems[0], true);
    }

    /// <summary>
    /// Unlike CloseNormal, this also hides both titles.
    /// </summary>
    public void CloseSave()
    {
        viewRoot.SetActive(false);
        windowRootSaveSlot.SetActive(false);
        MenuTitleLoad.SetActive(false);
        MenuTitleSave.SetActive(false);
        ButtonBack.ShowButton(false);
    }

    public void OpenDirectLoadWarning()
    {
       
    }

    /// <summary>
    /// Shows or hides the whole view and the exit dialog together, using the same status value.
    /// </summary>
    public void OpenDirectExitWarning(bool status = true)
    {
        viewRoot.SetActive(status);
        exitDataLoseView.root.SetActive(status);
    }
}
