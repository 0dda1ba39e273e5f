/*
 * Builds HTTP requests against one application base URI and sends them through one HttpClient.
 * Each public RequestAsync overload prepares its own content: a JSON string, a multipart file,
 * form fields, or none. CreateHttpRequestMessage then resolves the path and adds headers, and
 * SendRequestAsync sends the message, turning failures into exceptions through
 * ThrowInvalidResponse. On an UnauthorizedException, TryReauthorize gets a new token under a lock
 * shared by all backends and writes it onto _lastRequest. ResendWithRefreshedToken then sends a
 * clone carrying that header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CoreServices.Controllers;
using CoreServices.Interfaces;
using CoreServices.Interfaces.Exception;
using CoreServices.PersistentSettings;
using CoreServices.Utils;
using Newtonsoft.Json.Linq;
using Serilog;
using VelvoNia.Common;


namespace CoreServices.RestServices
{
    /// <summary>
    /// Owns the HttpClient and adds the auth, single sign-on and application code headers. It turns
    /// error replies into exceptions and, on 401, logs in again and resends the failed request once
    /// per failure.
    /// </summary>
    public class RestServiceBackend
    {
        private const string ApplicationCodeHeader = "X-TP-APPLICATION-CODE";
        private const string RequestAuthenticationHeader = "Authorization";
        private const string SSOHeader = "X-TP-OIDC-AUTH";
        /// <summary>
        /// Matched as a substring of the request path: any path containing it counts as a login
        /// call, which is neither recorded in _lastRequest nor reauthorized on 401.
        /// </summary>
        private const string AuthPath = "api/auth";

        private readonly ISSoAuthorization _ssoAuthorization;
        private readonly ISecureStorageService _secureStorageService;

        public string applicationUri;
        private string applicationCode;
        private HttpClient httpClient;
        /// <summary>
        /// Given null, it performs a full login and returns the new token; given a token, it adopts
        /// it. Either way the token lands on the RestUser of the service that created this backend.
        /// </summary>
        private Func<string, Task<string>> _refreshUsersToken;

        /// <summary>
        /// The last non-auth request, which a token refresh gives the new Authorization header that
        /// the resend copies. It is per backend, not per call, so concurrent calls can overwrite
        /// each other's entry.
        /// </summary>
        private HttpRequestMessage _lastRequest;
        /// <summary>
        /// Static, so only one reauthorization runs at a time across every backend. SemaphoreSlim
        /// is not reentrant, so a holder must not wait on it again.
        /// </summary>
        private static readonly SemaphoreSlim AuthorizationLock = new SemaphoreSlim(1,1);

        public RestServiceBackend(string applicationUri, string applicationCode, ISSoAuthorization ssoAuthorization, ISecureStorageService secureStorageService, Func<string, Task<string>> refreshUsersToken, HttpMessageHandler httpHandler = null)
        {
            _ssoAuthorization = ssoAuthorization;
            _secureStorageService = secureStorageService;

            this.applicationUri = applicationUri;
            this.applicationCode = applicationCode;
            // A supplied handler replaces the default HttpClientHandler, so sends can be
            // intercepted without a network.
            httpClient = httpHandler != null
                ? new HttpClient(httpHandler)
                : new HttpClient(new HttpClientHandler());

            // When the 300 seconds run out, SendAsync throws a TaskCanceledException, which skips
            // the status handling.
            httpClient.Timeout = TimeSpan.FromSeconds(300);

            _refreshUsersToken = refreshUsersToken;
        }

        public async Task<HttpResponseMessage> RequestAsync(HttpMethod method, string uriPathAndQuery, RestUser user, string content, CancellationToken cancellationToken = default(CancellationToken))
        {
            var requestHeaders = new Dictionary<string, string>();
            return await RequestAsync(method, uriPathAndQuery, user, content, requestHeaders, cancellationToken);
        }
        public async Task<HttpResponseMessage> RequestAsync(HttpMethod method, string uriPathAndQuery, RestUser user, string content, IDictionary<string, string> requestHeaders, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only this overload rejects null headers; the form and href overloads pass null on,
            // and CreateHttpRequestMessage skips it.
            if (requestHeaders == null) throw new Exception("No request headers provided");
            var requestMessageContent = CreateHttpStringJsonContent(content);
            var httpRequestMessage = CreateHttpRequestMessage(method, uriPathAndQuery, requestHeaders, requestMessageContent, user);
            return await SendRequestAsync(httpClient, httpRequestMessage, false, cancellationToken);

        }

        public async Task<HttpResponseMessage> RequestAsync(HttpMethod method, string uriPathAndQuery, RestUser user, Stream contentStream, string contentName, string contentPath, CancellationToken cancellationToken = default(CancellationToken))
        {
            var requestHeaders = new Dictionary<string, string>();
            var requestMessageContent = CreateHttpMultipartContent(contentStream, contentName, contentPath);
            var httpRequestMessage = CreateHttpRequestMessage(method, uriPathAndQuery, requestHeaders, requestMessageContent, user);

            return await SendRequestAsync(httpClient, httpRequestMessage, false, cancellationToken);
        }

        public async Task<HttpResponseMessage> RequestWithXWWWFormAsync(HttpMethod method, string uriPathAndQuery, RestUser user, List<KeyValuePair<string, string>> content, IDictionary<string, string> requestHeaders, CancellationToken cancellationToken = default(CancellationToken))
        {
            var requestMessageContent = new FormUrlEncodedContent(content);
            var httpRequestMessage = CreateHttpRequestMessage(method, uriPathAndQuery, requestHeaders, requestMessageContent, user);
            return await SendRequestAsync(httpClient, httpRequestMessage, false, cancellationToken);

        }

        public async Task<HttpResponseMessage> RequestAsync(string href, HttpMethod method, RestUser user, CancellationToken cancellationToken = default(CancellationToken))
        {
            // With no headers and no content, only the auth and application code headers are
            // added. Because href is resolved against the base URI, an absolute href replaces the
            // base.
            var httpRequestMessage = CreateHttpRequestMessage(method, href, null, null, user);
            return await SendRequestAsync(httpClient, httpRequestMessage, false, cancellationToken);

        }

        /// <summary>
        /// The message is sent as given, with no headers added, but it still goes through error
        /// handling and reauthorization.
        /// </summary>
        public async Task<HttpResponseMessage> RequestAsync(HttpRequestMessage request, CancellationToken cancellationToken = default(CancellationToken))
        {
            return await SendRequestAsync(httpClient, request, false, cancellationToken);
        }

        private HttpContent CreateHttpStringJsonContent(string content)
        {
            HttpContent httpContent = null;
            // Null content means no body; an empty string still sends an empty JSON body.
            if (content != null)
            {
                httpContent = new StringContent(content, Encoding.UTF8, "application/json");
            }
            return httpContent;
        }

        private HttpContent CreateHttpMultipartContent(Stream contentStream, string name, string fileName)
        {
            var httpContent = new MultipartFormDataContent();

            byte[] bytes;
            // The stream is read from its current position into memory, so the whole upload is
            // held as one byte array.
            using (var memoryStream = new MemoryStream())
            {
                contentStream.CopyTo(memoryStream);
                bytes = memoryStream.ToArray();
            }

            System.Net.Http.ByteArrayContent item = new ByteArrayContent(bytes);
            string mediaType = "application/octet-stream";
            string extension = Path.GetExtension(fileName);
            // The caller's file name is dropped except for its extension and replaced by the clock
            // ticks. For example, "Scan.PDF" becomes "<ticks>.PDF", and the pdf branch below turns
            // it into "<ticks>.pdf" with application/pdf.
            fileName = $"{DateTime.Now.Ticks}{extension}";
            // Case is ignored, and both .jpg and .jpeg end as .jpg with image/jpeg. Any other
            // extension, or none, keeps the ticks name and application/octet-stream.
            if (fileName.Contains(".jpg", StringComparison.OrdinalIgnoreCase) || fileName.Contains(".jpeg", StringComparison.OrdinalIgnoreCase))
            {
                mediaType = "image/jpeg";
                fileName = $"{DateTime.Now.Ticks}.jpg";
            }
            else if (fileName.Contains(".png", StringComparison.OrdinalIgnoreCase))
            {
                mediaType = "image/png";
                fileName = $"{DateTime.Now.Ticks}.png";
            }
            else if (fileName.Contains(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                mediaType = "application/pdf";
                fileName = $"{DateTime.Now.Ticks}.pdf";
            }

            item.Headers.ContentType = MediaTypeHeaderValue.Parse(mediaType);
            // Name and file name are quoted by hand for the Content-Disposition header.
            httpContent.Add(item, "\"" + name + "\"", "\"" + fileName + "\"");

            return httpContent;
        }

        private HttpRequestMessage CreateHttpRequestMessage(HttpMethod method, string uriPathAndQuery, IDictionary<string, string> requestHeaders, HttpContent content, RestUser user)
        {
            var httpRequestMessage = new HttpRequestMessage();
            // Resolution follows Uri rules. A base ending in "/app/" plus "api/items" gives
            // "/app/api/items", a base ending in "/app" gives "/api/items", and an absolute path
            // or URI replaces the base path or the whole base.
            httpRequestMessage.RequestUri = new Uri(new Uri(applicationUri), uriPathAndQuery);
            httpRequestMessage.Method = method;
            if (requestHeaders != null)
            {
                foreach (var kvp in requestHeaders)
                {
                    // Headers.Add validates names, so passing a content header such as
                    // Content-Type here throws instead of setting it.
                    httpRequestMessage.Headers.Add(kvp.Key, kvp.Value);
                }
            }
            // A token adds both the Bearer header and the SSO flag, whatever the authorization
            // type; without a token the request goes out with neither.
            if (!string.IsNullOrEmpty(user?.Token))
            {
                httpRequestMessage.Headers.Add(SSOHeader, "1");
                httpRequestMessage.Headers.Add(RequestAuthenticationHeader, "Bearer " + user.Token);
            }
            if (!string.IsNullOrEmpty(applicationCode))
            {
                httpRequestMessage.Headers.Add(ApplicationCodeHeader, applicationCode);
            }
            httpRequestMessage.Version = new Version("1.1");

            if (content != null)
            {
                httpRequestMessage.Content = content;
            }

            return httpRequestMessage;
        }

        /// <summary>
        /// Returns a response only if the status was a success, on the first send or after one
        /// reauthorized resend; every other outcome is an exception. When ensureResponseContent is
        /// set, the reply must also have a body.
        /// </summary>
        protected virtual async Task<HttpResponseMessage> SendRequestAsync(HttpClient client, HttpRequestMessage request, bool ensureResponseContent, CancellationToken cancellationToken)
        {
            // Login calls are not recorded, so a re-login does not replace the request whose
            // header the refreshed token goes on.
            if (!request.RequestUri.AbsolutePath.Contains(AuthPath))
            {
                _lastRequest = request;
            }

            Logger.OneLine($"{request.Method} {request.RequestUri}");
            // A network failure or timeout throws from here and never reaches the status handling
            // below.
            var response = await Task.Run(() => client.SendAsync(request, cancellationToken));

            if (!response.IsSuccessStatusCode)
            {
                try
                {
                    // ThrowInvalidResponse always throws. Only UnauthorizedException is caught
                    // here, so every other error reaches the caller unchanged.
                    await ThrowInvalidResponse(request, response);
                }
                catch (UnauthorizedException ex)
                {
                    // A 401 on a login call is rethrown at once. This also stops a refresh's own
                    // login from waiting on the lock its caller already holds.
                    if (request.RequestUri.AbsolutePath.Contains(AuthPath)) throw;

                    var success = await TryReauthorize();
                    if (!success)
                    {
                        Logger.Error($"Exception thrown with message: {ex.Message} for request: {request.RequestUri}", ex);
                        throw;
                    }
                    // The request is cloned because an HttpRequestMessage cannot be sent twice.
                    // The resend does not go back through this method, so a second 401 is thrown
                    // without another reauthorization attempt.
                    response = await ResendWithRefreshedToken(request, cancellationToken);
                }
            }

            // With ensureResponseContent, a reply whose reason phrase is "No Content" throws
            // NoContentException carrying the response headers.
            if(response.ReasonPhrase == "No Content" && ensureResponseContent)
            {
                throw new NoContentException(BaseController.GetTranslation("noContentResponse"))
                {
                    Headers = response.Headers
                };
            }

            // A missing body also throws, as does a Content-Length that is absent or zero, since a
            // null length fails the > 0 test.
            if (ensureResponseContent && ((response.Content == null) || (!(response.Content.Headers.ContentLength > 0))))
            {
                throw new Exception(string.Format(BaseController.GetTranslation("unexpectedResponse"), request, response));
            }

            return response;
        }

        /// <summary>
        /// Always throws: UnauthorizedException for 401, RequestException for 400, and otherwise a
        /// plain Exception whose message is chosen below.
        /// </summary>
        private async Task ThrowInvalidResponse(HttpRequestMessage request, HttpResponseMessage response)
        {
            string responseString = null;
            if (response.Content != null)
            {
                responseString = await response.Content.ReadAsStringAsync();
            }

            string error = null;
            switch (response.StatusCode)
            {
                // Only 500 to 505 get the server-unavailable text; other 5xx codes, such as 507,
                // fall through to reading the body.
                case (HttpStatusCode)500:
                case (HttpStatusCode)501:
                case (HttpStatusCode)502:
                case (HttpStatusCode)503:
                case (HttpStatusCode)504:
                case (HttpStatusCode)505:
                    error = BaseController.GetTranslation("serverUnavailable");
                    break;
                case HttpStatusCode.Unauthorized:
                    error = ReadReasonPhrase(response);
                    // The reason phrase becomes the message, and SendRequestAsync catches this
                    // type to reauthorize.
                    throw new UnauthorizedException(error);
                case HttpStatusCode.NotFound:
                    error = ReadReasonPhrase(response);
                    break;
                case HttpStatusCode.BadRequest:
                    // The body is logged and passed to SendSingleLogToDatadogAsync. The exception
                    // carries only a translated message, not the body.
                    if (responseString.IsNotNullOrEmpty())
                    {
                        Logger.Warning(responseString);
                        await Logger.SendSingleLogToDatadogAsync($"Error for {request.RequestUri}:\n{responseString}");
                    }

                    throw new RequestException(BaseController.GetTranslation("badResponse"), response.StatusCode);
                case HttpStatusCode.PaymentRequired:
                case HttpStatusCode.Forbidden:
                    // 402 and 403 leave error null, so their message comes from the body like any
                    // unlisted code.
                    break;
            }

            if (error == null)
            {
                if (!response.IsSuccessStatusCode)
                {
                    if (responseString != null)
                    {
                        JToken jResponse = null;

                        try
                        {
                            // If the body is not JSON, Parse throws and jResponse stays null for
                            // the text fallback below.
                            jResponse = JToken.Parse(responseString);
                        }
                        catch
                        {
                            /*
                             * Response is not JSON
                             */
                        }

                        if (jResponse != null)
                        {
                            if (jResponse.Type == JTokenType.String)
                            {
                                error = jResponse.ToString();
                            }
                            else if (jResponse.Type == JTokenType.Object)
                            {
                                // For an object body, "error" is used if it is a string, otherwise
                                // "description" if it is a string. Example: an object with error
                                // {"code":7} and description "Expired" gives "Expired".
                                JToken jToken = jResponse["error"];
                                if (jToken?.Type == JTokenType.String)
                                {
                                    error = (string)jToken;
                                }
                                else
                                {
                                    JToken jToken2 = jResponse["description"];
                                    if (jToken2?.Type == JTokenType.String)
                                    {
                                        error = (string)jToken2;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A non-JSON body is used as it is only when its content type contains
                            // "text". JSON arrays, numbers and other shapes get the generic
                            // message.
                            if (response.Content.Headers.ContentType?.MediaType != null && response.Content.Headers.ContentType.MediaType.Contains("text"))
                            {
                                error = responseString;
                            }
                        }
                    }

                    // Whitespace-only results, such as an empty JSON string, are replaced by the
                    // generic translation.
                    if (string.IsNullOrWhiteSpace(error))
                    {
                        error = BaseController.GetTranslation("requestCouldNotBeCompleted");
                    }
                }
                else
                {
                    error = BaseController.GetTranslation("requestCouldNotBeCompleted");
                }
            }

            throw new Exception(error);
        }

        /// <summary>
        /// Returns true when the caller should resend: either the stored refresh token changed
        /// while this caller waited, or a new token was obtained and written onto _lastRequest.
        /// Every failure is logged and returns false.
        /// </summary>
        private async Task<Boolean> TryReauthorize()
        {
            var locked = false;
            try
            {
                // The entry is read before waiting on the lock and again after it. If the two
                // reads differ, the entry was rewritten meanwhile, as the Enterprise path's login
                // does.
                string currentToken = await _secureStorageService.GetAsync(SecureStorageKeys.refreshToken);
                await AuthorizationLock.WaitAsync();
                locked = true;
                var lastToken = await _secureStorageService.GetAsync(SecureStorageKeys.refreshToken);

                if (currentToken.IsNot(lastToken))
                {
                    return true;
                }

                string tempAuthorizationType = await Settings.Get(SettingsDefinitions.authorization_type, StorageType.Databse);
                // The setting must hold an enum member name; an unknown or missing value makes
                // Enum.Parse throw, and the general catch turns that into false.
                var authorizationType = (AuthorizationType)Enum.Parse(typeof(AuthorizationType), tempAuthorizationType);

                switch (authorizationType)
                {
                    case AuthorizationType.Enterprise:
                        // A null argument makes the callback log in again with stored credentials.
                        // The returned token replaces the Authorization header of the last
                        // recorded request.
                        var newEnterpriseToken = await _refreshUsersToken(null);
                        _lastRequest.Headers.Remove(RequestAuthenticationHeader);
                        _lastRequest.Headers.Add(RequestAuthenticationHeader, "Bearer " + newEnterpriseToken);
                        return true;
                    case AuthorizationType.Sso:
                        // The provider gets the stored refresh token and returns an identity
                        // token, which becomes both the user's token and the Bearer value.
                        string usersIdentityToken = await _ssoAuthorization.TryReauthorize(await _secureStorageService.GetAsync(SecureStorageKeys.refreshToken));
                        await _refreshUsersToken(usersIdentityToken);
                        _lastRequest.Headers.Remove(RequestAuthenticationHeader);
                        _lastRequest.Headers.Add(RequestAuthenticationHeader, "Bearer " + usersIdentityToken);

                        if (!_lastRequest.Headers.Contains(SSOHeader))
                        {
                            _lastRequest.Headers.Add(SSOHeader, "1");
                        }

                        return true;
                    default:
                        // Any other member ends in the first catch below.
                        throw new AuthorizationTypeNotSpecifiedException();
                }
            }
            catch (AuthorizationTypeNotSpecifiedException ex)
            {
                Logger.Error("AuthorizationType entry in settings is not filled properly", ex);
                return false;
            }
            catch (SSOAuthorizationException ex)
            {
                Logger.Error("Cannot authorize using user's data and refresh token", ex);
                return false;
            }
            catch (Exception ex)
            {
                Logger.Error("Error during authentication", ex);
                return false;
            }
            finally
            {
                // If the first storage read threw, the lock was never taken and must not be
                // released.
                if (locked)
                {
                    AuthorizationLock.Release();
                }
            }
        }

        /// <summary>
        /// Sends a clone of the failed request with the Authorization header copied from
        /// _lastRequest, adding the SSO flag if _lastRequest has it. A failing resend is turned
        /// into an exception the same way; a success goes back to SendRequestAsync's content
        /// checks.
        /// </summary>
        private async Task<HttpResponseMessage> ResendWithRefreshedToken(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var clonedRequest = await request.CloneAsync();
            clonedRequest.Headers.Authorization = _lastRequest.Headers.Authorization;
            if (_lastRequest.Headers.Contains(SSOHeader) && !clonedRequest.Headers.Contains(SSOHeader))
            {
                clonedRequest.Headers.Add(SSOHeader, "1");
            }
            Logger.OneLine($"{clonedRequest.Method} {clonedRequest.RequestUri}");
            var response = await Task.Run(() => httpClient.SendAsync(clonedRequest, cancellationToken));
            if (!response.IsSuccessStatusCode)
            {
                await ThrowInvalidResponse(clonedRequest, response);
            }
            return response;
        }

        /// <summary>
        /// Gives the message for 401 and 404 replies.
        /// </summary>
        private static string ReadReasonPhrase(HttpResponseMessage response)
        {
            return response.ReasonPhrase;
        }
    }
}
