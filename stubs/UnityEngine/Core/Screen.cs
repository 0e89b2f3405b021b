// Stand-in for the Unity engine's Screen: a phone screen in portrait.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
        public static float dpi { get { return 320f; } }
    }

    public static class SleepTimeout
    {
    }
}
