namespace CoreServices
{
    /// <summary>
    /// Reports the connection kind, while IConnectionService only says whether internet exists.
    /// </summary>
    public interface INetworkStatus
    {
        /// <summary>
        /// Check current network connection type (WiFi/4G/3G)
        /// </summary>
        /// <returns>Connection type if exist</returns>
        string ConnectionType();
    }
}
