// Stands in for UnityEngine.Screen (and Resolution): a fixed screen the host may resize.
namespace UnityEngine
{
    public partial struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
    }

    public static partial class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static float dpi = 320f;

        public static Resolution currentResolution
        {
            get { return new Resolution { width = width, height = height, refreshRate = 60 }; }
        }

        public static int sleepTimeout { get; set; }

        public static bool fullScreen { get; set; } = true;
    }
}
