// Stand-in for the Unity engine's RenderSettings: the scene's fog settings, kept as values.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static bool fog { get; set; }
    }
}
