/*
 * Fills a controller diagram's button labels with action names. buttonObjects pairs each button
 * with a TextMeshPro label and is turned into a lookup at Awake, or on the first UpdateView if
 * that comes first. UpdateView takes the control profile at the given slot. For each of its
 * assignments, it writes the name from ControlData.GetControlName onto that button's label.
 * OnDestroy clears and drops the lists and the lookup.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class JoysticPanelKeyController : MonoBehaviour
{

    public ControllerMenuPanelController.JoystickType joyType;

    public List<ControllerMenuPanelController.ControlData.ControlSetup> profiles = new List<ControllerMenuPanelController.ControlData.ControlSetup>();



    /// <summary>
    /// Built once from buttonObjects. Dictionary.Add throws on a repeated button, so each button
    /// may appear only once in that list.
    /// </summary>
    private Dictionary<ControllerMenuPanelController.ControlButtons, TextMeshProUGUI> joyKeysDict;

    private KeyObject Key;
    /// <summary>
    /// The default list names thirteen buttons without labels; the text fields are assigned in the
    /// inspector, and an entry left empty maps to a null label.
    /// </summary>
    public List<KeyObject> buttonObjects = new List<KeyObject>
    {
        new KeyObject
        {
            button = ControllerMenuPanelController.ControlButtons.R1
        },
        new KeyObject
        {
            button = ControllerMenuPanelController.ControlButtons.R2
        },
        new KeyObject
        {
            button = ControllerMenuPanelController.ControlButtons.R3
        },
        new KeyObject
        {
            button = ControllerMenuPanelController.ControlButtons.CROSS
        },        
        new KeyObject
        {
            button = ControllerMenuPanelController.ControlButtons.L1
        },
        new KeyObject
        {
            button = ControllerMenuPanelController.ControlButtons.L2
        },        
        new KeyObject
        {
            button = ControllerMenuPanelController.ControlButtons.SCUARE
        },        
        new KeyObject
        {
            button = ControllerMenuPanelController.ControlButtons.STICKL
        },
        new KeyObject
        {
            button = ControllerMenuPanelController.ControlButtons.STICKR
        },        
        new KeyObject
        {
            button = ControllerMenuPanelController.ControlButtons.CIRCLE
        },
        new KeyObject
        {
            button = ControllerMenuPanelController.ControlButtons.OPTION
        },        
        new KeyObject
        {
            button = ControllerMenuPanelController.ControlButtons.DPAD
        },
        new KeyObject
        {
            button = ControllerMenuPanelController.ControlButtons.TRIANGLE
        }

    };

    /// <summary>
    /// Serializable so the list entries can be edited in the inspector.
    /// </summary>
    [System.Serializable]
    public class KeyObject
    {
        public ControllerMenuPanelController.ControlButtons button;
        public TextMeshProUGUI text;

        /// <summary>
        /// Only drops the label reference; the label object itself is left alone.
        /// </summary>
        public void Destroy()
        {
            text = null;
        }
    }

    void Awake()
    {
        SetupDict();
    }

    void SetupDict()
    {
        // Awake and UpdateView can both call this; only the first call builds the lookup.
        if (joyKeysDict != null) return;

        joyKeysDict = new Dictionary<ControllerMenuPanelController.ControlButtons, TextMeshProUGUI>();
        foreach (var b in buttonObjects)
        {
            joyKeysDict.Add(b.button, b.text);
        }
    }


    void Start()
    {
        
    }


    void Update()
    {
        
    }


    public void UpdateView(ControllerMenuPanelController.ControlData controlData, int slot)
    {
        // slot indexes profiles directly, so a value outside the list throws.
        var p = profiles[slot];
        SetupDict();

        foreach(var a in p.Assignments)
        {
            var s = controlData.GetControlName(a.names);

            // Throws KeyNotFoundException if an assignment's button has no entry in buttonObjects.
            var t = joyKeysDict[a.button];
            t.text = s;
            // Rebuilds the text mesh immediately instead of waiting for TextMeshPro's next update.
            t.ForceMeshUpdate(true);
        }
    }

    void OnDestroy()
    {
        buttonObjects?.Clear();
        buttonObjects = null;

        profiles?.Clear();
        profiles = null;

        joyKeysDict?.Clear();
        joyKeysDict = null;

        Key = null;
    }
}
