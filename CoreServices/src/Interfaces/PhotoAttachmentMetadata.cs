/*
 * Keeps a photo's path, position, creation date and time, MIME type and orientation. The values
 * are fixed at construction, and date and time stay unparsed strings.
 */
namespace CoreServices.Interfaces
{
    public class PhotoAttachmentMetadata
    {
        public string PhotoAttachmentPath { get; }
        public double Latitude { get; }
        public double Longitude { get; }
        public string CreationDate { get; }
        public string CreationTime { get; }
        public string Mime { get; }
        public AttachmentOrientation Orientation { get; }

        /// <summary>
        /// Orientation comes before mime here, unlike the property order.
        /// </summary>
        public PhotoAttachmentMetadata(
            string photoAttachmentPath,
            double latitude,
            double longitude,
            string creationDate,
            string creationTime,
            AttachmentOrientation orientation,
            string mime)
        {
            this.PhotoAttachmentPath = photoAttachmentPath;
            this.Latitude = latitude;
            this.Longitude = longitude;
            this.CreationDate = creationDate;
            this.CreationTime = creationTime;
            this.Orientation = orientation;
            this.Mime = mime;
        }
    }
}
