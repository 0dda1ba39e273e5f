using VelvoNia.Common;

namespace VelvoNia.ProjectFetcher
{
    /// <summary>
    /// Contains the status of fetching operation and the received <see cref="RawProjectConfiguration"/> object.
    /// </summary>
    public sealed class ProjectConfigurationFetchResult : Result<ProjectConfigurationFetchStatus>
    {
        /// <summary>
        /// Fetched project configuration.
        /// </summary>
        public RawProjectConfiguration Configuration { get; }

        /// <summary>
        /// None of the factories pass errorCode or data, so every result carries 0 and null. Only
        /// Successful sets a configuration.
        /// </summary>
        private ProjectConfigurationFetchResult(RawProjectConfiguration configuration, ProjectConfigurationFetchStatus status, int errorCode = 0, string[] data = null)
            : base(status, errorCode, data)
        {
            Configuration = configuration;
        }

        /// <summary>
        /// Returns a successful <see cref="ProjectConfigurationFetchResult"/> instance.
        /// </summary>
        /// <param name="configuration">Fetched configuration of the project.</param>
        /// <returns></returns>
        public static ProjectConfigurationFetchResult Successful(RawProjectConfiguration configuration)
        {
            // The configuration is not null-checked.
            return new ProjectConfigurationFetchResult(configuration, ProjectConfigurationFetchStatus.Successful);
        }

        /// <summary>
        /// Returns an unsuccessful <see cref="ProjectConfigurationFetchResult"/> instance.
        /// </summary>
        /// <returns></returns>
        public static ProjectConfigurationFetchResult Unsuccessful()
        {
            // Configuration is null for every status except Successful, so read the status before
            // using it.
            return new ProjectConfigurationFetchResult(null, ProjectConfigurationFetchStatus.Unsuccessful);
        }

        /// <summary>
        /// Returns a missing <see cref="ProjectConfigurationFetchResult"/> instance. This means that
        /// there isn't any project configuration for a project.
        /// </summary>
        /// <returns>Returns a missing <see cref="ProjectConfigurationFetchResult"/>instance.</returns>
        public static ProjectConfigurationFetchResult Missing()
        {
            // Used when the document search reports a total of 0.
            return new ProjectConfigurationFetchResult(null, ProjectConfigurationFetchStatus.Missing);
        }

        /// <summary>
        /// Returns a NoInternet <see cref="ProjectConfigurationFetchResult"/> instance.
        /// </summary>
        /// <returns></returns>
        public static ProjectConfigurationFetchResult NoInternet()
        {
            // Chosen only after an unexpected exception, while the network check reports no
            // connection.
            return new ProjectConfigurationFetchResult(null, ProjectConfigurationFetchStatus.NoInternet);
        }

        /// <summary>
        /// Returns an unsuccessful <see cref="ProjectConfigurationFetchResult"/> instance because
        /// there are too many configuration for the current project.
        /// </summary>
        /// <returns>Returns <see cref="ProjectConfigurationFetchResult"/> instance.</returns>
        public static ProjectConfigurationFetchResult TooManyConfigurations()
        {
            // Used when the document search reports a total above 1, rather than picking one of
            // them.
            return new ProjectConfigurationFetchResult(null, ProjectConfigurationFetchStatus.TooManyConfigurations);
        }

        /// <summary>
        /// Returns a canceled <see cref="ProjectConfigurationFetchResult"/> instance.
        /// </summary>
        /// <returns>Returns <see cref="ProjectConfigurationFetchResult"/> instance. </returns>
        public static ProjectConfigurationFetchResult Canceled()
        {
            // Returned whenever an OperationCanceledException reaches FetchAsync.
            return new ProjectConfigurationFetchResult(null, ProjectConfigurationFetchStatus.Canceled);
        }
    }
}
