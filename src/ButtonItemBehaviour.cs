/*
 * Holds inspector references to the text fields, the button and the position transform of one UI
 * item row, and has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static ControllerMenuPanelController;

public class ButtonItemBehaviour : MonoBehaviour
{
    public TextMeshProUGUI itemName;
    public Button itemButton;
    public TextMeshProUGUI itemButtonName;
    public TextMeshProUGUI stateText;
    public TextMeshProUGUI loadTimeText;
    public Transform itemPosition;
} 
