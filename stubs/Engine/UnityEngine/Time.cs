// Stands in for UnityEngine.Time: the simulated clock that Frame.Play moves on.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime { get; } = 0.02f;

        public static float unscaledTime
        {
            get { return time; }
        }

        public static float realtimeSinceStartup
        {
            // Simulated time here, where Unity reports real elapsed time.
            get { return time; }
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            frameCount = 0;
        }
    }
}
