/*
 * Carries the outcome of a file pick as a status and an error code, with the chosen paths attached
 * only when the pick succeeded.
 */
using System.Collections.Generic;
using System.Linq;
using VelvoNia.Common;

namespace CoreServices.FilePicker
{
    public sealed class FilePickerServiceResult : Result<FilePickerServiceStatus>
    {
        #region Properties

        public List<string> Paths { get; }

        #endregion

        #region Constructor

        public FilePickerServiceResult(List<string> paths, FilePickerServiceStatus updateStatus, int errorCode = 0) : base(updateStatus, errorCode)
        {
            // Copies the list, so later changes to the caller's list do not alter the result; a
            // null list makes ToList throw here.
            Paths = paths.ToList();
        }

        /// <summary>
        /// Paths stays null for results built with this constructor.
        /// </summary>
        public FilePickerServiceResult(FilePickerServiceStatus updateStatus, int errorCode = 0) : base(updateStatus, errorCode) { }

        #endregion

        #region Convenience methods

        public static FilePickerServiceResult Successful(List<string> paths)
        {
            // Of the factory methods only Successful attaches paths, and all of them use error
            // code 0.
            return new FilePickerServiceResult(paths, FilePickerServiceStatus.Successful);
        }

        public static FilePickerServiceResult Unsuccessful()
        {
            return new FilePickerServiceResult(FilePickerServiceStatus.Unsuccessful);
        }

        public static FilePickerServiceResult PermissionsNecessary()
        {
            return new FilePickerServiceResult(FilePickerServiceStatus.PermissionsNecessary);
        }

        public static FilePickerServiceResult Cancel()
        {
            return new FilePickerServiceResult(FilePickerServiceStatus.Cancel);
        }

        #endregion
    }
}
