// Stand-in for Unity's UnityEngine.Screen and Resolution (engine not available here): a fixed 1920x1080 display whose size SetResolution changes.
namespace UnityEngine
{
    public static class Screen
    {
        private static Resolution _native = new Resolution { width = 1920, height = 1080 };

        public static int width { get; private set; } = 1920;

        public static int height { get; private set; } = 1080;

        /// <summary>
        /// The display's own resolution, whatever the game window is set to.
        /// </summary>
        public static Resolution currentResolution
        {
            get { return _native; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public struct Resolution
    {
        public int width { get; set; }

        public int height { get; set; }
    }
}
