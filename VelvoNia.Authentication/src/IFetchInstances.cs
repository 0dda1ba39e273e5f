using System.Threading;
using System.Threading.Tasks;

namespace VelvoNia.Authentication
{
    /// <summary>
    /// Interface for Fetching the available <see cref="ServerInstance"/>s 
    /// </summary>
    public interface IFetchInstances
    {
        /// <summary>
        /// Failures are reported through the result status instead of exceptions.
        /// </summary>
        Task<InstanceFetchResult> FetchAvailableInstancesAsync(CancellationToken cancellationToken);
    }
}
