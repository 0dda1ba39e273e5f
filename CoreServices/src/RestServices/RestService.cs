/*
 * Wraps RestServiceBackend with typed JSON calls. The generic overload turns its body into a
 * JToken, the JToken overload turns that into text, and the string overload builds the relative
 * URI with its query and sends it with this instance's user. The backend throws on error statuses,
 * so these methods only read successful responses. Every call first checks one static
 * CancellationTokenSource. RefreshUsersToken is handed to a new backend so that, on a 401, it can
 * log in again and update the user this instance sends.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using CoreServices.Interfaces;
using CoreServices.PersistentSettings;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog;


namespace CoreServices.RestServices
{
    public class RestService
    {
        /// <summary>
        /// Backends are looked up here by application URL. A reused backend keeps the refresh
        /// callback and HttpClient it was built with.
        /// </summary>
        public static Dictionary<string, RestServiceBackend> ExternalServiceBackends = new Dictionary<string, RestServiceBackend>();
        private readonly ISecureStorageService _secureStorageService;

        private RestServiceBackend serviceBackend;

        /// <summary>
        /// Static, so cancelling it stops new calls from every RestService. Once it is cancelled,
        /// each call throws OperationCanceledException until a new source is assigned.
        /// </summary>
        public static CancellationTokenSource CancellationTokenSource { get; set; } = new CancellationTokenSource();
        /// <summary>
        /// Passed with every request; its Token becomes the Bearer header, and RefreshUsersToken
        /// replaces it.
        /// </summary>
        public RestUser user;

        public RestService(string applicationUrl, string applicationCode, ISSoAuthorization ssoAuthorization, HttpMessageHandler httpHandler = null)
        {
            _secureStorageService = IoC.Get<ISecureStorageService>();
            if (ExternalServiceBackends.ContainsKey(applicationUrl))
            {
                serviceBackend = ExternalServiceBackends[applicationUrl];
            }
            else
            {
                serviceBackend = new RestServiceBackend(applicationUrl, applicationCode, ssoAuthorization, _secureStorageService, RefreshUsersToken, httpHandler);
            }

            user = new RestUser();
        }

        public async Task<U> CallApiAsync<T, U>(string apiName, T body = default, HttpMethod method = null, IDictionary<string, string> parameters = null)
        {
            if (string.IsNullOrWhiteSpace(apiName))
            {
                throw new ArgumentNullException(nameof(apiName));
            }

            JToken parsedData = null;
            // A null body sends no content. Any other value goes through JToken.FromObject, so a
            // bool becomes a Boolean token, which is handled below.
            if (body != null)
            {
                parsedData = JToken.FromObject(body);
            }

            var result = await CallApiAsync(apiName, parsedData, method, parameters);

            // An empty or null result yields default(U) instead of a conversion error.
            if (String.IsNullOrEmpty(result?.ToString()))
            {
                return default(U);
            }

            return result.ToObject<U>();
        }

        public async Task<JToken> CallApiAsync(string apiName, JToken body = null, HttpMethod method = null, IDictionary<string, string> parameters = null)
        {
            if (string.IsNullOrWhiteSpace(apiName))
            {
                throw new ArgumentNullException(nameof(apiName));
            }

            string stringContent = null;
            if (body != null)
            {
                // Boolean tokens print as True or False, so they are lowercased to valid JSON. A
                // null token prints as empty text, hence the literal. Other tokens use ToString,
                // which gives indented JSON for objects and arrays and bare unquoted text for a
                // string token.
                switch (body.Type)
                {
                    case JTokenType.Boolean:
                        stringContent = body.ToString().ToLowerInvariant();
                        break;
                    case JTokenType.Null:
                        stringContent = "null";
                        break;
                    default:
                        stringContent = body.ToString();
                        break;
                }
            }

            var result = await CallApiAsync(apiName, stringContent, method, parameters);
            // The whole response text is parsed as JSON, so a success body that is not JSON throws
            // here.
            return JsonConvert.DeserializeObject<JToken>(result);
        }

        public async Task<HttpResponseMessage> CallApiForHttpResponseAsync(string apiName, string content, HttpMethod method, IDictionary<string, string> parameters = null)
        {
            if (CancellationTokenSource.IsCancellationRequested) throw new OperationCanceledException();

            var requestUri = CreateAPIUriString(apiName, parameters);
            // Unlike the string overload, method has no GET default here, and the response is
            // returned unread.
            var request = await serviceBackend.RequestAsync(method, requestUri, user, content, CancellationTokenSource.Token);

            return request;
        }

        public async Task<string> CallApiAsync(string apiName, string content, HttpMethod method, IDictionary<string, string> parameters)
        {
            if (CancellationTokenSource.IsCancellationRequested) throw new OperationCanceledException();

            var requestUri = CreateAPIUriString(apiName, parameters);

            var request = await serviceBackend.RequestAsync(method ?? HttpMethod.Get, requestUri, user, content, CancellationTokenSource.Token);
            var requestContent = await request.Content.ReadAsStringAsync();

            return requestContent;
        }

        /// <summary>
        /// Href goes to the backend as it is, without query parameters. The static source is only
        /// checked first; the send itself uses the caller's cancellationToken.
        /// </summary>
        public async Task<Stream> CallApiAsync(string href, HttpMethod method, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (CancellationTokenSource.IsCancellationRequested) throw new OperationCanceledException();

            var request = await serviceBackend.RequestAsync(href, method, user, cancellationToken);
            var requestContent = await request.Content.ReadAsStreamAsync();

            return requestContent;
        }

        public async Task<string> CallApiAsync(string apiName, Stream contentStream, string contentName, string contentPath, HttpMethod method, IDictionary<string, string> parameters)
        {
            if (CancellationTokenSource.IsCancellationRequested) throw new OperationCanceledException();

            var requestUri = CreateAPIUriString(apiName, parameters);

            // The stream is uploaded as one multipart part named contentName, and the backend
            // rebuilds the file name from contentPath's extension.
            var request = await serviceBackend.RequestAsync(method, requestUri, user, contentStream, contentName, contentPath, CancellationTokenSource.Token);
            var requestContent = await request.Content.ReadAsStringAsync();

            return requestContent;
        }

        public async Task<string> CallXWWWFormApiAsync(string apiName, List<KeyValuePair<string, string>> content, HttpMethod method, IDictionary<string, string> parameters, IDictionary<string, string> requestHeaders)
        {
            if (CancellationTokenSource.IsCancellationRequested) throw new OperationCanceledException();

            var requestUri = CreateAPIUriString(apiName, parameters);

            // The pairs are sent form-urlencoded, with requestHeaders added and the Bearer header
            // too when the user has a token.
            var request = await serviceBackend.RequestWithXWWWFormAsync(method, requestUri, user, content, requestHeaders, CancellationTokenSource.Token);
            var requestContent = await request.Content.ReadAsStringAsync();
            return requestContent;
        }

        public async Task<string> GetNewToken(string username, string password, bool loginWithToken)
        {
            LoginRequest request = new LoginRequest();
            request.username = username;
            request.password = password;
            request.rsa = loginWithToken ? "1" : "0";
            // This call goes to the auth path, so the backend rethrows a 401 instead of starting
            // another refresh. A reply without a token field throws a NullReferenceException.
            var json = await CallApiAsync<LoginRequest, JToken>("api/auth", request, HttpMethod.Post, null);
            return json["token"].ToString();
        }

        /// <summary>
        /// With no argument it logs in again from the stored username, password and token-login
        /// setting; with an argument it only adopts that token. Both update this instance's user,
        /// so later requests carry the new token.
        /// </summary>
        public async Task<string> RefreshUsersToken(string newToken = null)
        {
            if (newToken == null)
            {
                var username = await Settings.Get(SettingsDefinitions.current_username, StorageType.Databse);
                var password = await _secureStorageService.GetAsync(SecureStorageKeys.userPassword);
                var loginWithToken = (await Settings.Get(SettingsDefinitions.current_user_use_rsatoken, StorageType.Databse)) == "true";

                user.UserId = username;
                user.Token = await GetNewToken(username, password, loginWithToken);
                // Without single sign-on the refresh token's entry is a change marker: TryReauthorize
                // compares it before and after taking its lock to tell whether another caller has
                // already refreshed. With single sign-on it holds the provider's refresh token.
                await _secureStorageService.SetAsync(SecureStorageKeys.refreshToken, user.Token);
            }
            else
            {
                user.Token = newToken;
            }

            return user.Token;
        }

        private string CreateAPIUriString(string apiName, IDictionary<string, string> parameters = null)
        {
            var query = GetQueryString(parameters);
            if (!string.IsNullOrEmpty(query))
            {
                // Example: apiName "api/items" with q = "a b" and page = "2" gives "api/items?"
                // followed by q=a%20b and page=2 joined by &.
                return string.Format(CultureInfo.InvariantCulture, "{0}?{1}", apiName, query.TrimStart(new char[] { '?' }));
            }
            else
            {
                return apiName;
            }

        }

        private static string GetQueryString(IDictionary<string, string> parameters)
        {
            // Keys and values are escaped with EscapeDataString, so '&', '=' and '+' in them are
            // encoded and stay part of their key or value.
            var items = parameters?.Select(x => Uri.EscapeDataString(x.Key) + "=" + Uri.EscapeDataString(x.Value));
            // Null or empty parameters both give an empty query, so CreateAPIUriString returns
            // apiName unchanged.
            if (items != null)
            {
                return string.Join("&", items);
            }

            return string.Empty;
        }

    }

    /// <summary>
    /// Mutable and passed by reference to the backend on each call; the backend adds auth headers
    /// only when Token is non-empty.
    /// </summary>
    public class RestUser
    {
        public string UserId;
        public string Token;
    }
}
