/* Stands in for Unity's Mathf and Random. Random draws from one System.Random, seeded anew at
   each launch as the engine does (InitState sets the seed): Range(int, int) excludes its max,
   Range(float, float) includes it. */
using System;

namespace UnityEngine
{
    public struct Mathf
    {
        public const float PI = (float)Math.PI;
        internal const float Deg2Rad = PI / 180f;
        internal const float Rad2Deg = 180f / PI;

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp(t, 0f, 1f);
        }

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static int Clamp(int value, int min, int max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static int Abs(int value)
        {
            return Math.Abs(value);
        }

        public static float Max(float a, float b)
        {
            return a > b ? a : b;
        }

        public static int Max(int a, int b)
        {
            return a > b ? a : b;
        }

        public static float Min(float a, float b)
        {
            return a < b ? a : b;
        }

        public static int Min(int a, int b)
        {
            return a < b ? a : b;
        }

        public static float Sin(float f)
        {
            return (float)Math.Sin(f);
        }

        public static float Cos(float f)
        {
            return (float)Math.Cos(f);
        }

        public static float Sqrt(float f)
        {
            return (float)Math.Sqrt(f);
        }

        public static float Pow(float f, float p)
        {
            return (float)Math.Pow(f, p);
        }

        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }

        public static float PingPong(float t, float length)
        {
            if (length <= 0f)
            {
                return 0f;
            }
            float r = t - (float)Math.Floor(t / (length * 2f)) * length * 2f;
            return length - Math.Abs(r - length);
        }
    }

    public class Random
    {
        private static System.Random source = new System.Random();

        public static void InitState(int seed)
        {
            // The seed picks a System.Random sequence, so a given seed repeats its numbers on each
            // run here but gives other numbers than Unity's own generator does for that seed.
            source = new System.Random(seed);
        }

        public static int Range(int min, int max)
        {
            return min >= max ? min : source.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static float value
        {
            get { return (float)(source.Next(0, (1 << 24) + 1) / (double)(1 << 24)); }
        }
    }
}
