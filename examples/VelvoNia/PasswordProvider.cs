using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VelvoNia.Authentication;
using VelvoNia.Common;

namespace VelvoNia.Example
{
    /// <summary>
    /// The smallest sign-in provider: a user name and password posted to the backend's api/auth for a token,
    /// the same again to refresh it, and DELETE api/auth/{token} to log out.
    /// </summary>
    public sealed class PasswordProvider : IAuthenticatonProvider
    {
        private readonly IHttpClient _client;

        public PasswordProvider(IHttpClient client)
        {
            _client = client;
        }

        public ServerConfigurationFlag ConfigurationFlag => ServerConfigurationFlag.Enterprise;

        public async Task<AuthenticationResult> AuthenticateAsync(Credentials credentials, ServerInstance instance, CancellationToken token)
        {
            var body = JsonConvert.SerializeObject(new { username = credentials.Username, password = credentials.Password, rsa = credentials.Rsa ?? "0" });
            using (var request = Request(HttpMethod.Post, instance, "/auth"))
            {
                request.Content = new StringContent(body, Encoding.UTF8, "application/json");
                using (var response = await _client.SendAsync(request, HttpCompletionOption.ResponseContentRead, token))
                {
                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        return AuthenticationResult.WrongCredentials(ConfigurationFlag);
                    }

                    if (!response.IsSuccessStatusCode)
                    {
                        return AuthenticationResult.Unsuccessful(ConfigurationFlag);
                    }

                    var answer = JToken.Parse(await response.Content.ReadAsStringAsync());
                    return AuthenticationResult.Successful(answer.Value<string>("token"), credentials.Username, instance.Instance);
                }
            }
        }

        public Task<AuthenticationResult> RefreshTokenAsync(TokenRefreshDetails details, CancellationToken cancellationToken)
        {
            return AuthenticateAsync(details.Credentials, details.Instance, cancellationToken);
        }

        public async Task<LogoutResult> LogoutAsync(string authToken, ServerInstance instance, CancellationToken cancellationToken)
        {
            using (var request = Request(HttpMethod.Delete, instance, "/auth/" + authToken))
            using (var response = await _client.SendAsync(request, HttpCompletionOption.ResponseContentRead, cancellationToken))
            {
                return response.StatusCode == HttpStatusCode.NoContent ? LogoutResult.Successful(ConfigurationFlag) : LogoutResult.Unsuccessful(ConfigurationFlag);
            }
        }

        private static HttpRequestMessage Request(HttpMethod method, ServerInstance instance, string path)
        {
            var request = new HttpRequestMessage(method, instance.ApiUrl + path);
            request.Headers.Add("X-TP-APPLICATION-CODE", instance.ApiKey);
            return request;
        }
    }
}
