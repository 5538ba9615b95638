// Stand-in for Unity's Random: one seedable System.Random; no rendering, physics or sound.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Rng = new System.Random();

        internal static void Seed(int seed) => s_Rng = new System.Random(seed);

        // [0, 1] with both ends reachable, like Unity.
        static double Unit() => s_Rng.Next() / (double)(int.MaxValue - 1);

        public static float value => (float)Unit();

        public static float Range(float min, float max) => min + (float)(Unit() * (max - min));

        public static int Range(int min, int max) => max <= min ? min : s_Rng.Next(min, max);
    }
}
