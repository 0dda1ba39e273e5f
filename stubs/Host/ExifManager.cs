// A stand-in for the phone's EXIF reader (Android's ExifInterface): reads a photo's EXIF with
// MetadataExtractor, and carries a JPEG's EXIF block over to its edited copy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CoreServices;
using CoreServices.Interfaces;
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;
using MetadataExtractor.Formats.FileType;

namespace Quality.Host
{
    public class ExifManager : IExifManager
    {
        private static readonly byte[] ExifHeader = { (byte)'E', (byte)'x', (byte)'i', (byte)'f', 0, 0 };

        /// <summary>The EXIF block last read, which RestoreExif writes (shared, as on the phone).</summary>
        private static byte[] _exif;

        public void PreserveExif(string filename)
        {
            var bytes = File.ReadAllBytes(InStorage(filename));
            _exif = Segments(bytes).Where(s => IsExif(bytes, s)).Select(s => bytes.AsSpan(s.Start + 4, s.Length - 2).ToArray()).FirstOrDefault();
        }

        /// <summary>Writes the preserved EXIF block into the JPEG in place of its own.</summary>
        public void RestoreExif(string filename)
        {
            var path = InStorage(filename);
            var bytes = File.ReadAllBytes(path);
            if (_exif == null || bytes.Length < 2 || bytes[0] != 0xFF || bytes[1] != 0xD8)
                return;
            using (var output = new MemoryStream())
            {
                output.Write(bytes, 0, 2);
                output.Write(new byte[] { 0xFF, 0xE1, (byte)((_exif.Length + 2) >> 8), (byte)(_exif.Length + 2) });
                output.Write(_exif);
                var end = 2;
                foreach (var segment in Segments(bytes))
                {
                    if (!IsExif(bytes, segment))
                        output.Write(bytes, segment.Start, segment.Length + 2);
                    end = segment.Start + segment.Length + 2;
                }
                output.Write(bytes, end, bytes.Length - end);
                File.WriteAllBytes(path, output.ToArray());
            }
        }

        /// <summary>South and west are negative; 0 where the photo has no position.</summary>
        public (double latitude, double longitude) ReadExif(string photoPath)
        {
            var location = Read(photoPath).OfType<GpsDirectory>().FirstOrDefault()?.GetGeoLocation();
            return location == null ? (0.0, 0.0) : (location.Latitude, location.Longitude);
        }

        /// <summary>The date as "yyyy-MM-dd" and the time as "HH:mm:ss" from the EXIF date-time.</summary>
        public PhotoAttachmentMetadata ReadPhotoMetaData(string photoPath)
        {
            var directories = Read(photoPath);
            var ifd0 = directories.OfType<ExifIfd0Directory>().FirstOrDefault();
            var orientation = ifd0 != null && ifd0.TryGetInt32(ExifDirectoryBase.TagOrientation, out var value) ? (AttachmentOrientation)value : AttachmentOrientation.Undefined;
            var dateTime = ifd0?.GetString(ExifDirectoryBase.TagDateTime)?.Split(' ');
            var mime = directories.OfType<FileTypeDirectory>().FirstOrDefault()?.GetString(FileTypeDirectory.TagDetectedFileMimeType);
            var (latitude, longitude) = ReadExif(photoPath);
            return new PhotoAttachmentMetadata(photoPath, latitude, longitude,
                dateTime?.Length == 2 ? dateTime[0].Replace(":", "-") : string.Empty,
                dateTime?.Length == 2 ? dateTime[1] : string.Empty,
                orientation, mime);
        }

        /// <summary>None for a file that is no picture (a PDF), as the phone's reader finds none there.</summary>
        private static IReadOnlyList<MetadataExtractor.Directory> Read(string photoPath)
        {
            try
            {
                return ImageMetadataReader.ReadMetadata(InStorage(photoPath));
            }
            catch (ImageProcessingException)
            {
                return new List<MetadataExtractor.Directory>();
            }
        }

        /// <summary>A bare file name is in the app's storage folder, as in the phone's.</summary>
        private static string InStorage(string filename) => Path.Combine(IoC.Device?.DeviceStoragePath ?? "", filename);

        /// <summary>A JPEG's segments before the image data: where each marker starts, and its length field.</summary>
        private static IEnumerable<(int Start, int Length)> Segments(byte[] bytes)
        {
            var i = 2;
            while (i + 4 <= bytes.Length && bytes[i] == 0xFF && bytes[i + 1] != 0xDA)
            {
                var length = (bytes[i + 2] << 8) | bytes[i + 3];
                yield return (i, length);
                i += length + 2;
            }
        }

        private static bool IsExif(byte[] bytes, (int Start, int Length) segment) =>
            bytes[segment.Start + 1] == 0xE1 && bytes.AsSpan(segment.Start + 4).StartsWith(ExifHeader);
    }
}
