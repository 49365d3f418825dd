// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, Event), Gizmos and GL: OnGUI is never run here, so controls draw nothing and report no clicks; values are held.
namespace UnityEngine
{
    public static class GUI
    {
        private static string s_NextControlName;
        private static string s_FocusedControl;

        static GUI()
        {
            PlayerLoopHooks.Reset += () =>
            {
                backgroundColor = Color.white;
                s_NextControlName = null;
                s_FocusedControl = null;
            };
        }

        public static Color backgroundColor { get; set; } = Color.white;

        public static void SetNextControlName(string name)
        {
            s_NextControlName = name;
        }

        public static void FocusControl(string name)
        {
            s_FocusedControl = name;
        }

        public static void Label(Rect position, string text)
        {
        }
    }

    public static class GUILayout
    {
        public static void BeginHorizontal()
        {
        }

        public static void BeginHorizontal(GUIStyle style)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void BeginVertical()
        {
        }

        public static void EndVertical()
        {
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition)
        {
            // This stub gives the position back unchanged; Unity returns the position after any
            // scrolling the user did.
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }

        public static void Label(string text)
        {
        }

        // Nobody can click it.
        public static bool Button(string text)
        {
            return false;
        }

        // Nobody can type into it.
        public static string TextField(string text, int maxLength)
        {
            return text;
        }
    }

    public class GUIStyle
    {
        private readonly string m_Name;

        private GUIStyle(string name)
        {
            m_Name = name;
        }

        public static implicit operator GUIStyle(string name)
        {
            return new GUIStyle(name);
        }
    }

    public class Event
    {
        /// <summary>
        /// In this stub this is one fixed Repaint event that every caller shares; in Unity,
        /// Event.current is the event being handled and changes during OnGUI.
        /// </summary>
        private static readonly Event s_Current = new Event { type = EventType.Repaint };

        public static Event current => s_Current;

        public EventType type { get; set; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public static class GL
    {
        // Clears the active render texture to the colour (the screen when none is active, which holds nothing).
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth = 1f)
        {
            if (clearColor && RenderTexture.active != null)
            {
                RenderTexture.active.m_Clear = backgroundColor;
            }
        }
    }
}
