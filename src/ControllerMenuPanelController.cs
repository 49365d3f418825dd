/*
 * The options panel for controller settings. InitialSetup maps each joystick type to its
 * key-layout panel, wraps the joystick-map and rumble buttons in option behaviours with press and
 * refresh callbacks, and registers them for navigation. The map button switches between two layout
 * slots kept in UserDataManager and redraws the visible panel. The rumble button toggles the
 * stored setting and its label. While the panel is entered, F5 cycles the controller type on
 * display, and the nested ControlData turns lists of actions into localized labels joined by
 * slashes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using UnityEngine.UI;
using System.Linq;

public class ControllerMenuPanelController : BaseMenuPanelController
{
    public GameObject ControllerTypeSelection;
    public GameObject ControllerTypePanelKeyboard;
    public GameObject ControllerTypePanelJoystic;
    public OptionMenuButtonController ButtonJoyStickMap;
    private OptionMenuButtonBaseBehaviour _joyStickMap;
    public OptionMenuButtonController ButtonRumble;
    private OptionMenuButtonBaseBehaviour _rumbleBehaviour;
    public ControlData controlData;
    public List<JoysticPanelKeyController> joyPanelController;
    /// <summary>
    /// InitialSetup fills this map. SetSlot indexes it by m_currJoystic, so the current type must
    /// have a panel or the lookup throws KeyNotFoundException.
    /// </summary>
    public Dictionary<JoystickType, JoysticPanelKeyController> m_joyPanelDict = new Dictionary<JoystickType, JoysticPanelKeyController>();

    /// <summary>
    /// This starts at the first enum value, XboxOne, until F5 changes it.
    /// </summary>
    private JoystickType m_currJoystic;
    /// <summary>
    /// Set only by SetSlot, and reused by EnableAndUpdateJoyPanel when F5 switches type.
    /// </summary>
    private int m_currSlot;
    /// <summary>
    /// This flag gates the F5 handling in Update; OnEnter sets it and OnExit clears it.
    /// </summary>
    private bool panelActive = false;
    List<INavItem> navItems = new List<INavItem>();

    public override void OnDestroy()
    {
        base.OnDestroy();

        ControllerTypeSelection = null;
        ControllerTypePanelKeyboard = null;
        ControllerTypePanelJoystic = null;
        ButtonJoyStickMap = null;
        _joyStickMap = null;
        ButtonRumble = null;
        _rumbleBehaviour = null;
        navItems?.Clear();
        navItems = null;
        m_joyPanelDict?.Clear();
        m_joyPanelDict = null;
    }

    public override void InitialSetup()
    {
        base.InitialSetup();

        //Creating rows dicitionary
        foreach (JoysticPanelKeyController joyPanel in joyPanelController)
        {
            // Duplicate types are skipped, so the first panel listed for a type wins and later
            // ones keep whatever active state they had.
            if (!m_joyPanelDict.ContainsKey(joyPanel.joyType))
            {
                m_joyPanelDict.Add(joyPanel.joyType, joyPanel);
                // Only the panel for the current type is left active.
                bool isCurr = m_currJoystic == joyPanel.joyType;
                joyPanel.gameObject.SetActive(isCurr);
            }
        }

        // Each behaviour pairs a button with a press handler, which receives a direction, and a
        // refresh handler, which rereads the stored value. Both are then added to the base class's
        // m_options list.
        _joyStickMap = new OptionMenuButtonBaseBehaviour(ButtonJoyStickMap, OnJoyMapPressed, OnJoyMapForceUpdate);
        _rumbleBehaviour = new OptionMenuButtonBaseBehaviour(ButtonRumble, OnRumblePress, OnRumbleForceUpdate);

        m_options.Add(_joyStickMap);
        m_options.Add(_rumbleBehaviour);

        // The navigation order is the map button first, then rumble; GetMainNavItem also returns
        // the map button.
        navItems.Add(ButtonJoyStickMap.GetNavItem());

        navItems.Add(ButtonRumble.GetNavItem());

        SetNavItems(navItems);
    }

    public override INavItem GetMainNavItem()
    {
        return ButtonJoyStickMap.GetNavItem();
    }

    /// <summary>
    /// Sets the backward navigation reference of each button to the given menu button; items that
    /// are not NavItemButton are skipped.
    /// </summary>
    public override void SetNavParent(NavItemButton menuButtonNavButton)
    {
        navItems.ForEach((item) =>
        {
           NavItemButton button =  item as NavItemButton;
            
            if (button == null)
                return;
            
            button.navigationReferences.backward = menuButtonNavButton;
        });
    }

    /// <summary>
    /// A pos of 0 means no change; any other value is added to the stored slot and wrapped into
    /// 0..1.
    /// </summary>
    public void OnJoyMapPressed(int pos)
    {
        if (pos == 0)
            return;

        int slot = UserDataManager.CurrJoystickConfig;
        // Mathf.Repeat wraps into [0, 2). For example, slot 1 + pos 1 = 2 becomes 0, and slot 0 +
        // pos -1 = -1 becomes 1, so an odd step flips the slot and an even step leaves it.
        slot = (int)Mathf.Repeat(slot + pos, 2);
        UserDataManager.CurrJoystickConfig = slot;
        SetSlot(slot);
    }

    /// <summary>
    /// Rereads the stored slot and refreshes the label and the panel without changing the setting.
    /// </summary>
    public void OnJoyMapForceUpdate()
    {
        int slot = UserDataManager.CurrJoystickConfig;
        SetSlot(slot);
    }

    /// <summary>
    /// Any non-zero pos flips the setting, whichever its sign.
    /// </summary>
    void OnRumblePress(int pos)
    {
        if (pos == 0)
            return;

        bool isOn = !UserDataManager.Rumble;
        UserDataManager.Rumble = isOn;

        // The label is a localization key, either Menu_On or Menu_Off.
        ButtonRumble.SetMultilangID($"Menu_{(isOn ? "On" : "Off")}");
    }

    void OnRumbleForceUpdate()
    {
        bool isOn = UserDataManager.Rumble;
        ButtonRumble.SetMultilangID($"Menu_{(isOn ? "On" : "Off")}");
    }

    /// <summary>
    /// Slot 0 shows SlotA and slot 1 shows SlotB; any other value leaves the label empty. The slot
    /// is then remembered and the current type's panel is redrawn with that slot's bindings.
    /// </summary>
    void SetSlot(int slot)
    {
        string slotName = "";

        if (slot == 0)
        {
            slotName = "SlotA";
        }
        if (slot == 1)
        {
            slotName = "SlotB";
        }
        m_currSlot = slot;
        ButtonJoyStickMap.SetText(slotName);
        m_joyPanelDict[m_currJoystic].UpdateView(controlData, slot);
    }

    /// <summary>
    /// Records the new type, redraws only its panel with the remembered slot, then activates that
    /// panel and deactivates all the others.
    /// </summary>
    void EnableAndUpdateJoyPanel(JoystickType joyType)
    {
        m_currJoystic = joyType;

        foreach (var joyDict in m_joyPanelDict)
        {
            JoystickType key = joyDict.Key;
            JoysticPanelKeyController controller = joyDict.Value;

            bool isCurr = m_currJoystic == key;

            if (isCurr)
            {
                controller.UpdateView(controlData, m_currSlot);
            }

            controller.gameObject.SetActive(isCurr);
        }
    }

    protected override void OnEnter()
    {
        // Entering always shows the joystick panel and hides the type-selection and keyboard
        // panels.
        ControllerTypeSelection.SetActive(false);
        ControllerTypePanelJoystic.SetActive(true);
        ControllerTypePanelKeyboard.SetActive(false);
        panelActive = true;
    }

    protected override void OnExit()
    {
        panelActive = false;
    }

    void Update()
    {
        if (panelActive)
        {
            if (Input.GetKeyUp(KeyCode.F5))
            {
                // count is the number of JoystickType names, 5. The index wraps from the last back
                // to the first: Dualshock4 is 4, 4 + 1 = 5 > 4, so the next type is XboxOne (0).
                // This relies on the enum values running 0..count-1.
                int count = Enum.GetNames(typeof(JoystickType)).Length;
                int currentIndex = (int)m_currJoystic;
                currentIndex++;
                int nextIndex = currentIndex > count - 1 ? 0 : currentIndex;
                m_currJoystic = (JoystickType)nextIndex;
                EnableAndUpdateJoyPanel(m_currJoystic);
            }
        }
    }

    /// <summary>
    /// The order matters, because F5 steps through these types by integer value.
    /// </summary>
    public enum JoystickType
    {
        XboxOne,
        XboxSeries,
        SwitchProController,
        Dualsense,
        Dualshock4
    }

    /// <summary>
    /// NONE is 0, which is the default for an unset button field.
    /// </summary>
    public enum ControlButtons
    {
        NONE,
        L2,
        L1,
        STICKL,
        STICKR,
        DPAD,
        OPTION,
        R2,
        R1,
        TRIANGLE,
        SCUARE,
        CIRCLE,
        CROSS,
        R3,
    }

    /// <summary>
    /// NONE is 0 and has no localization key, so GetActionLocalizedString returns "Error" for it.
    /// </summary>
    public enum ControlNames
    {
        NONE,
        Aim,
        TankControls,
        FreeControls,
        Options,
        Inventory,
        Run,
        Reload,
        Interact,
        RotateObjects,
        Lantern,
        Shoot,
        Cancel,
    }

    [System.Serializable]
    public class ControlData
    {
        /// <summary>
        /// Null until SetDictData fills it with one localization key per action except NONE.
        /// </summary>
        public Dictionary<ControlNames, string> langPerControlDict;

        public void SetDictData()
        {
            // The guard makes setup run once; a second call keeps the existing entries instead of
            // throwing on duplicate keys from Add.
            if (langPerControlDict != null)
                return;

            langPerControlDict = new Dictionary<ControlNames, string>();
            langPerControlDict.Add(ControlNames.Aim, "Input_Aim");
            langPerControlDict.Add(ControlNames.TankControls, "Tank_Controls");
            langPerControlDict.Add(ControlNames.FreeControls, "Directional_Control");
            langPerControlDict.Add(ControlNames.Options, "Input_Menu");
            langPerControlDict.Add(ControlNames.Inventory, "Input_Inventory");
            langPerControlDict.Add(ControlNames.Run, "Input_Run");
            langPerControlDict.Add(ControlNames.Reload, "Input_Reload");
            langPerControlDict.Add(ControlNames.Interact, "Helper_Interact");
            langPerControlDict.Add(ControlNames.RotateObjects, "Helper_Rotate");
            langPerControlDict.Add(ControlNames.Lantern, "Input_Map");
            langPerControlDict.Add(ControlNames.Shoot, "Input_Shoot");
            langPerControlDict.Add(ControlNames.Cancel, "Input_Cancel");
        }

        /// <summary>
        /// Joins the localized text of each action with "/", adding the separator only once some
        /// text exists. For example, [Aim, Run] gives "&lt;Aim text&gt;/&lt;Run text&gt;", while an
        /// empty list returns null because returnString starts as null.
        /// </summary>
        public string GetControlName(List<ControlNames> profileEntryNames)
        {
            string returnString = null;
            foreach (ControlNames s in profileEntryNames)
            {
                if (!string.IsNullOrEmpty(returnString))
                    returnString += "/";

                string localizedAction = GetActionLocalizedString(s);

                if (!string.IsNullOrEmpty(localizedAction))
                    returnString += localizedAction;
            }
            return returnString;
        }

        /// <summary>
        /// An action with no key gives the literal "Error". A key containing "$" is used as-is,
        /// with the $ removed, instead of being translated. A key with commas is split, and each
        /// part is translated and joined with "/". None of the keys set in SetDictData contain $ or
        /// commas, so each one goes through a single translation.
        /// </summary>
        private string GetActionLocalizedString(ControlNames profileEntryNames)
        {
            SetDictData();

            if (!langPerControlDict.ContainsKey(profileEntryNames))
                return "Error";

            string action = langPerControlDict[profileEntryNames];
            string buttons = "";

            if (action.Contains("$"))
            {
                buttons = action.Replace("$", "");
            }
            else
            {
                List<string> allActions;

                if (action.Contains(","))
                    allActions = action.Split(',').ToList();
                else
                {
                    allActions = new List<string>();
                    allActions.Add(action);
                }

                foreach (var t in allActions)
                {
                    if (!string.IsNullOrEmpty(buttons))
                        buttons += "/";

                    string translation = MultilanguageUIManager.GetTextInCurrentLang(t);
                    if (!string.IsNullOrEmpty(translation))
                        buttons += translation;
                }
            }
            return buttons;
        }

        /// <summary>
        /// The constructor creates one Assignment for each button except NONE, 13 in all, with
        /// names left unset and therefore null.
        /// </summary>
        [Serializable]
        public class ControlSetup
        {
            public List<Assignment> Assignments;
            
            public ControlSetup()
            {
                List<Assignment> asignations = new List<Assignment>();

                asignations.Add(new Assignment() { button = ControlButtons.R1 });
                asignations.Add(new Assignment() { button = ControlButtons.R2 });
                asignations.Add(new Assignment() { button = ControlButtons.R3 });
                asignations.Add(new Assignment() { button = ControlButtons.L2 });
                asignations.Add(new Assignment() { button = ControlButtons.L1 });
                asignations.Add(new Assignment() { button = ControlButtons.CROSS });
                asignations.Add(new Assignment() { button = ControlButtons.SCUARE });
                asignations.Add(new Assignment() { button = ControlButtons.STICKL });
                asignations.Add(new Assignment() { button = ControlButtons.STICKR });
                asignations.Add(new Assignment() { button = ControlButtons.CIRCLE });
                asignations.Add(new Assignment() { button = ControlButtons.OPTION });
                asignations.Add(new Assignment() { button = ControlButtons.DPAD });
                asignations.Add(new Assignment() { button = ControlButtons.TRIANGLE });

                Assignments = asignations;
            }
        }
    }

    /// <summary>
    /// Holds one button and the list of actions it triggers, in the form GetControlName accepts.
    /// </summary>
    [Serializable]
    public class Assignment
    {
        public ControlButtons button;
        public List<ControlNames> names;
    }
}
