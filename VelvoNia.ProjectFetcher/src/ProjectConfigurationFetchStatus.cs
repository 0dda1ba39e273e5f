namespace VelvoNia.ProjectFetcher
{
    /// <summary>
    /// Represents the status of fetching project configuration.
    /// </summary>
    public enum ProjectConfigurationFetchStatus
    {
        /// <summary>
        /// The project configuration fetching operation was successful.
        /// </summary>
        Successful,

        /// <summary>
        /// The project configuration fetching operation was unsuccessful.
        /// </summary>
        Unsuccessful,

        /// <summary>
        /// There isn't any network connection available.
        /// </summary>
        NoInternet,

        /// <summary>
        /// There is not any received project configuration for a project.
        /// </summary>
        Missing,

        /// <summary>
        /// There are too many configurations for a project.
        /// </summary>
        TooManyConfigurations,

        /// <summary>
        /// Fetch of the project configuration has been canceled.
        /// </summary>
        Canceled
    }
}
