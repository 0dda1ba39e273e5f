using System.Threading;
using System.Threading.Tasks;

namespace VelvoNia.ProjectFetcher
{
    /// <summary>
    ///     Used to fetch project data.
    /// </summary>
    public interface IProjectFetcher
    {
        /// <summary>
        ///     Fetch all available project data.
        /// </summary>
        /// <param name="cancellationToken">The Cancellation Token.</param>
        /// <returns>Result of project fetching</returns>
        Task<ProjectFetchResult> FetchAsync(CancellationToken cancellationToken);
    }
}
