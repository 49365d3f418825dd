// Stand-in for the player's hands: the host presses actions, holds axes and keys, and moves the mouse; each frame's input becomes current at its start.
using System.Collections.Generic;
using Rewired;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        // Presses a controller action (Rewired name: "Confirm", "Cancel", "Menu"...) of a player (0: the
        // controller's player, 1: the second player...) for the coming frame: down and held that frame, up the next.
        public static void PressAction(string action, int player = 0)
        {
            InputFeed.Hold(action, 1f, 1, player);
        }

        // Holds an axis action ("Horizontal Axis", "Vertical DPAD"...) of a player at value (-1..1) for the coming frames.
        public static void HoldAxis(string axis, float value, int frames, int player = 0)
        {
            InputFeed.Hold(axis, value, frames, player);
        }

        // Presses a key (or a mouse button, KeyCode.Mouse0...) for the coming frame.
        public static void PressKey(KeyCode key)
        {
            InputFeed.HoldKey(key, 1);
        }

        // Moves the mouse; the new position is current from the coming frame.
        public static void SetMousePosition(Vector3 position)
        {
            InputFeed.pendingMousePosition = position;
        }

        // Makes this controller the last active one from the coming frame, and the source of the actions pressed from now on.
        public static void SetLastActiveController(ControllerType controller)
        {
            InputFeed.device = controller;
            InputFeed.pendingController = controller;
        }

        // Binds an action to a named element of a controller's maps in a layout (what the button prompts list).
        public static void MapActionElement(ControllerType controller, string action, string elementName, string layout = "Default")
        {
            ReInput.AddElementMap(controller, action, elementName, layout);
        }

        // Declares a layout rule set (ids 0, 1... in call order) that selects the given layout of the controller maps.
        public static int AddLayoutRuleSet(string layout)
        {
            return ReInput.AddRuleSet(layout);
        }

    }

    internal static class InputFeed
    {
        private class HeldInput
        {
            public float value;
            public int frames;
            public ControllerType source;
        }

        // Actions are kept by player and name; the controllers, keys and mouse are player 0's.
        private static readonly Dictionary<(int, string), HeldInput> s_holds = new Dictionary<(int, string), HeldInput>();
        private static readonly Dictionary<KeyCode, int> s_keyHolds = new Dictionary<KeyCode, int>();
        private static Dictionary<(int, string), float> s_actions = new Dictionary<(int, string), float>();
        private static Dictionary<(int, string), float> s_previousActions = new Dictionary<(int, string), float>();
        private static readonly Dictionary<string, ControllerType> s_sources = new Dictionary<string, ControllerType>();
        private static HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_previousKeys = new HashSet<KeyCode>();

        internal static ControllerType device = ControllerType.Joystick;
        internal static ControllerType? pendingController;
        internal static ControllerType? lastActiveController;
        internal static Vector3 pendingMousePosition;
        internal static Vector3 mousePosition;

        static InputFeed()
        {
            PlayerLoopHooks.EarlyUpdate += NextFrame;
            PlayerLoopHooks.Reset += () =>
            {
                s_holds.Clear();
                s_keyHolds.Clear();
                s_actions.Clear();
                s_previousActions.Clear();
                s_sources.Clear();
                s_keys.Clear();
                s_previousKeys.Clear();
                device = ControllerType.Joystick;
                pendingController = null;
                lastActiveController = null;
                pendingMousePosition = Vector3.zero;
                mousePosition = Vector3.zero;
            };
        }

        internal static void Hold(string action, float value, int frames, int player = 0)
        {
            s_holds[(player, action)] = new HeldInput { value = value, frames = frames, source = device };
        }

        internal static void HoldKey(KeyCode key, int frames)
        {
            s_keyHolds[key] = frames;
        }

        internal static float Current(string action, int player = 0)
        {
            return s_actions.TryGetValue((player, action), out float v) ? v : 0f;
        }

        internal static float Previous(string action, int player = 0)
        {
            return s_previousActions.TryGetValue((player, action), out float v) ? v : 0f;
        }

        internal static bool AnyActionDown()
        {
            foreach (KeyValuePair<(int, string), float> a in s_actions)
            {
                if (a.Key.Item1 == 0 && a.Value > 0f && Previous(a.Key.Item2) <= 0f)
                {
                    return true;
                }
            }
            return false;
        }

        internal static ControllerType? SourceOf(string action)
        {
            return s_sources.TryGetValue(action, out ControllerType t) ? t : (ControllerType?)null;
        }

        internal static bool Key(KeyCode key)
        {
            return s_keys.Contains(key);
        }

        internal static bool KeyDown(KeyCode key)
        {
            return s_keys.Contains(key) && !s_previousKeys.Contains(key);
        }

        internal static bool KeyUp(KeyCode key)
        {
            return !s_keys.Contains(key) && s_previousKeys.Contains(key);
        }

        internal static bool AnyKeyDown()
        {
            foreach (KeyCode key in s_keys)
            {
                if (!s_previousKeys.Contains(key))
                {
                    return true;
                }
            }
            return false;
        }

        // Start of a frame: what the host pressed since the last frame becomes current.
        private static void NextFrame()
        {
            s_previousActions = s_actions;
            s_actions = new Dictionary<(int, string), float>();
            foreach (KeyValuePair<(int, string), HeldInput> h in new List<KeyValuePair<(int, string), HeldInput>>(s_holds))
            {
                s_actions[h.Key] = h.Value.value;
                if (h.Value.value != 0f && h.Key.Item1 == 0)
                {
                    s_sources[h.Key.Item2] = h.Value.source;
                    if (Previous(h.Key.Item2) == 0f)
                    {
                        lastActiveController = h.Value.source;
                    }
                }
                if (--h.Value.frames <= 0)
                {
                    s_holds.Remove(h.Key);
                }
            }

            s_previousKeys = s_keys;
            s_keys = new HashSet<KeyCode>();
            foreach (KeyValuePair<KeyCode, int> k in new List<KeyValuePair<KeyCode, int>>(s_keyHolds))
            {
                s_keys.Add(k.Key);
                if (!s_previousKeys.Contains(k.Key))
                {
                    lastActiveController = k.Key >= KeyCode.Mouse0 && k.Key <= KeyCode.Mouse6 ? ControllerType.Mouse
                        : k.Key >= KeyCode.JoystickButton0 ? ControllerType.Joystick : ControllerType.Keyboard;
                }
                if (k.Value <= 1)
                {
                    s_keyHolds.Remove(k.Key);
                }
                else
                {
                    s_keyHolds[k.Key] = k.Value - 1;
                }
            }

            if (pendingMousePosition != mousePosition)
            {
                mousePosition = pendingMousePosition;
                lastActiveController = ControllerType.Mouse;
            }

            if (pendingController.HasValue)
            {
                lastActiveController = pendingController;
                pendingController = null;
            }
        }
    }
}
