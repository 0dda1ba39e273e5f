namespace CoreServices.Interfaces
{
    /// <summary>
    /// Outcome of loading the server list: DownloadedRightNow is false when the stored list was used.
    /// </summary>
    public class FetchServerResult
    {
        public bool DownloadedRightNow { get; set; }
    }
}
