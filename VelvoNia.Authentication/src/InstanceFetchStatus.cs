namespace VelvoNia.Authentication
{
    /// <summary>
    /// Current status of the <see cref="ServerInstanceFetcher"/>
    /// </summary>
    public enum InstanceFetchStatus
    {
        /// <summary>
        /// fetching <see cref="ServerInstance"/>'s was successful.
        /// </summary>
        Successful,

        /// <summary>
        /// fetching <see cref="ServerInstance"/>'s somehow failed, or the response from the server could not be parsed
        /// </summary>
        Unsuccessful,

        /// <summary>
        /// The device is not connected to the internet.
        /// </summary>
        NoInternet,

        /// <summary>
        /// fetch was canceled, eg. by user.
        /// </summary>
        Canceled,

        /// <summary>
        /// total count of application keys for a application = 0 (configuration error in sys table)
        /// </summary>
        CountNotFoundApplicationKeys,

        /// <summary>
        /// Server is currently unavailable. In most cases the request will succeed, if enough time has passed.
        /// </summary>
        ServerUnavailable
    }
}
