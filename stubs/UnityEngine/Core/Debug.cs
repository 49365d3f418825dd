// Stand-in for Unity's Debug: messages go to EngineHost.LogHandler (default the console); drawing helpers draw nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool developerConsoleVisible { get; set; }

        public static void Log(object message)
        {
            EngineHost.Log(Text(message));
        }

        /// <summary>
        /// The context object is ignored here; Unity attaches it to the log entry so the editor can
        /// highlight that object.
        /// </summary>
        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            EngineHost.Log("Warning: " + Text(message));
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            EngineHost.Log("Error: " + Text(message));
        }

        public static void LogException(Exception exception)
        {
            EngineHost.Log("Error: " + exception);
        }

        // Lines are only drawn in the editor's scene view.
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }

        public static void ClearDeveloperConsole()
        {
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
