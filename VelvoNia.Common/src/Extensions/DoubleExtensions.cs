/*
 * Equality helpers for double and float that compare the absolute difference with Epsilon.
 */
using System;

namespace VelvoNia.Common.Extensions
{
    public static class DoubleExtensions
    {
        /// <summary>
        /// double.Epsilon is the smallest positive subnormal value, so this holds only when the
        /// difference is exactly zero: 0.1+0.2 against 0.3 gives false, and so does NaN against
        /// NaN.
        /// </summary>
        public static bool Is(this double number, double toCompareTo)
        {
            return Math.Abs(number - toCompareTo) < double.Epsilon;
        }

        public static bool IsNot(this double number, double toCompareTo)
        {
            return Is(number, toCompareTo) == false;
        }

        public static bool Is(this float number, float toCompareTo)
        {
            return Math.Abs(number - toCompareTo) < float.Epsilon;
        }

        public static bool IsNot(this float number, float toCompareTo)
        {
            return Is(number, toCompareTo) == false;
        }
    }
}
