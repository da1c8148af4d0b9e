// Stand-in for Unity's Random (the engine is not rebuilt): one seeded generator; Range with ints excludes
// the max, Range with floats and value include it, as in Unity. Setting seed restarts the sequence.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static int s_Seed = Environment.TickCount;
        /// <summary>
        /// The same seed gives other numbers than Unity's own generator.
        /// </summary>
        static System.Random s_Rng = new System.Random(s_Seed);

        public static int seed
        {
            get { return s_Seed; }
            set
            {
                s_Seed = value;
                s_Rng = new System.Random(value);
            }
        }

        // A float in [0, 1], both ends included.
        public static float value
        {
            get
            {
                double d = s_Rng.Next() / (double)(int.MaxValue - 1);
                return (float)Math.Min(1.0, d);
            }
        }

        public static int Range(int min, int max)
        {
            if (max > min)
                return min + s_Rng.Next(max - min);
            if (max < min)
                return min - s_Rng.Next(min - max);
            return min;
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }
    }
}
