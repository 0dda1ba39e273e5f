/*
 * Adds equality checks for double and float that compare the absolute difference with the type's
 * Epsilon.
 */
using System;

namespace CoreServices.Utils
{
    public static class DoubleExtensions
    {
        public static bool Is(this double number, double toCompareTo)
        {
            // Epsilon is the smallest positive value, so only a zero difference passes: 0.1 + 0.2
            // compared with 0.3 returns false.
            return Math.Abs(number - toCompareTo) < double.Epsilon;
        }

        public static bool IsNot(this double number, double toCompareTo)
        {
            return !Is(number, toCompareTo);
        }

        public static bool Is(this float number, float toCompareTo)
        {
            return Math.Abs(number - toCompareTo) < float.Epsilon;
        }

        public static bool IsNot(this float number, float toCompareTo)
        {
            return !Is(number, toCompareTo);
        }
    }
}
