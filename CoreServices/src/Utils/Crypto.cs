/*
 * Hashes a string's UTF-8 bytes with MD5 and returns the digest as 32 lowercase hex characters.
 */
using System.Security.Cryptography;
using System.Text;

namespace CoreServices.Utils
{
    public static class Crypto
    {
        public static string MD5(string randomString)
        {
            var hashProvider = new MD5CryptoServiceProvider();
            var builder = new StringBuilder();
            foreach (var b in hashProvider.ComputeHash(Encoding.UTF8.GetBytes(randomString)))
            {
                // The x2 format pads each byte to two digits, so 10 becomes 0a.
                builder.Append(b.ToString("x2"));
            }

            return builder.ToString();
        }
    }
}
