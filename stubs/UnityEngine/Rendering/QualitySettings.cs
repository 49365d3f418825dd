// Stand-in for Unity's QualitySettings, RenderSettings and ScreenCapture: the settings hold their values; a screenshot is a blank PNG of the screen's size.
using System;
using System.IO;

namespace UnityEngine
{
    public static class QualitySettings
    {
        private static readonly string[] s_Names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        private static int s_Level;

        static QualitySettings()
        {
            PlayerLoopHooks.Reset += Defaults;
            Defaults();
        }

        public static string[] names => (string[])s_Names.Clone();

        public static int masterTextureLimit { get; set; }

        public static ShadowQuality shadows { get; set; }

        public static ShadowResolution shadowResolution { get; set; }

        public static int vSyncCount { get; set; }

        public static float streamingMipmapsMemoryBudget { get; set; }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            // Only the level number changes. Unity also applies that level's shadow, vSync and
            // other settings, which this stub leaves as they were.
            s_Level = Math.Clamp(index, 0, s_Names.Length - 1);
        }

        private static void Defaults()
        {
            s_Level = s_Names.Length - 1;
            masterTextureLimit = 0;
            shadows = ShadowQuality.All;
            shadowResolution = ShadowResolution.VeryHigh;
            vSyncCount = 1;
            streamingMipmapsMemoryBudget = 512f;
        }
    }

    public static class RenderSettings
    {
        static RenderSettings()
        {
            PlayerLoopHooks.Reset += () => fog = false;
        }

        public static bool fog { get; set; }
    }

    public static class ScreenCapture
    {
        // Nothing is drawn, so the picture is blank (black); superSize multiplies the screen's size.
        public static void CaptureScreenshot(string filename, int superSize)
        {
            int scale = Math.Max(1, superSize);
            Texture2D picture = new Texture2D(Screen.width * scale, Screen.height * scale, TextureFormat.RGB24, false);
            RenderTexture previous = RenderTexture.active;
            RenderTexture.active = null;
            picture.ReadPixels(new Rect(0, 0, picture.width, picture.height), 0, 0);
            RenderTexture.active = previous;
            string folder = Path.GetDirectoryName(filename);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            // The file is written at once here. Unity captures at the end of the frame, so the
            // file appears later.
            File.WriteAllBytes(filename, picture.EncodeToPNG());
        }
    }
}
