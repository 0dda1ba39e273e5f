using VelvoNia.Common;

namespace VelvoNia.ProjectFetcher
{
    /// <summary>
    /// Registers types from ProjectFetcher library to the global container.
    /// </summary>
    public sealed class ProjectFetcherPackage : IPackage
    {
        /// <summary>
        /// Creates an instance of the <see cref="ProjectFetcherPackage"/> class.
        /// </summary>
        public ProjectFetcherPackage()
        {
        }
    }
}
