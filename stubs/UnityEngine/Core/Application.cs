// Stand-in for Unity's Application: the save folder (GAME_PERSISTENT_DATA_PATH, else ~/.local/share/Game), Quit and plain settings.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        const string ProductName = "Game";

        public static bool isPlaying => true;

        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    var home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    path = Path.Combine(home, ".local", "share", ProductName);
                }
                path = path.TrimEnd('/');
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

        // The frame loop ends after this frame (EngineHost.QuitRequested).
        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }

        // No browser here: the request is logged.
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        internal static void Reset()
        {
            targetFrameRate = -1;
            backgroundLoadingPriority = ThreadPriority.Normal;
        }
    }
}
