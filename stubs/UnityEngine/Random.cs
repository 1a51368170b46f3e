// Stand-in for UnityEngine.Random: the engine's shared random number generator. Its whole state is
// one 32-bit number, so reading seed and writing it back later replays the same draws. The
// generator is a counter stepped by a fixed odd constant and scrambled by a mixing function.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static uint state = (uint)Environment.TickCount;

        public static int seed
        {
            get { return (int)state; }
            set { state = (uint)value; }
        }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value { get { return (float)(Next() / (double)uint.MaxValue); } }

        /// <summary>An int in [min, max): max is excluded; min when max is not above min.</summary>
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return (int)(min + Next() % (long)((long)max - min));
        }

        /// <summary>A float in [min, max], both ends included.</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = value * 2f * MathF.PI;
                float radius = MathF.Sqrt(value);
                return new Vector2(MathF.Cos(angle) * radius, MathF.Sin(angle) * radius);
            }
        }

        private static uint Next()
        {
            state += 0x9E3779B9u;
            uint z = state;
            z = (z ^ (z >> 16)) * 0x85EBCA6Bu;
            z = (z ^ (z >> 13)) * 0xC2B2AE35u;
            return z ^ (z >> 16);
        }
    }
}
