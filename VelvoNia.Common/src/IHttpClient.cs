using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace VelvoNia.Common
{
	/// <summary>
	/// Interface allowing injection of platform specific http client implementations. Reason for not using <see cref="HttpClient"/> directly: ensure mocking/unit testing, inject timeout and certificate behavior.
	/// </summary>
	public interface IHttpClient
	{
		/// <summary>
		/// Mirrors HttpClient.SendAsync, so an HttpClient-backed implementation can forward the
		/// call directly.
		/// </summary>
		Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, HttpCompletionOption completionOption, CancellationToken cancellationToken);
	}
}
