using CoreServices.BusinnessLogic;
using System.Linq;

namespace CoreServices.StorageService.Models
{
  public class AttachementStruct
  {
    /// <summary>
    /// Only the file name is kept; Path rebuilds the absolute path on each read, so the file stays
    /// valid if the storage root moves.
    /// </summary>
    private string _LocalFilename;

    public string Path
    {
      get => FileStorageService.AbsolutePath(_LocalFilename);
      set => _LocalFilename = FileStorageService.FileNameFromPath(value);
    }

    /// <summary>
    /// Holds the owner field id or the remote path, depending on the constructor.
    /// </summary>
    public string AdditionalData;

    public string MimeType;

    public MimeClass MimeClass;

    public AttachementStruct(string ownerFieldId, string path)
    {
      Path = path;
      AdditionalData = ownerFieldId;
      var mime = MimeFromPath(path);
      MimeClass = mime.mimeClass;
      MimeType = mime.mimeType;
    }

    public AttachementStruct(string remotePath, string path, string mimeType)
    {
      Path = path;
      AdditionalData = remotePath;
      var mime = IsSupportedMimeType(mimeType);
      MimeType = mime.mimeType;
      MimeClass = mime.mimeClass;
    }

    /// <summary>
    /// Example: "a.PDF" gives the extension "pdf". Paths without an extension give Unknown and "".
    /// </summary>
    public static (MimeClass mimeClass, string mimeType) MimeFromPath(string path)
    {
      var ext = System.IO.Path.GetExtension(path)?.ToLower();
      if (string.IsNullOrEmpty(ext))
      {
        return (MimeClass.Unknown, "");
      }
      var extension = ext.Substring(1, ext.Length - 1);

      return IsSupportedMimeType(extension);
    }

    /// <summary>
    /// Office types are checked first, then supported types, which are classed as image or pdf by
    /// substring. The argument is matched by substring against extensions and MIME strings, so a
    /// short value can match more than one type.
    /// </summary>
    private static (MimeClass mimeClass, string mimeType) IsSupportedMimeType(string anyPartOfMimeType)
    {
      var officeMimeType = BusinessLogic.Capabilities().OfficeExtensionAndMimeTypes.FirstOrDefault(
        (e) => e.extension.Contains(anyPartOfMimeType) || e.mimeType.Contains(anyPartOfMimeType));
      if (!string.IsNullOrEmpty(officeMimeType.extension)) return (MimeClass.Office, officeMimeType.mimeType);
      
      var mimeType = BusinessLogic.Capabilities().SupportedMimeTypes.FirstOrDefault(x => x.Contains(anyPartOfMimeType));
      if (!string.IsNullOrEmpty(mimeType))
      {
        if (mimeType.Contains("image")) return (MimeClass.Image, mimeType);
        if (mimeType.Contains("pdf")) return (MimeClass.PdfDocument, mimeType);
        return (MimeClass.Unknown, mimeType);
      }
      // "unknown" here differs from the "" returned for paths without an extension.
      return (MimeClass.Unknown, "unknown");
    }
  }
}
