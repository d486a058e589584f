/*
 * Adds a float comparison with a tolerance; at the default 1e-5, 1.000004f.Compare(1f) is true and
 * 1.0001f.Compare(1f) is false.
 */
using System;

namespace Framework.Utils.Extend
{
    public static class NumberExtend
    {
        /// <summary>
        /// 两个浮点数之差不超过 tolerance 时视为相等
        /// </summary>
        public static bool Compare(this float a, float b, float tolerance = 1e-5f)
        {
            return Math.Abs(a - b) <= tolerance;
        }
    }
}
