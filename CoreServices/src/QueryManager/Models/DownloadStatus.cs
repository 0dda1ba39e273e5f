/*
 * Four download outcomes; none has an explicit number, so Cancel is zero and the default.
 */
namespace CoreServices.QueryManager.Models
{
    public enum DownloadStatus
    {
        Cancel,
        Failed,
        Ok,
        NothingToDownload
    }
}
