using System.IO;
using System.Threading.Tasks;

namespace CoreServices
{
    /// <summary>
    /// Attachment files are kept by file name in the device storage folder (IDeviceService.DeviceStoragePath).
    /// </summary>
    public static class FileStorageService
    {
        public static string FileNameFromPath(string path)
        {
            return Path.GetFileName(path);
        }

        public static string AbsolutePath(string fileName)
        {
            return fileName == null ? null : Path.Combine(IoC.Device?.DeviceStoragePath ?? string.Empty, FileNameFromPath(fileName));
        }

        public static async Task SaveFileFromStreamAsync(string filePath, Stream stream)
        {
            using (var file = File.Create(filePath))
            {
                await stream.CopyToAsync(file).ConfigureAwait(false);
            }
        }

        public static void ReplaceFile(string sourcePath, string destinationPath)
        {
            File.Copy(sourcePath, destinationPath, true);
        }

        public static void CopyFile(string sourcePath, string destinationPath)
        {
            File.Copy(sourcePath, destinationPath, true);
        }

        public static Task DeleteFile(string path)
        {
            return Task.Run(() => File.Delete(path));
        }
    }
}
