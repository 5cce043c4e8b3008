// Stand-in for Unity's Random: draws from a System.Random that InitState reseeds (seed 0 at start).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random(0);

        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        public static float value => (float)rng.NextDouble();

        // As Unity: max is exclusive; min comes back when max equals it.
        public static int Range(int min, int max) => min + (int)(rng.NextDouble() * (max - min));

        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }
}
