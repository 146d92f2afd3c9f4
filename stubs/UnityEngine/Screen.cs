// Stand-in for Unity's UnityEngine.Screen (a 1920x1080 screen) and UnityEngine.SleepTimeout.
namespace UnityEngine
{
    public static class Screen
    {
        internal const int SystemSetting = -2;

        public static int width => 1920;
        public static int height => 1080;
        public static int sleepTimeout { get; set; } = SystemSetting;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}
