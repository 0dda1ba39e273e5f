using System.Collections.Generic;

namespace CoreServices.Interfaces
{
    /// <summary>
    /// Mime type lists decide which files can be attached and previewed.
    /// </summary>
    public interface ICapabilitiesBase
    {
        List<string> SupportedMimeTypes { get; }
        /// <summary>
        /// Needed for anything that is NOT pptx| ppt, xlsx | xls, docx| doc
        /// </summary>
        List<string> SupportedImageMimeTypes { get; }

        List<string> SupportedOfficeMimeTypes { get; }
        
        List<string> SupportedUtIsOfficeMimeTypes { get; }
        /// <summary>
        /// Helps when the mime type is missing or generic.
        /// </summary>
        List<(string extension, string mimeType)> OfficeExtensionAndMimeTypes { get; }
        /// <summary>
        /// Falls back to the filename extension when the mime type is not recognised.
        /// </summary>
        OfficeType CheckOfficeType(string mime, string filename);
    }
}
