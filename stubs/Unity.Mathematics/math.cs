// Stand-in for the Unity.Mathematics package: the scalar functions of math that the code calls.
using System;

namespace Unity.Mathematics
{
    public static class math
    {
        public static int max(int a, int b) => Math.Max(a, b);
        public static long max(long a, long b) => Math.Max(a, b);
        public static float max(float a, float b) => Math.Max(a, b);
        public static double max(double a, double b) => Math.Max(a, b);
        public static int min(int a, int b) => Math.Min(a, b);
        public static double min(double a, double b) => Math.Min(a, b);
        public static float lerp(float a, float b, float t) => a + (b - a) * t;
        public static float3 lerp(float3 a, float3 b, float t) => new float3(lerp(a.x, b.x, t), lerp(a.y, b.y, t), lerp(a.z, b.z, t));
        public static int clamp(int x, int a, int b) => Math.Max(a, Math.Min(b, x));
        public static float clamp(float x, float a, float b) => Math.Max(a, Math.Min(b, x));
        public static float ceil(float x) => MathF.Ceiling(x);
    }
}
