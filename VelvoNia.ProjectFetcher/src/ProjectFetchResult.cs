using System.Collections.Generic;
using VelvoNia.Common;

namespace VelvoNia.ProjectFetcher
{
    /// <summary>
    /// Contains the result of a project fetch operation.
    /// </summary>
    public sealed class ProjectFetchResult : Result<ProjectFetchStatus>
    {
        /// <summary>
        /// List of fetched projects.
        /// </summary>
        public IEnumerable<Project> Projects { get; }

        /// <summary>
        /// The base receives null data in every case, and only Unsuccessful(int) passes an error
        /// code.
        /// </summary>
        private ProjectFetchResult(IEnumerable<Project> projects, ProjectFetchStatus status, int errorCode = 0)
            : base(status, errorCode, null)
        {
            Projects = projects;
        }

        /// <summary>
        /// Returns a successful <see cref="ProjectFetchResult"/> instance.
        /// </summary>
        /// <param name="projects">Collection of projects that was fetched for a user.</param>
        /// <returns>Returns a <see cref="ProjectFetchResult"/> instance.</returns>
        public static ProjectFetchResult Successful(IEnumerable<Project> projects)
        {
            // Stored as given. FetchAsync only calls this with a non-empty list.
            return new ProjectFetchResult(projects, ProjectFetchStatus.Successful);
        }

        /// <summary>
        /// Returns an unsuccessful <see cref="ProjectFetchResult"/> instance.
        /// </summary>
        /// <returns>Returns an unsuccessful <see cref="ProjectFetchResult"/> instance</returns>
        public static ProjectFetchResult Unsuccessful()
        {
            // Every non-success factory supplies a new empty list, so Projects is not null unless
            // Successful receives null.
            return new ProjectFetchResult(new List<Project>(), ProjectFetchStatus.Unsuccessful);
        }

        /// <summary>
        /// Returns an unsuccessful <see cref="ProjectFetchResult"/> instance.
        /// </summary>
        /// <returns></returns>
        public static ProjectFetchResult Unsuccessful(int errorCode)
        {
            // The only factory that forwards an error code to the base result.
            return new ProjectFetchResult(new List<Project>(), ProjectFetchStatus.Unsuccessful, errorCode);
        }

        /// <summary>
        /// Returns a NoInternet <see cref="ProjectFetchResult"/> instance.
        /// </summary>
        /// <returns></returns>
        public static ProjectFetchResult NoInternet()
        {
            return new ProjectFetchResult(new List<Project>(), ProjectFetchStatus.NoInternet);
        }

        /// <summary>
        /// Returns a NoProjects <see cref="ProjectFetchResult"/> instance.
        /// </summary>
        /// <returns>Returns a NoProjects <see cref="ProjectFetchResult"/> instance.</returns>
        public static ProjectFetchResult NoProjects()
        {
            // Used when the backend returns no projects at all, as opposed to a failed request.
            return new ProjectFetchResult(new List<Project>(), ProjectFetchStatus.NoProjects);
        }

        /// <summary>
        /// Returns a Forbidden <see cref="ProjectFetchResult"/> instance.
        /// </summary>
        /// <returns>Returns a Forbidden <see cref="ProjectFetchResult"/> instance.</returns>
        public static ProjectFetchResult Forbidden()
        {
            // Returned for an API status of 403.
            return new ProjectFetchResult(new List<Project>(), ProjectFetchStatus.Forbidden);
        }

        /// <summary>
        /// Returns a ProjectFetchResult that indicates the server is unavailable.
        /// </summary>
        /// <returns></returns>
        public static ProjectFetchResult ServerUnavailable()
        {
            return new ProjectFetchResult(new List<Project>(), ProjectFetchStatus.ServerUnavailable);
        }
    }
}
