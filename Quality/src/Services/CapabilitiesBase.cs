using System.Collections.Generic;
using System.IO;
using System.Linq;
using CoreServices.Interfaces;

namespace Quality.Services
{
    /// <summary>
    /// The file types every device handles: PDF, and Word, Excel and PowerPoint through the office
    /// converter. A platform's capabilities add the image types it can show.
    /// </summary>
    public class CapabilitiesBase : ICapabilitiesBase
    {
        private static readonly (string extension, string mimeType, OfficeType type)[] OfficeTypes =
        {
            ("doc", "application/msword", OfficeType.Word),
            ("docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document", OfficeType.Word),
            ("xls", "application/vnd.ms-excel", OfficeType.Excel),
            ("xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", OfficeType.Excel),
            ("ppt", "application/vnd.ms-powerpoint", OfficeType.Powerpoint),
            ("pptx", "application/vnd.openxmlformats-officedocument.presentationml.presentation", OfficeType.Powerpoint)
        };

        public CapabilitiesBase()
        {
            SupportedOfficeMimeTypes = OfficeTypes.Select(o => o.mimeType).ToList();
            OfficeExtensionAndMimeTypes = OfficeTypes.Select(o => (o.extension, o.mimeType)).ToList();
            SupportedMimeTypes = new List<string> { "application/pdf" };
            SupportedMimeTypes.AddRange(SupportedOfficeMimeTypes);
        }

        public List<string> SupportedMimeTypes { get; }

        public List<string> SupportedImageMimeTypes { get; } = new List<string>();

        public List<string> SupportedOfficeMimeTypes { get; }

        public List<string> SupportedUtIsOfficeMimeTypes { get; } = new List<string>
        {
            "com.microsoft.word.doc",
            "org.openxmlformats.wordprocessingml.document",
            "com.microsoft.excel.xls",
            "org.openxmlformats.spreadsheetml.sheet",
            "com.microsoft.powerpoint.ppt",
            "org.openxmlformats.presentationml.presentation"
        };

        public List<(string extension, string mimeType)> OfficeExtensionAndMimeTypes { get; }

        public OfficeType CheckOfficeType(string mime, string filename)
        {
            var extension = Path.GetExtension(filename ?? "").TrimStart('.').ToLowerInvariant();
            var match = OfficeTypes.FirstOrDefault(o => o.mimeType == mime);
            if (match.extension == null)
            {
                match = OfficeTypes.FirstOrDefault(o => o.extension == extension);
            }
            return match.extension == null ? OfficeType.NotRecognised : match.type;
        }
    }
}
