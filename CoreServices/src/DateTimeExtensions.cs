using System;

namespace CoreServices
{
	public static class DateTimeExtensions
	{
		/// <summary>
		/// Later the DateTime than the other
		/// </summary>
		/// <returns>Returns true if DateTime is later than the second</returns>
		public static bool IsLaterThan(this DateTime time, DateTime dateTime)
		{
			// DateTime.Compare compares only Ticks and ignores Kind. A UTC value and a local value
			// with equal ticks therefore count as equal, and these helpers do no conversion.
			var result = DateTime.Compare(time, dateTime);
			return result > 0;
		}

		/// <summary>
		/// Earlier then DateTime
		/// </summary>
		/// <returns>Returns true if time is earlier than dateTime</returns>
		public static bool IsEarlierThan(this DateTime time, DateTime dateTime)
		{
			var result = DateTime.Compare(time, dateTime);
			return result < 0;
		}

		/// <summary>
		/// Determines whether bouth times are the same
		/// </summary>
		public static bool IsTheSame(this DateTime time, DateTime dateTime)
		{
			// Equal to the second value down to the tick, not just the same date.
			var result = DateTime.Compare(time, dateTime);
			return result == 0;
		}
	}
}
