// Stand-in for Unity's Screen and QualitySettings: a fixed portrait phone screen and plain settings.
namespace UnityEngine
{
    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi => 440f;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static int sleepTimeout { get; set; }
        public static Rect safeArea => new Rect(0, 0, width, height);
        public static bool fullScreen { get; set; } = true;

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
            fullScreen = fullscreen;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
        public static int antiAliasing { get; set; }
        public static float lodBias { get; set; } = 1f;
        public static int pixelLightCount { get; set; } = 4;
        public static int masterTextureLimit { get; set; }
        public static int globalTextureMipmapLimit { get; set; }
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        public static int GetQualityLevel() => _level;
        private static int _level;

        public static void SetQualityLevel(int index) => _level = index;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => _level = index;
    }

    public enum ShadowQuality
    {
        Disable,
        HardOnly,
        All
    }
}
