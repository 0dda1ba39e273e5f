/*
 * Builds a Regex by joining the values as alternatives and substituting them into the pattern's
 * {0} placeholder.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace CoreServices
{
	public static class RegexExtensions
	{
		public static Regex PrepareRegex(IEnumerable<string> values, string pattern)
		{
			if (!pattern.Contains("{0}"))
			{
				throw new ArgumentException($"{nameof(pattern)} need to contain {{0}}.");
			}

			var id = string.Join("|", values);
			// Grouping keeps the alternation inside the placeholder: values a, b with ^{0}$ give
			// ^(a|b)$.
			if (id.Contains("|"))
			{
				id = $"({id})";
			}

			return new Regex(string.Format(pattern, id));
		}
	}
}
