// Stand-in for Unity's Screen: the window size as plain values (1920x1080 unless SetResolution changes it).
namespace UnityEngine
{
    public static class Screen
    {
        static int s_Width = 1920;
        static int s_Height = 1080;

        public static int width => s_Width;

        public static int height => s_Height;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
        }

        internal static void Reset()
        {
            s_Width = 1920;
            s_Height = 1080;
        }
    }
}
