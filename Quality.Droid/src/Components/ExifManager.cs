/*
 * Reads and copies EXIF metadata of photos; each method resolves the given name against the app's
 * personal folder. PreserveExif and RestoreExif work as a pair through a static field: the first
 * loads a file's EXIF, and the second writes the listed tags from it into another file.
 * PreserveExif must therefore be called first. ReadExif and ReadPhotoMetaData also replace that
 * field, so calling either one between the pair changes which metadata gets restored. GPS values
 * are converted from degree/minute/second rationals to signed decimal degrees.
 */
using Android.Webkit;
using AndroidX.ExifInterface.Media;
using CoreServices;
using CoreServices.Interfaces;
using System;
using System.IO;
using CoreServices.Base;
using Javax.Xml.Transform;
using Debug = System.Diagnostics.Debug;

namespace Quality.Droid.Components
{
    public class ExifManager : IExifManager
    {
        /// <summary>
        /// The field is static, so all ExifManager instances share it; it holds the EXIF of the
        /// file loaded most recently.
        /// </summary>
        protected static ExifInterface exif;
        public void PreserveExif(string filename)
        {
            var source = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), filename);
            exif = new ExifInterface(source);
        }

        public (double Latitude, double Longitude) ReadExif(string photoPath)
        {
            var source = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), photoPath);
            exif = new ExifInterface(source);

            // This returns (latitude, longitude); a coordinate that is missing or cannot be parsed
            // comes back as 0.
            return (ParseRational(exif.GetAttribute(ExifInterface.TagGpsLatitude), exif.GetAttribute(ExifInterface.TagGpsLatitudeRef)), ParseRational(exif.GetAttribute(ExifInterface.TagGpsLongitude), exif.GetAttribute(ExifInterface.TagGpsLongitudeRef)));
        }

        public PhotoAttachmentMetadata ReadPhotoMetaData(string photoPath)
        {
            var source = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), photoPath);
            exif = new ExifInterface(source);
            // The extension loses its dot and is lowercased before the lookup; for example,
            // photo.JPG becomes jpg.
            var extension = Path.GetExtension(photoPath)?.Replace(".", "");
            var mime = MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension.ToLower());
            // The orientation tag is a numeric string, and TryParse maps it to the enum by value.
            // If the tag is missing or cannot be parsed, orientation keeps the enum's default.
            Enum.TryParse(exif.GetAttribute(ExifInterface.TagOrientation),out AttachmentOrientation orientation);
            var latitude = ParseRational(exif.GetAttribute(ExifInterface.TagGpsLatitude), exif.GetAttribute(ExifInterface.TagGpsLatitudeRef));
            var longitude = ParseRational(exif.GetAttribute(ExifInterface.TagGpsLongitude), exif.GetAttribute(ExifInterface.TagGpsLongitudeRef));
            // gets the time-date.
            var timeString = exif.GetAttribute(ExifInterface.TagDatetime);
            string date = string.Empty;
            string time = string.Empty;

            if (timeString.IsNotNullOrEmpty())
            {
                // The EXIF format is "YYYY:MM:DD hh:mm:ss", split at the first space. The date
                // part has its colons turned into dashes ("YYYY-MM-DD"), and the time part is kept
                // as it is.
                int space = timeString.IndexOf(' ');
                date = timeString.Substring(0, space).Replace(":", "-");
                time = timeString.Substring(space + 1);
            }
            
            return new PhotoAttachmentMetadata(photoPath, latitude, longitude, date, time, orientation, mime);
        }

        /// <summary>
        /// The input is three comma-separated rationals for degrees, minutes and seconds. For
        /// example, "51/1,30/1,3000/100" gives 51 + 30/60 + 30/3600 = 51.5083, and a hemisphere of
        /// S or W makes it negative. An exception while parsing, such as from a null attribute or
        /// fewer than three parts, is swallowed and 0.0 is returned.
        /// </summary>
        private double ParseRational(string rat, string hemisphere)
        {
            var result = 0.0;

            try
            {
                var pcs = rat.Split(',');
                var dms0 = pcs[0].Split('/');
                var degrees = double.Parse(dms0[0]) / double.Parse(dms0[1]);

                var dms1 = pcs[1].Split('/');
                var minutes = double.Parse(dms1[0]) / double.Parse(dms1[1]);

                var dms2 = pcs[2].Split('/');
                var seconds = double.Parse(dms2[0]) / double.Parse(dms2[1]);

                result = degrees + (minutes / 60) + (seconds / 3600);

                if (hemisphere.Is("S") || hemisphere.Is("W")) {
                    result = -1 * result;
                }
            }
            catch (global::System.Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// The static exif must already have been loaded, normally by PreserveExif, because its
        /// tags are the source of the copy.
        /// </summary>
        public void RestoreExif(string filename)
        {
            var copydest = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), filename);
            ExifInterface destExif = new ExifInterface(copydest);

            destExif.Copy(exif);
            // SaveAttributes writes the changed tags back into the destination file.
            destExif.SaveAttributes();
        }
    }

    public static class ExifInterfaceExtension
    {
        /// <summary>
        /// Copies each tag named in the list by reading it from source and setting it on dest; a
        /// tag that source lacks is passed on as null.
        /// </summary>
        public static void Copy(this ExifInterface dest, ExifInterface source)
        {
            var exifTags = new string[]{ "Artist","BitsPerSample","Compression","Copyright","DateTime","ImageDescription","ImageLength","ImageWidth","JPEGInterchangeFormat","JPEGInterchangeFormatLength","Make","Model","Orientation","PhotometricInterpretation","PlanarConfiguration","PrimaryChromaticities","ReferenceBlackWhite","ResolutionUnit","RowsPerStrip","SamplesPerPixel","Software","StripByteCounts","StripOffsets","TransferFunction","WhitePoint","XResolution","YCbCrCoefficients","YCbCrPositioning","YCbCrSubSampling","YResolution","ApertureValue","BrightnessValue","CFAPattern","ColorSpace","ComponentsConfiguration","CompressedBitsPerPixel","Contrast","CustomRendered","DateTimeDigitized","DateTimeOriginal","DeviceSettingDescription","DigitalZoomRatio","ExifVersion","ExposureBiasValue","ExposureIndex","ExposureMode","ExposureProgram","ExposureTime","FNumber","FileSource","Flash","FlashEnergy","FlashpixVersion","FocalLength","FocalLengthIn35mmFilm","FocalPlaneResolutionUnit","FocalPlaneXResolution","FocalPlaneYResolution","GainControl","ISOSpeedRatings","ImageUniqueID","LightSource","MakerNote","MaxApertureValue","MeteringMode","NewSubfileType","OECF","PixelXDimension","PixelYDimension","RelatedSoundFile","Saturation","SceneCaptureType","SceneType","SensingMethod","Sharpness","ShutterSpeedValue","SpatialFrequencyResponse","SpectralSensitivity","SubfileType","SubSecTime","SubSecTimeDigitized","SubSecTimeOriginal","SubjectArea","SubjectDistance","SubjectDistanceRange","SubjectLocation","UserComment","WhiteBalance","GPSAltitude","GPSAltitudeRef","GPSAreaInformation","GPSDOP","GPSDateStamp","GPSDestBearing","GPSDestBearingRef","GPSDestDistance","GPSDestDistanceRef","GPSDestLatitude","GPSDestLatitudeRef","GPSDestLongitude","GPSDestLongitudeRef","GPSDifferential","GPSImgDirection","GPSImgDirectionRef","GPSLatitude","GPSLatitudeRef","GPSLongitude","GPSLongitudeRef","GPSMapDatum","GPSMeasureMode","GPSProcessingMethod","GPSSatellites","GPSSpeed","GPSSpeedRef","GPSStatus","GPSTimeStamp","GPSTrack","GPSTrackRef","GPSVersionID","InteroperabilityIndex","ThumbnailImageLength","ThumbnailImageWidth","DNGVersion","DefaultCropSize","ThumbnailImage","PreviewImageStart","PreviewImageLength","AspectFrame"};

            foreach (var tag in exifTags)
            {
                dest.SetAttribute(tag, source.GetAttribute(tag));
            }
        }
    }
}
