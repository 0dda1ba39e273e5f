using System.Linq;
using System.Net;
using System.Security;

namespace CoreServices
{
   public static class StringExtensions
   {
      /// <summary>
      /// Compare with the case set in the input string
      /// </summary>
      public static bool Is(this string orginal, string toCompare)
      {
         // Ordinal compares char by char, case-sensitive and culture-independent. Two nulls are
         // equal.
         return string.CompareOrdinal(orginal, toCompare) == 0;
      }
      
      public static bool IsIgnoreCase(this string orginal, string toCompare)
      {
         // Uses the current culture, so case folding can differ with the device language.
         return string.Equals(orginal, toCompare, System.StringComparison.CurrentCultureIgnoreCase);
      }
      
      /// <summary>
      /// Compare with the case set in the input string
      /// </summary>
      public static bool IsNot(this string orginal, string toCompare)
      {
         return string.CompareOrdinal(orginal, toCompare) != 0;
      }
      
      public static bool IsNotIgnoreCase(this string orginal, string toCompare)
      {
         return !IsIgnoreCase(orginal, toCompare);
      }

      /// <summary>
      /// Determines whether the specified System.String instance is not null or an empty string.
      /// </summary>
      /// <param name="value">The string to test may be null.</param>
      /// <returns>false if the value parameter is null or an empty string (""); otherwise, true.</returns>
      public static bool IsNotNullOrEmpty(this string value)
      {
         return !IsNullOrEmpty(value);
      }

      public static bool IsNullOrEmpty(this string value)
      {
         return string.IsNullOrEmpty(value);
      }

      /// <summary>
      /// IndexOf(string) here is culture-sensitive. If the match is missing, the value comes back
      /// unchanged.
      /// </summary>
      public static string ReplaceFirstOccurence(this string value, string match, string replace)
      {
         var place = value.IndexOf(match);
         return Replace(value, place, match.Length, replace);
      }

      public static string ReplaceLastOccurrence(this string value, string match, string replace)
      {
         var place = value.LastIndexOf(match);
         return Replace(value, place, match.Length, replace);
      }

      public static string RemoveAttachmentUniqueID(this string attachmentName)
      {
         // Drops the first two '_'-separated parts. For example, "a_b_photo_1.jpg" gives
         // "photo_1.jpg", and "a_b" gives "".
         var items = attachmentName.Split('_');
         return string.Join("_", items.Skip(2));
      }
      
      public static bool Contains(this string source, string toCheck, System.StringComparison comp)
      {
          // A null source makes the comparison false, not an exception.
          return source?.IndexOf(toCheck, comp) >= 0;
      }

      /// <summary>
      /// startIndex -1 means not found and returns the input unchanged.
      /// </summary>
      private static string Replace(string input, int startIndex, int length, string newValue)
      {
         return startIndex != -1 ? input.Remove(startIndex, length).Insert(startIndex, newValue) : input;
      }
      
      /// <summary>
      /// Converts the secure string to a plain string
      /// </summary>
      public static string ToPlainString(this SecureString secureStr)
      {
          // The result is an ordinary managed string holding the secret.
          NetworkCredential credential = new NetworkCredential(string.Empty, secureStr);
          return credential.Password;
      }
   }
}
