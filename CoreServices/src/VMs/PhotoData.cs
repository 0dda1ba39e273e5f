/*
 * Holds a photo's path with its latitude and longitude.
 */
using System;

namespace CoreServices.VMs
{
    public class PhotoData
    {
        public double Latitude { get; }
        public double Longitude { get; }
        public string Path { get; }
        /// <summary>
        /// Treats (0, 0) as missing coordinates; a nonzero value in either one counts as present.
        /// </summary>
        public bool ContainsCoordinates => Math.Abs(Latitude) > double.Epsilon || Math.Abs(Longitude) > double.Epsilon;

        public PhotoData(string photoPath, double latitude, double longitude)
        {
            Path = photoPath;
            Latitude = latitude;
            Longitude = longitude;
        }
    }
}
