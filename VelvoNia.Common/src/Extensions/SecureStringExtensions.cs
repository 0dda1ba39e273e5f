/*
 * Turns a SecureString into an ordinary managed string.
 */
using System.Net;
using System.Security;

namespace VelvoNia.Common.Extensions
{
    public static class SecureStringExtensions
    {
        /// <summary>
        /// Converts SecureString to String instance
        /// </summary>
        public static string ToPlainString(this SecureString secureStr)
        {
            // NetworkCredential's Password getter copies the secure contents out into a plain
            // string.
            var returnStr = new NetworkCredential(string.Empty, secureStr).Password;
            return returnStr;
        }
    }
}
