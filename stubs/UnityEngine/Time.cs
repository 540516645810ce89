// Stand-in for Unity's Time (UnityEngine): frames of 1/60 s, deltaTime scaled by timeScale, realtimeSinceStartup on the unscaled frame clock.
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameLength = 1f / 60f;

        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Unity smooths deltaTime over recent frames; this stub returns deltaTime unchanged.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0f;
            frameCount = 0;
        }

        internal static void NextFrame()
        {
            frameCount++;
            unscaledDeltaTime = FrameLength;
            deltaTime = FrameLength * timeScale;
            time += deltaTime;
            realtimeSinceStartup += unscaledDeltaTime;
        }
    }
}
