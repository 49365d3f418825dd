/*
 * Drives a save/load slot screen built on BaseMenuController. Opening the screen loads gameplay
 * data asynchronously through PersistentData, then rebuilds slotsData from the slot summaries and
 * wires the buttons for slots A, B and C to OnSaveSlotPress. windowMode decides what a press does.
 * In Load mode, a filled slot loads directly on the main menu and otherwise only after a data-loss
 * warning. In Save mode, an empty slot saves at once and a filled slot first shows an overwrite
 * warning. Results leave through the OnLoadFromSlot and OnSaveFromSlot callbacks.
 */
using FlowDirector.Nodes.Gameplay.Menu;
using System;
using System.Collections.Generic;
using TS.Gameplay.Menu;
using UnityEngine;
using UnityEngine.UI;

public class SaveScreenController : BaseMenuController
{
    public SaveScreenView view;

    public System.Action OnWindowCloseEvent;
    public System.Action<string> OnLoadFromSlot;
    public System.Action<string> OnSaveFromSlot;

    public Dictionary<string, SlotInfoData> slotsData;

    bool overrideWarningPanelOpen = false;
    bool loadWarningPanelOpen = false;
    private bool inputBlocked = false;

    [NonSerialized] public bool isMainMenu = false;

    private string selectedSlot;

    public enum WindowType { DirectExitWarning, Load, Save }
    WindowType windowMode = WindowType.Load;

    /// <summary>
    /// Returns early once the base class flag m_panelInitializated is set. Otherwise it creates an
    /// empty slot dictionary, initializes the view and binds the back button to OnCloseWindow.
    /// </summary>
    public override void InitialSetup()
    {
        if (m_panelInitializated) return;

        slotsData = new Dictionary<string, SlotInfoData>();
        view.InitialSetup();

        view.ButtonBack.SetButton("", "", (string a) => OnCloseWindow());
    }
    public override void OnEnter(Action onEndCallback = null, bool withAnim = true, string command = null)
    {
        // Setup, input listening and opening in Load mode all wait for the data load to report
        // back, and onEndCallback runs only after that.
        LoadGameplayData(() =>
        {
            InitialSetup();
            UserInputManager.ListenToActions(OnUserActionEvent);
            OpenNormal();
            onEndCallback?.Invoke();
        });
    }

    public override void OnExit(Action onEndCallback = null, bool withAnim = true)
    {
        UserInputManager.ListenToActions(OnUserActionEvent, true);
        CloseSave();
        onEndCallback?.Invoke();
    }

    private void LoadGameplayData(Action onDataLoaded)
    {
        // The bool result of the load is discarded, so onDataLoaded runs whatever that result is.
        PersistentData.LoadGameplayData(SingletonGameplaySceneManager.Instance.GetCurrentBuildVersion(),
            (bool x) => onDataLoaded?.Invoke());
    }

    public void OnCloseWindow()
    {
        OnWindowCloseEvent?.Invoke();
        view.CloseNormal();
    }

    /// <summary>
    /// Save mode is set and the input block cleared before the asynchronous load. The slot list and
    /// the view are filled only once the data is back.
    /// </summary>
    public void OpenSave()
    {
        InitialSetup();

        UserInputManager.ListenToActions(OnUserActionEvent);
        inputBlocked = false;
        windowMode = WindowType.Save;

        LoadGameplayData(() =>
        {
            LoadDataOnView();
            view.OpenSave();
        });
    }
    public void OpenNormal()
    {
        inputBlocked = false;
        windowMode = WindowType.Load;

        LoadDataOnView();

        view.OpenNormal();
    }

    /// <summary>
    /// The dictionary is rebuilt from scratch on each call, so no slot from an earlier listing
    /// remains. Only keys A, B and C get a press handler; any other key is stored but has no button
    /// wired to it.
    /// </summary>
    public void LoadDataOnView()
    {
        slotsData = new Dictionary<string, SlotInfoData>();

        var slots = PersistentData.GetSaveSlotBasicInfo();

        view.SetSlotsInfo(slots);

        foreach (var item in slots)
        {
            SlotInfoData slotInfoData = new SlotInfoData();
            slotInfoData.slotInfo = item.Value;
            slotInfoData.slotName = item.Key;
            slotsData.Add(item.Key, slotInfoData);

            switch (slotInfoData.slotName)
            {
                case "A":
                    view.saveSlots.slot1.OnButtonPress = OnSaveSlotPress;
                    break;
                case "B":
                    view.saveSlots.slot2.OnButtonPress = OnSaveSlotPress;
                    break;
                case "C":
                    view.saveSlots.slot3.OnButtonPress = OnSaveSlotPress;
                    break;
                default:

                    break;
            }
        }
    }

    /// <summary>
    /// Example: an empty slot "B" saves directly in Save mode and does nothing in Load mode. A
    /// filled "B" in Save mode is remembered as selectedSlot and opens the overwrite warning.
    /// </summary>
    void OnSaveSlotPress(string slotName)
    {
        if (string.IsNullOrEmpty(slotName) ||
            !slotsData.ContainsKey(slotName) ||
            slotsData[slotName] == null)
        {
            Debug.LogError("Error");
            return;
        }

        // A null slotInfo is treated the same as an empty slot.
        if (slotsData[slotName].slotInfo == null ||
            slotsData[slotName].slotInfo.isEmpty)
        {
            if (windowMode == WindowType.Save)
            {
                OnSaveFromSlot?.Invoke(slotName);
            }
        }
        else
        {
            // Remembered so the warning buttons, which fire later, act on the same slot.
            selectedSlot = slotName;
            if (windowMode == WindowType.Load)
            {
                if (isMainMenu)
                {
                    OnLoadFromSlot?.Invoke(selectedSlot);
                }
                else
                {
                    OpenLoseDataWarningPannel();
                }
            }
            if (windowMode == WindowType.Save)
            {
                OpenOverrideWarningPannel();
            }
        }
    }

    void OpenLoseDataWarningPannel()
    {
        loadWarningPanelOpen = true;

        view.ShowLoadWarning(true);
        // Both buttons are rebound every time the panel opens, and the string passed to their
        // callbacks is ignored.
        view.LoadWarningAcceptButton.SetButton("", "", (string a) => LoadWarningWindowButtonPressed(true));
        view.LoadWarningCancelButton.SetButton("", "", (string a) => LoadWarningWindowButtonPressed(false));
    }

    /// <summary>
    /// After an accept, inputBlocked stops further accepts and Cancel presses. Only OpenSave,
    /// OpenNormal, OpenOverrideWarningPannel or OpenDirectExitWarning clear it again.
    /// </summary>
    void LoadWarningWindowButtonPressed(bool option)
    {
        if (inputBlocked)
            return;


        if (option)
        {
            OnLoadFromSlot?.Invoke(selectedSlot);
            Debug.Log("Pase por aca 1");
            view.ScreenBlock.SetActive(false);
            inputBlocked = true;
            UserInputManager.BlockInputs();
        }
        else
        {
            Debug.Log("Pase por aca 1 5");
            view.ShowLoadWarning(false);
            loadWarningPanelOpen = false;
        }
    }

    ///////// SAVE

    void OpenOverrideWarningPannel()
    {
        inputBlocked = false;

        overrideWarningPanelOpen = true;

        view.ShowOverrideWarning(true);
        view.AcceptOverrideButton.SetButton("", "", (string a) => ButtonOverrideWindowPressed(true));
        view.CancelOverrideButton.SetButton("", "", (string a) => ButtonOverrideWindowPressed(false));
    }

    /// <summary>
    /// Accept saves to selectedSlot; with either choice the warning closes and its flag is cleared.
    /// </summary>
    void ButtonOverrideWindowPressed(bool option)
    {
        if (option)
        {
            OnSaveFromSlot?.Invoke(selectedSlot);
        }

        view.ShowOverrideWarning(false);
        overrideWarningPanelOpen = false;
    }

    ///////// SAVE

    #region User Input
    public void OnUserActionEvent(UserInputManager.UserAction action, object payload)
    {
        // Cancel unwinds one layer at a time: first the overwrite warning, then the load warning,
        // and only then the whole window. Nothing happens while inputBlocked is set.
        if (action == UserInputManager.UserAction.Cancel && inputBlocked == false)
        {
            if (windowMode == WindowType.Load || windowMode == WindowType.Save)
            {
                if (overrideWarningPanelOpen)
                {
                    ButtonOverrideWindowPressed(false);
                    return;
                }

                if (loadWarningPanelOpen)
                {
                    LoadWarningWindowButtonPressed(false);
                    return;
                }

                OnCloseWindow();
            }
            else if (windowMode == WindowType.DirectExitWarning)
            {
                ExitWarningButtonPress(false);
            }
        }
    }
    #endregion

    #region Updating
    public void UpdateData()
    {
        LoadDataOnView();
    }
    #endregion

    #region Close
    /// <summary>
    /// Stops listening to input and hides the screen block before closing the view; OnExit also
    /// calls this.
    /// </summary>
    public void CloseSave()
    {
        Debug.Log("Pase por aca 2");
        view.ScreenBlock.SetActive(false);
        UserInputManager.ListenToActions(OnUserActionEvent, true);
        view.CloseSave();
    }

    /// <summary>
    /// Stores both callbacks and switches the mode, so that Cancel input is routed to the cancel
    /// callback as well.
    /// </summary>
    public void OpenDirectExitWarning(Action OnAcceptAction, Action OnCancelAction)
    {
        inputBlocked = false;
        DirectLoadWarningOnAcceptAction = OnAcceptAction;
        DirectLoadWarningOnCancelAction = OnCancelAction;

        windowMode = WindowType.DirectExitWarning;
        view.OpenDirectExitWarning(true);
        view.exitDataLoseView.ok.SetButton("", "", (string q) => ExitWarningButtonPress(true));
        view.exitDataLoseView.cancel.SetButton("", "", (string q) => ExitWarningButtonPress(false));
    }

    public void CloseDirectExitWarning()
    {
        view.OpenDirectExitWarning(false);
    }

    Action DirectLoadWarningOnAcceptAction;
    Action DirectLoadWarningOnCancelAction;
    /// <summary>
    /// inputBlocked is set before either callback runs, so after one choice further Cancel presses
    /// are ignored until a later open clears the block.
    /// </summary>
    void ExitWarningButtonPress(bool state)
    {
        inputBlocked = true;

        if (state)
        {
            DirectLoadWarningOnAcceptAction?.Invoke();
        }
        else
        {
            DirectLoadWarningOnCancelAction?.Invoke();
        }
    }
    #endregion
    /// <summary>
    /// Pairs a slot key with its save summary as kept in slotsData.
    /// </summary>
    public class SlotInfoData
    {
        public string slotName;
        public PersistentData.SaveSlotInfo slotInfo;
    }
}
