// Stand-in for Unity's Screen (the engine is not rebuilt): nothing is drawn; the screen is 1280x720 at
// 96 dpi unless SetResolution changes it.
namespace UnityEngine
{
    public static class Screen
    {
        static int s_Width = 1280;
        static int s_Height = 720;

        public static int width
        {
            get { return s_Width; }
        }

        public static int height
        {
            get { return s_Height; }
        }

        public static float dpi
        {
            get { return 96f; }
        }

        public static bool fullScreen { get; set; }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
            fullScreen = fullscreen;
        }
    }
}
