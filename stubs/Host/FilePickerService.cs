// A stand-in for the phone's file picker: the files the person names on the console
// (`file <path> [<path> ...]`) are the files picked; they are copied into the app's storage folder,
// each under a name of its own, as the picker copies them.
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.FilePicker;

namespace Quality.Host
{
    public class FilePickerService : IFilePickerService
    {
        private TaskCompletionSource<FilePickerServiceResult> _open;

        public FilePickerService()
        {
            if (Phone.Current != null)
                Phone.Current.Commands["file"] = File;
        }

        public Task<FilePickerServiceResult> GetFilesAsync()
        {
            _open = new TaskCompletionSource<FilePickerServiceResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            if (Phone.Current != null)
            {
                Phone.Current.Note("(the file picker is open: file <path> [<path> ...] picks those files, file alone cancels)");
                Phone.Current.WaitsForUser = true;
            }
            return _open.Task;
        }

        private string File(string argument)
        {
            if (_open == null)
                return "the file picker is not open";
            var paths = argument.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            var missing = paths.FirstOrDefault(path => !System.IO.File.Exists(path));
            if (missing != null)
                return "no file at " + missing;
            var picked = paths.Select(path =>
            {
                var copy = FileStorageService.AbsolutePath(Path.GetFileNameWithoutExtension(path) + "_" + System.Guid.NewGuid().ToString("N").Substring(0, 8) + Path.GetExtension(path));
                FileStorageService.CopyFile(path, copy);
                return copy;
            }).ToList();
            var open = _open;
            _open = null;
            Phone.Current.WaitsForUser = false;
            open.SetResult(picked.Any() ? FilePickerServiceResult.Successful(picked) : FilePickerServiceResult.Cancel());
            return picked.Any() ? "(picked: " + string.Join(", ", picked.Select(Path.GetFileName)) + ")" : "(the file picker was closed)";
        }
    }
}
