using System.Threading.Tasks;

namespace VelvoNia.ProjectFetcher
{
    /// <summary>
    /// Service to get the current server instance.
    /// </summary>
    public interface IGetCurrentServerInstance
    {
        /// <summary>
        /// Gets the current server instance number.
        /// </summary>
        /// <returns>The current server instance.</returns>
        Task<string> GetNumberAsync();
    }
}
