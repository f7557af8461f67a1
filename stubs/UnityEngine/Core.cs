// Stand-in for the Unity engine: Random, Mathf, Debug and the blank Sprite placeholder.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        // The upper end is excluded.
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        // Both ends are included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * (random.Next(0, (1 << 24) + 1) / (float)(1 << 24));
        }
    }

    public static class Mathf
    {
        public static int Min(int a, int b)
        {
            return Math.Min(a, b);
        }

        public static float Max(float a, float b)
        {
            return Math.Max(a, b);
        }

        public static int Abs(int value)
        {
            return Math.Abs(value);
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    // A blank placeholder: it has a name and draws nothing.
    public class Sprite : Object
    {
    }
}
