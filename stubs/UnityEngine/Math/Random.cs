// Stand-in for the Unity engine's Random: a seedable pseudo-random source (System.Random) with Unity's ranges.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        // 0..1, both ends included.
        public static float value
        {
            get { return s_Random.Next(0, 0x1000001) / (float)0x1000000; }
        }

        // Both ends included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // max excluded; returns min when both are equal.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive)
            {
                return (int)(minInclusive + (long)(s_Random.NextDouble() * ((long)maxExclusive - minInclusive)));
            }
            // Reversed bounds: a value in (maxExclusive, minInclusive].
            return (int)(maxExclusive + 1 + (long)(s_Random.NextDouble() * ((long)minInclusive - maxExclusive)));
        }
    }
}
