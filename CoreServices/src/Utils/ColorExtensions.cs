using System.Drawing;

namespace CoreServices.Utils
{
    public static class ColorExtensions
    {
        /// <summary>
        /// Converts a .net color into a hex RGB string (#FF5532)
        /// </summary>
        public static string ToHexString(this Color c)
        {
            // Alpha is dropped, and each channel is two uppercase hex digits.
            return $"#{c.R:X2}{c.G:X2}{c.B:X2}";
        }

        /// <summary>
        /// Converts a .net color into a RGB color string (RGB(255, 85, 50))
        /// </summary>
        public static string ToRgbString(this Color c)
        {
            return $"RGB({c.R}, {c.G}, {c.B})";
        }
    }
}
