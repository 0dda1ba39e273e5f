/*
 * Reads the last authentication session and, when it succeeded, builds an ApiClient from the
 * session's API URL, API key and token. The same authenticator is passed in as the token
 * refresher. It returns null instead of throwing when the session cannot be read or when
 * cancellation was requested after the session lookup.
 */
using System.Threading;
using System.Threading.Tasks;
using VelvoNia.Authentication;
using VelvoNia.Common;

namespace VelvoNia.API.Client
{
    public sealed class ApiClientGetter : IGetApiClient
    {
        private readonly IHttpClient _httpClient;
        private readonly IAuthenticate _authenticator;

        public ApiClientGetter(IHttpClient httpClient, IAuthenticate authenticator)
        {
            _httpClient = httpClient;
            _authenticator = authenticator;
        }

        public async Task<ApiClient> CreateApiClientAsync(CancellationToken cancellationToken)
        {
            var result = await _authenticator.GetSessionInfoAsync().ConfigureAwait(false);
            if (result.Status != SessionInfoStatus.Successful)
            {
                Logger.Warning("Could not read last auth session!");
                return null;
            }

            if (cancellationToken.IsCancellationRequested)
            {
                return null;
            }

            return new ApiClient(result.Session.Instance.ApiUrl, result.Session.Instance.ApiKey, result.Session.Token, _httpClient, _authenticator);
        }
    }
}
