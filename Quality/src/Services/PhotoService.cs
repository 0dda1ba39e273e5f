using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.BusinnessLogic;
using CoreServices.Interfaces;
using CoreServices.OfficeConverterComponent;
using CoreServices.StorageService.Models;
using CoreServices.VMs;
using SkiaSharp;
using VelvoNia.Common;

namespace Quality.Services
{
    /// <summary>
    /// An attachment's derived files lie beside it in the device storage folder, named by the file's
    /// name and the image type ("a.jpg" gives "a.jpgDocumentThumbnail"). A PDF is shown by the
    /// screenshot of its first page ("a.pdf.screenshot.png"), an office file by that of its PDF
    /// ("a.docx.pdf", from the office converter). A thumbnail is the middle square of the upright
    /// image, a full image the upright image, scaled down to the texture size where the device
    /// can't show big images.
    /// </summary>
    public class PhotoService : IPhotoService
    {
        public const string Screenshot = ".screenshot.png";
        public const string NoImage = "noimage2.png";
        private const int ScreenshotWidth = 1200;
        private readonly IOfficeConverter _officeConverter = new OfficeConverter(new FileSystem());

        public int ThumbnailSize => 256;

        public string GetPathForPicture(string path, ImageType type)
        {
            return path == null ? null : FileStorageService.AbsolutePath(path) + type;
        }

        public string GetPathForAttachment(AttachementStruct attachment, ImageType type)
        {
            switch (attachment.MimeClass)
            {
                case MimeClass.PdfDocument:
                    return GetPathForPdfScreenshotNoCrop(attachment.Path, type);
                case MimeClass.Office:
                    return GetPathForOffice(attachment.Path, type);
                case MimeClass.Unknown:
                    return NoImage;
                default:
                    return GetPathForPicture(attachment.Path, type);
            }
        }

        /// <summary>
        /// Without a screenshot (no PDF renderer on the device) the placeholder image.
        /// </summary>
        public string GetPathForPdfScreenshotNoCrop(string pdfName, ImageType type)
        {
            var path = GetPathForPicture(FileStorageService.AbsolutePath(pdfName) + Screenshot, type);
            return File.Exists(path) ? path : NoImage;
        }

        public string GetPathForOffice(string officeName, ImageType type)
        {
            return GetPathForPdfScreenshotNoCrop(FileStorageService.AbsolutePath(officeName) + ".pdf", type);
        }

        public string GetThumbnailPath(string path)
        {
            return GetPathForAttachment(new AttachementStruct(null, path), ImageType.DocumentThumbnail);
        }

        /// <summary>
        /// A thumbnail or a half-size image of the original, else a plain copy; without a destination
        /// it goes to the original's path for the type.
        /// </summary>
        public Task CloneImageAsync(string originalPath, ImageType outputType, string destination = null)
        {
            destination = destination ?? GetPathForPicture(originalPath, outputType);
            return Task.Run(() =>
            {
                if (outputType == ImageType.DocumentThumbnail || outputType == ImageType.SemiFull)
                {
                    WriteImage(originalPath, destination, outputType);
                }
                else
                {
                    FileStorageService.CopyFile(originalPath, destination);
                }
            });
        }

        public Task GenerateThumbnailsForAttachmentAsync(string fileName, MimeClass mimeClass)
        {
            return Task.Run(() =>
            {
                var path = FileStorageService.AbsolutePath(fileName);
                if (mimeClass == MimeClass.Office)
                {
                    path = ConvertOffice(path);
                }
                if (path != null && mimeClass != MimeClass.Image && mimeClass != MimeClass.Unknown)
                {
                    path = TakeScreenshot(path);
                }
                if (path != null && mimeClass != MimeClass.Unknown)
                {
                    WriteImage(path, GetPathForPicture(path, ImageType.Full), ImageType.Full);
                    WriteImage(path, GetPathForPicture(path, ImageType.DocumentThumbnail), ImageType.DocumentThumbnail);
                }
            });
        }

        /// <summary>
        /// Also the PDF an office file was converted to, the screenshot and their derived files.
        /// </summary>
        public void DeletePhotoWithThumbnails(string photoPath)
        {
            if (string.IsNullOrEmpty(photoPath))
            {
                return;
            }
            var path = FileStorageService.AbsolutePath(photoPath);
            foreach (var file in new[] { path, path + Screenshot, path + ".pdf", path + ".pdf" + Screenshot })
            {
                File.Delete(file);
                foreach (ImageType type in Enum.GetValues(typeof(ImageType)))
                {
                    File.Delete(file + type);
                }
            }
        }

        public void DeletePhotosWithThumbnails(DownloadedDocumentEntity downloadedDocument)
        {
            DeletePhotosWithThumbnails(downloadedDocument.ReallyAllAttachmentStructs().Select(a => a.Path));
        }

        public void DeletePhotosWithThumbnails(IEnumerable<string> downloadedDocument)
        {
            foreach (var path in downloadedDocument)
            {
                DeletePhotoWithThumbnails(path);
            }
        }

        /// <summary>
        /// Every attachment in the storage folder with its derived files; the database and the
        /// other files there stay.
        /// </summary>
        public void DeleteAllPhotoResources()
        {
            var folder = IoC.Device?.DeviceStoragePath;
            if (folder == null || !Directory.Exists(folder))
            {
                return;
            }
            var attachments = Directory.GetFiles(folder)
                .Where(file => AttachementStruct.MimeFromPath(file).mimeClass != MimeClass.Unknown)
                .ToList();
            DeletePhotosWithThumbnails(attachments);
        }

        private string ConvertOffice(string path)
        {
            var type = BusinessLogic.Capabilities()?.CheckOfficeType(AttachementStruct.MimeFromPath(path).mimeType, path);
            var result = type == OfficeType.Word ? _officeConverter.WordToPdf(path)
                : type == OfficeType.Excel ? _officeConverter.ExcelToPdf(path)
                : type == OfficeType.Powerpoint ? _officeConverter.PowerpointToPdf(path)
                : null;
            return result?.Status == ConversionStatus.Successful ? result.NewFileName : null;
        }

        /// <summary>
        /// The first page, through the device's PDF renderer; null without one.
        /// </summary>
        private static string TakeScreenshot(string pdfPath)
        {
            var renderer = IoC.Get<IPdfScreenshot>();
            if (renderer == null)
            {
                Logger.Warning("No PDF renderer on this device: no screenshot of " + Path.GetFileName(pdfPath));
                return null;
            }
            renderer.CreateScreenshot(pdfPath, pdfPath + Screenshot, 0, ScreenshotWidth, false);
            return pdfPath + Screenshot;
        }

        /// <summary>
        /// Writes the upright thumbnail, full or semi-full image of a picture; what isn't a picture,
        /// and an upright picture that keeps its size, is copied as it is.
        /// </summary>
        private void WriteImage(string source, string destination, ImageType type)
        {
            using (var codec = SKCodec.Create(source))
            {
                var size = codec == null ? default : Oriented(codec.Info.Size, codec.EncodedOrigin);
                var crop = type == ImageType.DocumentThumbnail ? Math.Min(size.Width, size.Height) : 0;
                var target = crop > 0 ? new SKSizeI(Math.Min(crop, ThumbnailSize), Math.Min(crop, ThumbnailSize)) : Limit(size, type);
                if (codec == null || (crop == 0 && target == size && codec.EncodedOrigin == SKEncodedOrigin.TopLeft))
                {
                    FileStorageService.CopyFile(source, destination);
                    return;
                }
                using (var bitmap = SKBitmap.Decode(codec))
                using (var upright = Upright(bitmap, codec.EncodedOrigin))
                using (var image = SKImage.FromBitmap(upright ?? bitmap))
                using (var surface = SKSurface.Create(new SKImageInfo(target.Width, target.Height)))
                {
                    var from = crop > 0
                        ? SKRect.Create((size.Width - crop) / 2f, (size.Height - crop) / 2f, crop, crop)
                        : SKRect.Create(size.Width, size.Height);
                    surface.Canvas.DrawImage(image, from, SKRect.Create(target.Width, target.Height), new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear));
                    var jpeg = codec.EncodedFormat == SKEncodedImageFormat.Jpeg;
                    using (var snapshot = surface.Snapshot())
                    using (var data = snapshot.Encode(jpeg ? SKEncodedImageFormat.Jpeg : SKEncodedImageFormat.Png, 90))
                    using (var file = File.Create(destination))
                    {
                        data.SaveTo(file);
                    }
                }
            }
        }

        /// <summary>
        /// A full image keeps its size unless the device can't show big images and it is larger than
        /// the texture size; a semi-full one is half as large.
        /// </summary>
        private static SKSizeI Limit(SKSizeI size, ImageType type)
        {
            var capabilities = IoC.Get<ICapabilities>();
            var longest = Math.Max(size.Width, size.Height);
            var limit = capabilities == null || capabilities.CanShowBigImages || capabilities.MaxTextureSize() <= 0
                ? longest : Math.Min(longest, capabilities.MaxTextureSize());
            if (type == ImageType.SemiFull)
            {
                limit /= 2;
            }
            return limit >= longest
                ? size
                : new SKSizeI(Math.Max(1, size.Width * limit / longest), Math.Max(1, size.Height * limit / longest));
        }

        private static SKSizeI Oriented(SKSizeI size, SKEncodedOrigin origin)
        {
            return origin >= SKEncodedOrigin.LeftTop ? new SKSizeI(size.Height, size.Width) : size;
        }

        /// <summary>
        /// Turns the stored pixels as the EXIF orientation (AttachmentOrientation) tells; null where
        /// they are upright.
        /// </summary>
        private static SKBitmap Upright(SKBitmap bitmap, SKEncodedOrigin origin)
        {
            float w = bitmap.Width, h = bitmap.Height;
            SKMatrix matrix;
            switch ((AttachmentOrientation)origin)
            {
                case AttachmentOrientation.FlipHorizontal: matrix = new SKMatrix(-1, 0, w, 0, 1, 0, 0, 0, 1); break;
                case AttachmentOrientation.Rotate180: matrix = new SKMatrix(-1, 0, w, 0, -1, h, 0, 0, 1); break;
                case AttachmentOrientation.FlipVertical: matrix = new SKMatrix(1, 0, 0, 0, -1, h, 0, 0, 1); break;
                case AttachmentOrientation.Transpose: matrix = new SKMatrix(0, 1, 0, 1, 0, 0, 0, 0, 1); break;
                case AttachmentOrientation.Rotate90: matrix = new SKMatrix(0, -1, h, 1, 0, 0, 0, 0, 1); break;
                case AttachmentOrientation.Transverse: matrix = new SKMatrix(0, -1, h, -1, 0, w, 0, 0, 1); break;
                case AttachmentOrientation.Rotate270: matrix = new SKMatrix(0, 1, 0, -1, 0, w, 0, 0, 1); break;
                default: return null;
            }
            var size = Oriented(new SKSizeI(bitmap.Width, bitmap.Height), origin);
            var upright = new SKBitmap(size.Width, size.Height);
            using (var canvas = new SKCanvas(upright))
            {
                canvas.SetMatrix(matrix);
                canvas.DrawBitmap(bitmap, 0, 0);
            }
            return upright;
        }
    }
}
