using System.Threading.Tasks;

namespace CoreServices.FilePicker
{
    /// <summary>
    /// Cancel and failure come back in the result status, not as exceptions.
    /// </summary>
    public interface IFilePickerService
    {
        /// <summary>
        /// Opening navive file picker to get attachment.
        /// </summary>
        Task<FilePickerServiceResult> GetFilesAsync();
    }
}
