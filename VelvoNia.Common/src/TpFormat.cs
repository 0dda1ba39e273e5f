/*
 * Formats values with the current culture: a short date, a round-trip timestamp and a long time.
 */
using System;
using System.Globalization;

namespace VelvoNia.Common
{
    public static class TpFormat
    {
        public static string Date(DateTime date) =>
            date.ToString("d", CultureInfo.CurrentCulture);

        public static string Timestamp(DateTime timestamp) =>
            timestamp.ToString("o", CultureInfo.CurrentCulture);

        /// <summary>
        /// The span's ticks become a time on the first day of year 1, so 26 hours shows as 02:00:00
        /// and a negative span throws.
        /// </summary>
        public static string Time(TimeSpan time) =>
            new DateTime(time.Ticks).ToString("T", CultureInfo.CurrentCulture);
    }
}
