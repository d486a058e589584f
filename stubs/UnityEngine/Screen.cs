// Stand-in for Unity's Screen and QualitySettings: a fixed portrait phone screen and plain settings.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }
}
