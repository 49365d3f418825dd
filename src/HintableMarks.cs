/*
 * Maps a controller family, a layout configuration and an input action to the sprite to show for
 * it, handing the lookup to one of three ControlSpriteConfig assets chosen by the Console value.
 * ReturnController only records whether a joystick is active in a private flag.
 */
using UnityEngine;
using Rewired;

[CreateAssetMenu]
public class HintableMarks : ScriptableObject
{
    public enum Actions
    {
        MainActionButton,
        CancelButton,
        MoveCursor,
        Examinate,
        Rotate,
        MenuTopLeft,
        MenuTopRight
    }
    public enum Console
    {
        Switch, 
        MouseKeyboard,
        Default
    }
    public enum Config
    {
        A, 
        B
    }
    public enum PcJoystick
    {
        JoistickYes,
        JoistickNo,
    }
    // Cache Rewired Controller
    private Player player;
    private Controller controller;
    private bool joystickActivated = false;
    public ControlSpriteConfig nintendoSwitch;
    public ControlSpriteConfig defaultJoy;
    public ControlSpriteConfig mouse;

    /// <summary>
    /// Returns null when console matches no case, otherwise whatever the chosen config returns; an
    /// unassigned config field makes the call throw.
    /// </summary>
    public Sprite GetSprite(Console console, Config config, Actions action)
    {
        Sprite sprite = null;
        switch (console)
        {
            case Console.Switch:
                sprite = nintendoSwitch.GetSprite(config, action);
                break;
            case Console.Default:
                sprite = defaultJoy.GetSprite(config, action);
                break;
            case Console.MouseKeyboard:
                sprite = mouse.GetSprite(config, action);
                break;
        }
        return sprite;
    }
    public void ReturnController(bool activated)
    {
        if (activated)
            joystickActivated = true;
        else
            joystickActivated = false;
    }
}
