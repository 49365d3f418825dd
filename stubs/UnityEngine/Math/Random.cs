// Stand-in for Unity's Random: one seeded generator (fixed seed, reseeded on EngineHost.Reset) so runs repeat exactly.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private const int DefaultSeed = 0;
        private static System.Random s_generator = new System.Random(DefaultSeed);

        static Random()
        {
            PlayerLoopHooks.Reset += () => InitState(DefaultSeed);
        }

        public static void InitState(int seed)
        {
            s_generator = new System.Random(seed);
        }

        // A float in [0, 1], both ends included.
        public static float value => s_generator.Next(0, 0x800000) / (float)0x7FFFFF;

        // min and max both included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // max excluded; min when they are equal; when max < min the result lies in (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            if (maxExclusive > minInclusive)
            {
                return (int)(minInclusive + NextLong((long)maxExclusive - minInclusive));
            }
            return (int)(minInclusive - NextLong((long)minInclusive - maxExclusive));
        }

        private static long NextLong(long range)
        {
            return range <= int.MaxValue ? s_generator.Next((int)range) : (long)(s_generator.NextDouble() * range);
        }

        // A point uniformly spread over the disc of radius 1.
        public static Vector2 insideUnitCircle
        {
            get
            {
                float radius = (float)Math.Sqrt(value);
                float angle = value * 2f * Mathf.PI;
                return new Vector2((float)Math.Cos(angle) * radius, (float)Math.Sin(angle) * radius);
            }
        }
    }
}
