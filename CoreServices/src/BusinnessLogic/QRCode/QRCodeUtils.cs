/*
 * Checks and normalises raw QR field values. Parsing and validation share sanitizeValue, so a
 * float or double value is checked in the same form that is stored.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Linq;

namespace CoreServices.BusinnessLogic.QRCode
{
    internal class QRCodeUtils
    {
        /// <summary>
        /// Item3 is the value type and Item4 the raw value, as built by the validators. String and
        /// unknown types always pass. Integers parse with the current culture. Floats and doubles
        /// are sanitized first, then parsed with the invariant culture.
        /// </summary>
        public bool validateQRFieldValue(ValueTuple<string, string, string, string> field)
        {
            float floatValue = 0f;
            int integerValue = 0;
            double doubleValue = 0d;

            switch (field.Item3)
            {
                case "string":
                    return true;
                    
                case "integer":
                    return int.TryParse(field.Item4, out integerValue);

                case "float":
                    return float.TryParse(sanitizeValue(field.Item4), NumberStyles.Any, CultureInfo.InvariantCulture, out floatValue);

                case "double":
                    return double.TryParse(sanitizeValue(field.Item4), NumberStyles.Any, CultureInfo.InvariantCulture, out doubleValue);

                default:
                    return true;
            }
        }
        /// <summary>
        /// Prefixes a leading separator with zero, so '.5' becomes '0.5'.
        /// </summary>
        public string sanitizeValue(string value)
        {
            value = value.Trim();
            value = (value.StartsWith(".") || value.StartsWith(",")) ? "0" + value : value;

            return value;
        }
    }
}
