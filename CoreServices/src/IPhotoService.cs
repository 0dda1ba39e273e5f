/*
 * Manages photo files and their thumbnails on disk. It looks up paths per ImageType for pictures,
 * attachments, PDF screenshots and office files, and clones an image into another type. It
 * generates thumbnails and deletes single photos, a document's photos, a list of paths, or
 * everything. ThumbnailSize gives the thumbnail dimension.
 */
using CoreServices.StorageService.Models;
using CoreServices.VMs;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CoreServices
{
    public interface IPhotoService
    {
        int ThumbnailSize { get; }

        void DeletePhotoWithThumbnails(string photoPath);

        string GetPathForPicture(string path, ImageType type);

        string GetPathForAttachment(AttachementStruct attachment, ImageType type);

        string GetPathForPdfScreenshotNoCrop(string pdfName, ImageType type);

        string GetPathForOffice(string officeName, ImageType type);

        Task CloneImageAsync(string originalPath, ImageType outputType, string destination = null);

        Task GenerateThumbnailsForAttachmentAsync(string fileName, MimeClass mimeClass);

        void DeletePhotosWithThumbnails(DownloadedDocumentEntity downloadedDocument);

        void DeletePhotosWithThumbnails(IEnumerable<string> downloadedDocument);

        void DeleteAllPhotoResources();

        string GetThumbnailPath(string path);
    }
}
