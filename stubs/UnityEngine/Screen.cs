// Stand-in for Unity's Screen and QualitySettings: a fixed portrait phone screen and plain settings.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static bool fullScreen { get; set; } = true;

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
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
