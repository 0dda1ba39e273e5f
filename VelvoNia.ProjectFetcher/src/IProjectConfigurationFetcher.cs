using System.Threading;
using System.Threading.Tasks;

namespace VelvoNia.ProjectFetcher
{
    /// <summary>
    /// Gets the configurations of project from the the configuration file from backend. 
    /// </summary>
    public interface IProjectConfigurationFetcher
    {
        /// <summary>
        /// Fetches the configuration of received projects.
        /// </summary>
        /// <param name="project">The project of which the configuration should be fetched.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns></returns>
        Task<ProjectConfigurationFetchResult> FetchAsync(ProjectAcronym project, CancellationToken cancellationToken);
    }
}
