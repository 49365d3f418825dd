// Stand-in for Unity's Input: keys, mouse buttons, mouse position and named axes/buttons as the host sets them each frame.
namespace UnityEngine
{
    public static class Input
    {
        // true on the frame a key or mouse button the host pressed goes down
        public static bool anyKeyDown => InputFeed.AnyKeyDown();

        public static Vector3 mousePosition => InputFeed.mousePosition;

        public static bool GetKeyDown(KeyCode key)
        {
            return InputFeed.KeyDown(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return InputFeed.KeyUp(key);
        }

        public static bool GetMouseButton(int button)
        {
            return InputFeed.Key(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return InputFeed.KeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return InputFeed.KeyUp(KeyCode.Mouse0 + button);
        }

        // Named axes and buttons read the same values the host holds for the controller's actions.
        public static float GetAxisRaw(string axisName)
        {
            return InputFeed.Current(axisName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return InputFeed.Current(buttonName) > 0f && InputFeed.Previous(buttonName) <= 0f;
        }
    }
}
