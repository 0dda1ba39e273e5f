using System;
using System.Linq;

namespace VelvoNia.Common.Extensions
{
	public static class StringExtensions
	{
		/// <summary>
		/// returns true if the argument is equal to the string
		/// </summary>
		/// <param name="orginal">compare base</param>
		/// <param name="toCompare">compare object</param>
		public static bool Is(this string orginal, string toCompare)
		{
			// Ordinal comparison: compares UTF-16 code units, so two nulls are equal and null
			// never equals a non-null string.
			return string.CompareOrdinal(orginal, toCompare) == 0;
		}
		
		/// <summary>
		/// returns true if the argument is equal to the string with case insensitive behavior
		/// </summary>
		/// <param name="orginal">compare base</param>
		/// <param name="toCompare">compare object</param>
		public static bool IsIgnoreCase(this string orginal, string toCompare)
		{
			// Uses the current culture, so the result for the same pair of strings can differ
			// between cultures.
			return string.Equals(orginal, toCompare, StringComparison.CurrentCultureIgnoreCase);
		}
		
		/// <summary>
		/// returns true if the argument is not equal to the string
		/// </summary>
		/// <param name="orginal">compare base</param>
		/// <param name="toCompare">compare object</param>
		public static bool IsNot(this string orginal, string toCompare)
		{
			return string.CompareOrdinal(orginal, toCompare) != 0;
		}
		
		/// <summary>
		/// returns true if the argument is not equal to the string with case insensitive behavior
		/// </summary>
		/// <param name="orginal">compare base</param>
		/// <param name="toCompare">compare object</param>
		public static bool IsNotIgnoreCase(this string orginal, string toCompare)
		{
			// Stays in step with IsIgnoreCase, so it uses the same current-culture rules.
			return !orginal.IsIgnoreCase(toCompare);
		}

		/// <summary>
		/// Indicates if a string is neither null nor empty.
		/// </summary>
		/// <param name="value">The string you want to check.</param>
		/// <returns>A boolean value indicating whether or not the string is neither null nor empty</returns>
		public static bool IsNotNullOrEmpty(this string value)
		{
			return !value.IsNullOrEmpty();
		}

		/// <summary>
		/// Indicates if a string is null or empty.
		/// </summary>
		/// <param name="value">The string you want to check.</param>
		/// <returns>A boolean value indicating whether or not the string is null or empty</returns>
		public static bool IsNullOrEmpty(this string value)
		{
			return string.IsNullOrEmpty(value);
		}

		/// <summary>
		/// Returns a new string in which the first occurrence of a specified string is replaced with a replacement string. The input string is not changed.
		/// </summary>
		/// <param name="value">A string in which a specified string is replaced with a replacement string.</param>
		/// <param name="match">The string that should be replaced.</param>
		/// <param name="replace">The string that should be used in the replacement.</param>
		/// <returns>A new string that is equivalent to the original string, except the first instance of match with replacement as the replacement string.</returns>
		public static string ReplaceFirstOccurence(this string value, string match, string replace)
		{
			// IndexOf(string) here is culture-sensitive, not ordinal; a null match throws.
			int foundAt = value.IndexOf(match);

			// When there is no match, foundAt is -1 and Replace hands back the input unchanged.
			return Replace(value, foundAt, match.Length, replace);
		}

		/// <summary>
		/// Returns a new string in which the last occurrence of a specified string is replaced with a replacement string. The input string is not changed.
		/// </summary>
		/// <param name="value">A string in which a specified string is replaced with a replacement string.</param>
		/// <param name="match">The string that should be replaced.</param>
		/// <param name="replace">The string that should be used in the replacement.</param>
		/// <returns>A new string that is equivalent to the original string, except the last instance of match with replacement as the replacement string.</returns>
		public static string ReplaceLastOccurrence(this string value, string match, string replace)
		{
			// LastIndexOf(string) is also culture-sensitive; -1 when absent leaves the input
			// unchanged.
			int foundAt = value.LastIndexOf(match);
			
			return Replace(value, foundAt, match.Length, replace);
		}

		public static string RemoveAttachmentUniqueID(this string attachmentName)
		{
			// Drops everything up to the second underscore; any later underscores are kept by the
			// Join, e.g. "a_b_c_d.txt" gives "c_d.txt".
			var parts = attachmentName.Split('_');
			// With fewer than two underscores, every part is skipped and the result is empty.
			return string.Join("_", parts.Skip(2));
		}

		public static bool Contains(this string source, string toCheck, StringComparison comp)
		{
			// A null source yields null, and null >= 0 is false, so the method returns false
			// instead of throwing.
			return source?.IndexOf(toCheck, comp) >= 0;
		}

		private static string Replace(string input, int startIndex, int length, string newValue)
		{
			// Removes length characters from startIndex and inserts newValue in their place.
			return startIndex != -1 ? input.Remove(startIndex, length).Insert(startIndex, newValue) : input;
		}

		/// <summary>
		/// A single object argument binds here instead of to the params overload; an object[]
		/// passed in still binds to params.
		/// </summary>
		public static string Format(this string source, object values)
		{
			return string.Format(source, values);
		}

		public static string Format(this string source, params object[] values)
		{
			return string.Format(source, values);
		}

		public static string LongestSubstring(this string str, string str2)
		{
			// Matrix[i, j] is the length of the common run that ends at str[i] and str2[j]; memory
			// is str.Length * str2.Length ints.
			var Matrix = new int[str.Length, str2.Length];
			var z = 0;
			var result = "";

			for (var i = 0; i < str.Length; i++)
			{
				for (var j = 0; j < str2.Length; j++)
				{
					if (str[i] == str2[j])
					{
						// Extends the diagonal run; on the first row or column there is no
						// predecessor, so the run is 1.
						Matrix[i, j] = i == 0 || j == 0 ? 1 : Matrix[i - 1, j - 1] + 1;
						
						// Strict > keeps the earliest longest match in str, e.g. "abcxbcd" vs
						// "bcd" gives "bcd".
						if (Matrix[i, j] > z)
						{
							z = Matrix[i, j];
							// The run ends at i, so it starts at i - z + 1.
							result = str.Substring(i - z + 1, z);
						}
					}
					else 
						Matrix[i, j] = 0;
				}
			}

			// Empty when the strings share no character or either one is empty.
			return result;
		}
	}
}
