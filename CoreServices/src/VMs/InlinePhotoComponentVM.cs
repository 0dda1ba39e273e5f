/*
 * Exposes a photo field whose EXIF and coordinate logic lives in callbacks that the owner passes
 * in.
 */
using System;
using System.Threading.Tasks;
using CoreServices.Interfaces;
using CoreServices.StorageService.Models;

namespace CoreServices.VMs
{
    public class InlinePhotoComponentVM : SimpleComponentVM
    {
        public bool AllowPhotolistEdit { get; set; } = true;

        private readonly Func<PhotoMetaData, Task> _newPhotoExifHandler;
        private readonly Func<bool> _areCoordinatesSet;

        /// <summary>
        /// Neither callback is checked for null, so calling a null one throws
        /// NullReferenceException.
        /// </summary>
        public InlinePhotoComponentVM(FieldTypeEntity field, bool readOnly, Func<PhotoMetaData, Task> newPhotoExifHandler, Func<bool> areCoordinatesSet) : base(field, readOnly)
        {
            _newPhotoExifHandler = newPhotoExifHandler;
            _areCoordinatesSet = areCoordinatesSet;
        }

        public Task NewPhotoExifAvailable(PhotoMetaData newPhoto)
        {
            return _newPhotoExifHandler(newPhoto);
        }

        public bool AreCoordinatesSet()
        {
            return _areCoordinatesSet();
        }

        /// <summary>
        /// Uses new rather than override, so only calls made through an InlinePhotoComponentVM
        /// reference get the empty string; calls through SimpleComponentVM still run the base
        /// method.
        /// </summary>
        public new string GenerateShortDisplayString()
        {
            return "";
        }
    }
}
