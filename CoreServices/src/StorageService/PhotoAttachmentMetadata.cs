using CoreServices.StorageService.Models;

namespace CoreServices.StorageService
{
  /// <summary>
  /// A POCO that just holds some metadata about attached Photos
  /// </summary>
  public class PhotoAttachmentMetadata
  {
    /// <summary>
    /// Latitude, Longitude and the creation strings are stored exactly as passed in, with no
    /// validation.
    /// </summary>
    public string PhotoAttachmentPath { get; } // full local path to the attachment file on the device

    public double Latitude { get; }

    public double Longitude { get; }

    public string CreationDate { get; }

    public string CreationTime { get; }

    public string Mime { get; }

    public AttachmentOrientation Orientation { get; }

    public PhotoAttachmentMetadata(string photoAttachmentPath, double latitude, double longitude, string creationDate, string creationTime, AttachmentOrientation orientation, string mime)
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
