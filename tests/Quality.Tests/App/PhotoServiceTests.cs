using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CoreServices.StorageService.Models;
using CoreServices.VMs;
using Quality.Services;
using Quality.Tests.CoreServices;
using SkiaSharp;
using Xunit;

namespace Quality.Tests.App
{
    [Collection("Environment")]
    public class PhotoServiceTests
    {
        private readonly PhotoService _photos = new PhotoService();
        private readonly string _folder = TestDevice.Register().DeviceStoragePath;

        /// <summary>A 60x40 JPEG, left half red, right half blue, whose EXIF orientation says: turn 90° clockwise.</summary>
        private string Photo(string name)
        {
            using (var bitmap = new SKBitmap(60, 40))
            using (var canvas = new SKCanvas(bitmap))
            using (var blue = new SKPaint { Color = SKColors.Blue })
            {
                canvas.Clear(SKColors.Red);
                canvas.DrawRect(30, 0, 30, 40, blue);
                var jpeg = SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Jpeg, 95).ToArray();
                byte[] exif = { 0xFF, 0xE1, 0, 34, (byte)'E', (byte)'x', (byte)'i', (byte)'f', 0, 0, (byte)'I', (byte)'I', 42, 0, 8, 0, 0, 0,
                    1, 0, 0x12, 0x01, 3, 0, 1, 0, 0, 0, 6, 0, 0, 0, 0, 0, 0, 0 };
                var path = Path.Combine(_folder, name);
                File.WriteAllBytes(path, jpeg.Take(2).Concat(exif).Concat(jpeg.Skip(2)).ToArray());
                return path;
            }
        }

        private static bool Red(SKBitmap bitmap, int x, int y) => bitmap.GetPixel(x, y).Red > 200 && bitmap.GetPixel(x, y).Blue < 60;

        [Fact]
        public async Task APhotosFullImageStandsAsItsOrientationTellsAndItsThumbnailIsTheMiddleSquare()
        {
            var photo = Photo("a.jpg");

            await _photos.GenerateThumbnailsForAttachmentAsync("a.jpg", MimeClass.Image);

            using (var full = SKBitmap.Decode(_photos.GetPathForPicture(photo, ImageType.Full)))
            using (var thumbnail = SKBitmap.Decode(_photos.GetPathForPicture(photo, ImageType.DocumentThumbnail)))
            {
                Assert.Equal((40, 60), (full.Width, full.Height));
                Assert.True(Red(full, 20, 10));
                Assert.False(Red(full, 20, 50));
                Assert.Equal((40, 40), (thumbnail.Width, thumbnail.Height));
                Assert.True(Red(thumbnail, 20, 5));
                Assert.False(Red(thumbnail, 20, 35));
            }
        }

        [Fact]
        public async Task ACheckedPhotosCopiesAreFoundByTheCopysNameAndDeletingThePhotoLeavesThem()
        {
            var photo = Photo("b.jpg");
            var original = File.ReadAllBytes(photo);
            await _photos.GenerateThumbnailsForAttachmentAsync(photo, MimeClass.Image);
            var copy = photo + "0";

            // As QualityDocumentEditorVM copies a check photo for the next document.
            await _photos.CloneImageAsync(_photos.GetPathForPicture(photo, ImageType.Full), ImageType.Full, $"{copy}{ImageType.Full}");
            await _photos.CloneImageAsync(_photos.GetPathForPicture(photo, ImageType.DocumentThumbnail), ImageType.Full, $"{copy}{ImageType.DocumentThumbnail}");
            await _photos.CloneImageAsync(photo, ImageType.Full, copy);
            _photos.DeletePhotoWithThumbnails("b.jpg");

            Assert.Equal(new[] { "b.jpg0", "b.jpg0DocumentThumbnail", "b.jpg0Full" }, Directory.GetFiles(_folder).Select(Path.GetFileName).OrderBy(f => f));
            Assert.Equal(original, File.ReadAllBytes(copy));
            using (var thumbnail = SKBitmap.Decode(_photos.GetPathForPicture(copy, ImageType.DocumentThumbnail)))
            {
                Assert.Equal(40, thumbnail.Width);
            }
        }
    }
}
