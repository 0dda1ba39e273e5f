namespace VelvoNia.ProjectFetcher
{
    /// <summary>
    /// Represents the result of project fetch operation.
    /// </summary>
    public enum ProjectFetchStatus
    {
        /// <summary>
        /// Project fetch operation was successful.
        /// </summary>
        Successful,

        /// <summary>
        /// Project fetch operation was unsuccessful.
        /// </summary>
        Unsuccessful,

        /// <summary>
        /// There isn't any network connection available.
        /// </summary>
        NoInternet,

        /// <summary>
        /// There are no projects to fetch.
        /// </summary>
        NoProjects,

        /// <summary>
        /// No rights to fetch projects
        /// </summary>
        Forbidden,

        /// <summary>
        /// Uses this status, if server is unavailable.
        /// </summary>
        ServerUnavailable
     }
}
