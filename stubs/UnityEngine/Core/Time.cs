// Stand-in for Unity's Time: simulated fixed 1/60 s frames, no wall clock; no rendering, physics or sound.
namespace UnityEngine
{
    public static class Time
    {
        internal const double FrameSeconds = 1.0 / 60.0;
        internal static double s_Time;
        internal static double s_Realtime;
        internal static float s_TimeScale = 1f;
        internal static int s_FrameCount;

        public static float deltaTime => (float)(FrameSeconds * s_TimeScale);
        public static float time => (float)s_Time;
        public static float timeScale { get => s_TimeScale; set => s_TimeScale = value; }
        public static float realtimeSinceStartup => (float)s_Realtime;

        internal static void Advance()
        {
            s_Time += FrameSeconds * s_TimeScale;
            s_Realtime += FrameSeconds;
            s_FrameCount++;
        }

        internal static void Reset()
        {
            s_Time = 0;
            s_Realtime = 0;
            s_TimeScale = 1f;
            s_FrameCount = 0;
        }
    }
}
