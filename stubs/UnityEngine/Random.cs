// Stand-in for Unity's Random: System.Random behind Range (int: max exclusive, float: max inclusive) and seed.
namespace UnityEngine
{
    public static class Random
    {
        static int s_Seed = System.Environment.TickCount;
        static System.Random s_Random = new System.Random(s_Seed);

        public static int seed
        {
            get { return s_Seed; }
            set { s_Seed = value; s_Random = new System.Random(value); }
        }
        public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }
        public static int RandomRange(int min, int max) { return Range(min, max); }
    }
}
