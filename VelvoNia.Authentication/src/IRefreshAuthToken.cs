using System.Threading;
using System.Threading.Tasks;

namespace VelvoNia.Authentication
{
    /// <summary>
    /// Refreshes the <b>Authentication</b> token, if possible.
    /// </summary>
    public interface IRefreshAuthToken
    {
        /// <summary>
        /// Refreshes the <b>Authentication</b> token, if possible.
        /// </summary>
        /// <param name="token">The current token to refresh</param>
        /// <param name="cancellationToken">A cancellation token that can cancel the request</param>
        /// <returns>A <see cref="RefreshResult"/> describing the outcome of the refresh</returns>
        Task<RefreshResult> RefreshTokenAsync(string token, CancellationToken cancellationToken);
    }
}
