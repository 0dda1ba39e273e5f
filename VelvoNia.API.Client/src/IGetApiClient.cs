/*
 * Produces an ApiClient, or null, while honouring a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace VelvoNia.API.Client
{
    public interface IGetApiClient
    {
        Task<ApiClient> CreateApiClientAsync(CancellationToken token);
    }
}
