/*
 * Holds photo metadata as strings, normalising GPS coordinates when they are set.
 */
namespace CoreServices.VMs
{
    public class PhotoMetaData
    {
        public string Path { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }

        private string _longitude;
        public string Longitude
        {
            get { return _longitude; }
            set { _longitude = FormatGpsCoord(value); }
        }
        private string _latitude;
        public string Latitude
        {
            get { return _latitude; }
            set { _latitude = FormatGpsCoord(value); }
        }

        private static string FormatGpsCoord(string unformattedCoord)
        {
            // Parses with the current culture, so a comma decimal fails under the invariant
            // culture.
            var success = float.TryParse(unformattedCoord, out var parsed);

            if (success)
            {
                // Rounds to five decimals and drops trailing zeros and the leading zero:
                // 12.3456789 becomes 12.34568 and 0.5 becomes .5.
                return $"{parsed:###.#####}";
            }

            // Input that cannot be parsed is stored unchanged.
            return unformattedCoord;
        }
    }
}
