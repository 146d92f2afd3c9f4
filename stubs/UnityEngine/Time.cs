// Stand-in for Unity's UnityEngine.Time, driven by Host.Frame: time/deltaTime follow timeScale, the unscaled
// values do not. realtimeSinceStartup is the host's clock too (unscaled time), so runs repeat exactly.
namespace UnityEngine
{
    public static class Time
    {
        static float delta;
        internal static bool inFixedStep;

        public static float time { get; private set; }
        public static float deltaTime => inFixedStep ? fixedDeltaTime : delta;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            delta = dt * timeScale;
            time += delta;
        }

        internal static void Reset()
        {
            time = unscaledTime = unscaledDeltaTime = delta = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
