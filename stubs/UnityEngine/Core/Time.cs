// Stand-in for the Unity engine's Time: a fixed frame step of 1/30 s, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameStep = 1f / 30f;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = FrameStep;

        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// Unity smooths this over recent frames; here it is just deltaTime.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; internal set; }

        internal static void Advance()
        {
            unscaledDeltaTime = FrameStep;
            deltaTime = FrameStep * timeScale;
            time += deltaTime;
            unscaledTime += unscaledDeltaTime;
            // Advances by the fixed step each frame, not by wall-clock time as in Unity.
            realtimeSinceStartup += unscaledDeltaTime;
            timeSinceLevelLoad += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = timeSinceLevelLoad = 0f;
            frameCount = 0;
        }
    }
}
