// A stand-in for the phone's camera: the picture the person names on the console (`photo <path>`)
// is the photo taken; it is saved in the app's storage folder as the camera saves it.
using System;
using System.IO;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.Interfaces;

namespace Quality.Host
{
    public class CameraService : ICameraService
    {
        private TaskCompletionSource<string> _open;

        public CameraService()
        {
            if (Phone.Current != null)
                Phone.Current.Commands["photo"] = Photo;
        }

        public Task<string> TakePhotoAsync()
        {
            _open = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            if (Phone.Current != null)
            {
                Phone.Current.Note("(the camera is open: photo <path> takes that picture, photo alone cancels)");
                Phone.Current.WaitsForUser = true;
            }
            return _open.Task;
        }

        private string Photo(string path)
        {
            if (_open == null)
                return "the camera is not open";
            if (path.Length > 0 && !File.Exists(path))
                return "no picture at " + path;
            string photo = null;
            if (path.Length > 0)
            {
                photo = FileStorageService.AbsolutePath("IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + "_" + Guid.NewGuid().ToString("N").Substring(0, 8) + Path.GetExtension(path).ToLowerInvariant());
                FileStorageService.CopyFile(path, photo);
            }
            var open = _open;
            _open = null;
            Phone.Current.WaitsForUser = false;
            open.SetResult(photo);
            return photo == null ? "(the camera was closed)" : "(photo taken: " + Path.GetFileName(photo) + ")";
        }
    }
}
