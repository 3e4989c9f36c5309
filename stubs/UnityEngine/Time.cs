// Stand-in for Unity's Time: a frame is 1/60 s of game time times timeScale; realtimeSinceStartup is the real clock.
namespace UnityEngine
{
    public static class Time
    {
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        internal static double now, fixedNow;
        public static float time { get { return (float)now; } }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
        internal static void Reset() { now = fixedNow = 0; deltaTime = 0; fixedDeltaTime = 0.02f; timeScale = 1; frameCount = 0; }
    }
}
