/*
 * Wraps one HttpClient behind IHttpClient and passes SendAsync straight through. The client is
 * created once per instance and reused for every request. One constructor supplies a fresh
 * HttpClientHandler; the other takes one configured by the caller.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace VelvoNia.Common
{
    public class NormalHttpClient : IHttpClient
    {
        private readonly HttpClient _client;

        public NormalHttpClient()
        {
            _client = new HttpClient(new HttpClientHandler());
        }

        public NormalHttpClient(HttpClientHandler handler)
        {
            _client = new HttpClient(handler);
        }

        public Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
                                                   HttpCompletionOption completionOption,
                                                   CancellationToken cancellationToken)
        {
            return _client.SendAsync(request, completionOption, cancellationToken);
        }
    }
}
