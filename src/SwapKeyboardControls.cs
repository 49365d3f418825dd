/*
 * Picks the prompt graphic for one input action. On consoles it shows the given sprite. For mouse
 * and keyboard with no sprite, it falls back to the key name bound to actionId.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SwapKeyboardControls : MonoBehaviour
{
    public HintableMarks.Actions action;
    public string actionId;
    public Image image;
    public TextMeshProUGUI text;
    public Sprite JoystickBG;
    public Sprite SwitchJoystickBG;
    public Sprite KeyboardBG;
    public Sprite MouseClickL;
    public Sprite MouseClickR;
    public Sprite JoystickRotateL;
    public Sprite JoystickRotateR;

    private bool? last;

    private void Start()
    {
    }

    public HintableMarks.Actions GetAction()
    {
        return action;
    }

    public void SetAction(Sprite actionInSprite, HintableMarks.Console currConsole)
    {
        // Any non-keyboard console shows the sprite only, with the text cleared.
        if (currConsole != HintableMarks.Console.MouseKeyboard)
        {
            text.text = "";
            image.sprite = actionInSprite;
            return;
        }

        if (actionInSprite == null)
        {
            // Only the first bound name is used; when there is none, the text reads ERROR.
            List<string> buttonNames = GameplayMenuFakeCursor.GetButtonNamesForAction(actionId);
            Debug.Log("actionId " + actionId);
            if (buttonNames.Count > 0)
            {
                text.text = buttonNames[0];
            }
            else
            {
                text.text = "ERROR";
            }

            // The Run action always shows SHIFT, overriding the looked-up binding.
            if (actionId == "Run")
            {
                text.text = "SHIFT";
            }

            // Mouse button names become the mouse click sprites with no text; any other name is
            // drawn as text over the keyboard key background.
            if (text.text == "Left Mouse Button")
            {
                text.text = "";
                image.sprite = MouseClickL;
            }
            else if (text.text == "Right Mouse Button")
            {
                text.text = "";
                image.sprite = MouseClickR;
            }
            else
            {
                image.sprite = KeyboardBG;
            }
        }
        else
        {
            text.text = "";
            image.sprite = actionInSprite;
        }
    }
}
