// Stand-in for UnityEngine.Time: game time advanced by the host one frame at a time, scaled by
// timeScale; the unscaled clock is the host's simulated real time.
namespace UnityEngine
{
    public static class Time
    {
        static float _deltaTime;
        internal static bool inFixedStep;

        public static float time { get; private set; }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : _deltaTime; } }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            _deltaTime = dt * timeScale;
            time += _deltaTime;
        }
    }
}
