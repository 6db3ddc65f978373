// Part of the stand-in for the Unity engine: Mathf and Random.
using System;

namespace UnityEngine
{
    /// <summary>Float maths as Unity offers it.</summary>
    public static class Mathf
    {
        public const float PI = (float)Math.PI, Deg2Rad = PI / 180f, Rad2Deg = 180f / PI;
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Asin(float f) { return (float)Math.Asin(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
        public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
        public static float Clamp01(float v) { return Clamp(v, 0, 1); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static float InverseLerp(float a, float b, float v) { return a != b ? Clamp01((v - a) / (b - a)) : 0; }
        public static float Repeat(float t, float length) { return t - (float)Math.Floor(t / length) * length; }

        /// <summary>Interpolates between from and to with smoothing at the ends.</summary>
        public static float SmoothStep(float from, float to, float t)
        {
            t = Clamp01(t);
            t = -2f * t * t * t + 3f * t * t;
            return to * t + from * (1f - t);
        }
    }

    /// <summary>Random numbers.</summary>
    public static class Random
    {
        /// <summary>
        /// NextDouble never returns 1, so value and float Range never reach their top, unlike
        /// Unity, where both ends are included.
        /// </summary>
        static readonly System.Random s_rng = new System.Random();

        /// <summary>A float in [0, 1].</summary>
        public static float value { get { return (float)s_rng.NextDouble(); } }
        /// <summary>A float in [min, max].</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }
        /// <summary>An int in [min, max) (min if max &lt;= min).</summary>
        public static int Range(int min, int max) { return max > min ? s_rng.Next(min, max) : min; }
    }
}
