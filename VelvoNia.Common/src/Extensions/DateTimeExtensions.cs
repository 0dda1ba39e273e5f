/*
 * Comparison helpers for DateTime built on DateTime.Compare, which looks only at Ticks and ignores
 * Kind, so a UTC value and a local value with equal ticks count as the same.
 */
using System;

namespace VelvoNia.Common.Extensions
{
    public static class DateTimeExtensions
    {
        public static bool IsLaterThan(this DateTime time, DateTime dateTime)
        {
            return DateTime.Compare(time, dateTime) > 0;
        }

        public static bool IsEarlierThan(this DateTime time, DateTime dateTime)
        {
            return DateTime.Compare(time, dateTime) < 0;
        }

        public static bool IsTheSame(this DateTime time, DateTime dateTime)
        {
            return DateTime.Compare(time, dateTime) == 0;
        }

        /// <summary>
        /// Both bounds are inclusive, and if startDate is after endDate no time passes the test.
        /// </summary>
        public static bool IsBetween(this DateTime time, DateTime startDate, DateTime endDate)
        {
            return DateTime.Compare(time, startDate) >= 0 && DateTime.Compare(time, endDate) <= 0;
        }
    }
}
