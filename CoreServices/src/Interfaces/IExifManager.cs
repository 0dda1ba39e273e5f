namespace CoreServices.Interfaces
{
    /// <summary>
    /// Save before editing an image and restore afterwards, or the location data is lost.
    /// </summary>
    public interface IExifManager
    {
        void PreserveExif(string filename);
        void RestoreExif(string filename);

        /// <summary>
        /// Getting current taken picture GPS position
        /// </summary>
        /// <param name="photoPath">take photo location</param>
        /// <returns>pair of latitude and longitude</returns>
        (double latitude, double longitude) ReadExif(string photoPath);

        /// <summary>
        /// Reads the photo metadata into a PhotoAttachmentMetadata.
        /// </summary>
        PhotoAttachmentMetadata ReadPhotoMetaData(string photoPath);
    }
}
