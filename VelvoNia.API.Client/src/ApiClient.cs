/*
 * Wraps an injected HTTP client so callers can send JSON requests to a VelvoNia API, upload files,
 * run Lua scripts and collect paged results. Every request goes through CreateHttpRequestMessage,
 * which turns relative paths into absolute ones under _apiUrl and adds the application, SSO,
 * bearer-token and serializer headers. On a 401 response each public method calls
 * TryReauthorizeAsync. If that refreshes _accesToken, the method calls itself again so a new
 * request carries the new token. Any other unexpected status logs a warning, reads the response
 * body and throws an ApiException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using VelvoNia.Authentication;
using VelvoNia.Common;
using VelvoNia.Common.Extensions;

namespace VelvoNia.API.Client
{
    public sealed class ApiClient : IApiClient
    {
        #region Data members

        private const string ApplicationCodeHeader = "X-TP-APPLICATION-CODE";
        private const string RequestAuthenticationHeader = "Authorization";
        private const string SSOHeader = "X-TP-OIDC-AUTH";
        private const string SerializerHeader = "X-TP-SERIALIZER";

        /// <summary>
        /// Static, so switching it changes the serializer header for every ApiClient instance in
        /// the process, including requests that are already being built.
        /// </summary>
        public static bool UseExperimentalSerializer = true;

        /// <summary>
        /// Default page size added to paged requests that do not set one themselves; it is kept as
        /// a string because it is put straight into the query text.
        /// </summary>
        private const string PageSize = "1000";
        private const string PageSizeQuery = "page_size=";
        private const string PageOffsetQuery = "page_offset=";

        private readonly string _apiUrl;
        private readonly string _applicationKey;
        /// <summary>
        /// Not readonly: TryReauthorizeAsync replaces it after a refresh, and
        /// AddInitialRequestHeaders reads it again for every new request.
        /// </summary>
        private string _accesToken;

        private readonly IHttpClient _httpClient;
        private readonly IRefreshAuthToken _refreshAuthToken;

        #endregion

        #region Constructor

        public ApiClient(string apiUrl, string applicationKey, string accessToken, IHttpClient httpClient, IRefreshAuthToken refreshAuthToken)
        {
            _apiUrl = apiUrl;
            _applicationKey = applicationKey;
            _accesToken = accessToken;

            _httpClient = httpClient;
            _refreshAuthToken = refreshAuthToken;
        }

        #endregion

        #region Public members

        /// <summary>
        /// Only 200 counts as success here. The response is not wrapped in using, so the returned
        /// stream stays open and the caller reads and disposes it.
        /// </summary>
        public async Task<Stream> RequestStreamAsync(HttpMethod httpMethod, Uri apiPath, System.Threading.CancellationToken cancellationToken, string contentJson = null, TimeSpan? customTimeout = null)
        {
            // Null and empty JSON both mean no body; the content is rebuilt from contentJson on
            // every retry because the first one is attached to the disposed request.
            var content = contentJson.IsNotNullOrEmpty() ? CreateHttpContentFromJson(contentJson) : null;
            using (var request = CreateHttpRequestMessage(httpMethod, apiPath, content))
            {
                request.SetTimeout(customTimeout);
                // ResponseHeadersRead returns once the headers arrive, so the body can still be
                // streamed to the caller rather than buffered first.
                var response = await _httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);

                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);

                    case HttpStatusCode.Unauthorized:
                        var reauthorized = await TryReauthorizeAsync(cancellationToken).ConfigureAwait(false);
                        if (reauthorized)
                        {
                            // The retry builds a fresh request, which picks up the token that
                            // TryReauthorizeAsync has just stored.
                            return await RequestStreamAsync(httpMethod, apiPath, cancellationToken, contentJson, customTimeout).ConfigureAwait(false);
                        }
                        break;
                }

                // Reached on any other status, or on a 401 when reauthorization failed.
                Logger.Warning($"Request was unsuccessful, Code: '{(int)response.StatusCode}', Uri: '{apiPath}'");
                var message = await GatherResponseBodyAsync(response.Content);
                throw NewApiException(httpMethod, apiPath, (int)response.StatusCode, message);
            }
        }

        /// <summary>
        /// Succeeds only when the status equals expectedResponse, for example 201 for a create
        /// call. The body is deserialized into T with Newtonsoft, and an empty or unreadable stream
        /// yields default(T).
        /// </summary>
        public async Task<T> RequestAsync<T>(HttpMethod httpMethod, HttpStatusCode expectedResponse, Uri apiPath, System.Threading.CancellationToken cancellationToken, string contentJson = null, TimeSpan? customTimeout = null)
        {
            var content = contentJson.IsNotNullOrEmpty() ? CreateHttpContentFromJson(contentJson) : null;
            using (var request = CreateHttpRequestMessage(httpMethod, apiPath, content))
            {
                request.SetTimeout(customTimeout);
                using (var response = await _httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false))
                {
                    if (response.StatusCode == expectedResponse)
                    {
                        var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
                        return StreamToObject<T>(stream);
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        var reauthorized = await TryReauthorizeAsync(cancellationToken).ConfigureAwait(false);
                        if (reauthorized)
                        {
                            // A refreshed token leads to one more full call with the same
                            // arguments, with the request and content built from scratch.
                            return await RequestAsync<T>(httpMethod, expectedResponse, apiPath, cancellationToken, contentJson, customTimeout).ConfigureAwait(false);
                        }
                    }

                    Logger.Warning($"Request was unsuccessful, Code: '{(int)response.StatusCode}', Uri: '{apiPath}'");
                    var message = await GatherResponseBodyAsync(response.Content);
                    throw NewApiException(httpMethod, apiPath, (int)response.StatusCode, message);
                }
            }
        }

        /// <summary>
        /// Shorthand for the overload that expects 200 OK.
        /// </summary>
        public Task<T> RequestAsync<T>(HttpMethod httpMethod, Uri apiPath, System.Threading.CancellationToken cancellationToken, string contentJson = null, TimeSpan? customTimeout = null)
        {
            return RequestAsync<T>(httpMethod, HttpStatusCode.OK, apiPath, cancellationToken, contentJson, customTimeout);
        }

        /// <summary>
        /// Posts the attachment as multipart form data to "/clipboard_files" under _apiUrl. It
        /// expects 201 Created, with a JSON body whose "location" field holds the absolute URI of
        /// the stored file.
        /// </summary>
        public async Task<Uri> UploadAsync(AttachmentData data, System.Threading.CancellationToken cancellationToken, TimeSpan? customTimeout = null)
        {
            var uri = new Uri(_apiUrl + "/clipboard_files", UriKind.Absolute);
            using (var httpContent = CreateHttpContentFromStream(data))
            {
                using (var request = CreateHttpRequestMessage(HttpMethod.Post, uri, httpContent))
                {
                    request.SetTimeout(customTimeout);
                    using (var response = await _httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false))
                    {
                        switch (response.StatusCode)
                        {
                            case HttpStatusCode.Created:
                                var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
                                // A body without "location" fails here instead of returning a URI.
                                var uriString = StreamToObject<JToken>(stream)["location"].Value<string>();
                                return new Uri(uriString, UriKind.Absolute);

                            case HttpStatusCode.Unauthorized:
                                var reauthorized = await TryReauthorizeAsync(cancellationToken).ConfigureAwait(false);
                                if (reauthorized)
                                {
                                    // The first attempt has already read the stream, so it is
                                    // rewound before the retry; a stream that cannot seek is sent
                                    // again from its current position.
                                    if (data.Content.CanSeek)
                                    {
                                        data.Content.Position = 0;
                                    }
                                    return await UploadAsync(data, cancellationToken, customTimeout).ConfigureAwait(false);
                                }
                                break;
                        }

                        Logger.Warning($"Request was unsuccessful, Code: '{(int)response.StatusCode}', Uri: '{uri}'");
                        var message = await GatherResponseBodyAsync(response.Content);
                        throw NewApiException(HttpMethod.Post, uri, (int)response.StatusCode, message);
                    }
                }
            }
        }

        /// <summary>
        /// The file goes under the quoted form field name "Filedata", with the quoted file name. A
        /// null or empty MIME type is sent as application/octet-stream.
        /// </summary>
        private HttpContent CreateHttpContentFromStream(AttachmentData data)
        {
            var httpContent = new StreamContent(data.Content);
            httpContent.Headers.Add("Content-Type", data.MimeType.IsNotNullOrEmpty() ? data.MimeType : "application/octet-stream");

            var content = new MultipartFormDataContent
            {
                { httpContent, "\"Filedata\"", "\"" + data.Name + "\"" }
            };
            return content;
        }

        /// <summary>
        /// Posts the script, turned into JSON by LuaRequestParser, to "/instance/script_run" and
        /// returns the parsed JSON reply on 200.
        /// </summary>
        public async Task<JToken> RequestLuaScriptAsync(ILuaRequest luaRequest, System.Threading.CancellationToken cancellationToken, TimeSpan? customTimeout = null)
        {
            var uri = new Uri(_apiUrl + "/instance/script_run");
            var contentJson = LuaRequestParser.ParseToJson(luaRequest);
            using (var request = CreateHttpRequestMessage(HttpMethod.Post, uri, CreateHttpContentFromJson(contentJson)))
            {
                request.SetTimeout(customTimeout);

                Logger.Debug("Executing Lua script: " + luaRequest.Name);
                using (var response = await _httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false))
                {
                    switch (response.StatusCode)
                    {
                        case HttpStatusCode.OK:
                            var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
                            return StreamToObject<JToken>(stream);

                        case HttpStatusCode.Unauthorized:
                            var reauthorized = await TryReauthorizeAsync(cancellationToken).ConfigureAwait(false);
                            if (reauthorized)
                            {
                                return await RequestLuaScriptAsync(luaRequest, cancellationToken, customTimeout);
                            }
                            break;
                    }

                    Logger.Warning($"Request was unsuccessful, Code: '{(int)response.StatusCode}', Uri: '{uri}'");
                    var message = await GatherResponseBodyAsync(response.Content);
                    throw NewApiException(HttpMethod.Post, uri, (int)response.StatusCode, message);
                }
            }
        }

        /// <summary>
        /// Follows pages until the server marks one as last and gathers the array named
        /// jsonObjectName from each page into one list. Every page goes through RequestAsync, so
        /// each page also gets the 401 retry.
        /// </summary>
        public async Task<List<JToken>> RequestAllAsync(Uri apiPath, string jsonObjectName, System.Threading.CancellationToken cancellationToken, IProgress progress = null, string contentJson = null, TimeSpan? customTimeout = null)
        {
            var uriWithPage = AddPageSizeIfThereIsNone(apiPath);
            var objects = new List<JToken>();
            while (uriWithPage != null)
            {
                // Checked once per page, so cancelling stops the loop between requests as well as
                // during them.
                cancellationToken.ThrowIfCancellationRequested();

                var result = await RequestAsync<JToken>(HttpMethod.Get, uriWithPage, cancellationToken, contentJson, customTimeout).ConfigureAwait(false);
                // ProcessPage returns null after the last page, which ends the loop.
                uriWithPage = ProcessPage(uriWithPage, result, objects, jsonObjectName, progress);
            }
            return objects;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Failures while reading the body are logged and turned into an empty string, so building
        /// the ApiException for a failed request never throws in its place.
        /// </summary>
        private async Task<string> GatherResponseBodyAsync(HttpContent responseContent)
        {
            try
            {
                return await responseContent.ReadAsStringAsync().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Logger.Error("Error while getting response body", e);
            }

            return string.Empty;
        }

        /// <summary>
        /// Adds the default page size, joining it with "?" or "&amp;" as needed: "tasks" becomes
        /// "tasks?page_size=1000", and "tasks?x=1" becomes "tasks?x=1&amp;page_size=1000". Any URI
        /// that already contains the text "page_size" anywhere is returned unchanged, and the
        /// result keeps the input's absolute or relative kind.
        /// </summary>
        private Uri AddPageSizeIfThereIsNone(Uri uri)
        {
            if (uri.OriginalString.Contains("page_size"))
            {
                return uri;
            }

            if (uri.OriginalString.Contains("?"))
            {
                var updatedPath = uri.OriginalString + "&page_size=" + PageSize;
                if (uri.IsAbsoluteUri)
                {
                    return new Uri(updatedPath);
                }
                return new Uri(updatedPath, UriKind.Relative);
            }

            var generatedPath = uri.OriginalString + "?page_size=" + PageSize;

            if (uri.IsAbsoluteUri)
            {
                return new Uri(generatedPath);
            }
            return new Uri(generatedPath, UriKind.Relative);
        }

        /// <summary>
        /// Adds the page's items to fetchedObjects and advances progress by the page's
        /// meta.page_size. It returns null when meta.last_page is "1" and otherwise the URI of the
        /// next page. A page without "meta" or those fields throws.
        /// </summary>
        private Uri ProcessPage(Uri uriToUpdate, JToken currentPage, List<JToken> fetchedObjects, string jsonObjectName, IProgress progress)
        {
            fetchedObjects.AddRange(currentPage[jsonObjectName]);

            progress?.ProgressXSteps(int.Parse(currentPage["meta"]["page_size"].Value<string>()));
            if (currentPage["meta"]["last_page"].Value<string>().Is("1"))
            {
                return null;
            }

            return GenerateNextUri(uriToUpdate);
        }

        /// <summary>
        /// Moves page_offset forward by page_size. A relative URI is first made absolute, so the
        /// result is always absolute.
        /// </summary>
        private Uri GenerateNextUri(Uri uriToUpdate)
        {
            var absoluteUri = uriToUpdate;
            if (!absoluteUri.IsAbsoluteUri)
            {
                absoluteUri = ToAbsolute(absoluteUri);
            }

            // Needs a non-empty query; URIs coming through RequestAllAsync always have one because
            // AddPageSizeIfThereIsNone added page_size.
            var query = absoluteUri.Query.Substring(1).Split('&');
            int? pageSize = -1;
            int? pageOffset = -1;
            foreach (var param in query)
            {
                if (param.StartsWith(PageSizeQuery))
                {
                    pageSize = int.Parse(param.Substring(PageSizeQuery.Length));
                }
                else if (param.StartsWith(PageOffsetQuery))
                {
                    pageOffset = int.Parse(param.Substring(PageOffsetQuery.Length));
                }
            }

            // Without page_size the next offset cannot be computed, so the URI is rejected.
            if (pageSize == -1)
            {
                throw new UriFormatException($"Uri needs to contain page_size");
            }

            string uriString = absoluteUri.OriginalString;
            // With "?page_size=1000&page_offset=2000" the offset text is replaced, giving
            // "page_offset=3000". With only "?page_size=1000", "&page_offset=1000" is appended.
            if (pageOffset != -1)
            {
                uriString = uriString.Replace($"{PageOffsetQuery}{pageOffset}", $"{PageOffsetQuery}{pageOffset + pageSize}");
            }
            else if (absoluteUri.Query[0] == '?')
            {
                uriString += $"&{PageOffsetQuery}{pageSize}";
            }

            return new Uri(uriString, absoluteUri.IsAbsoluteUri ? UriKind.Absolute : UriKind.Relative);
        }

        /// <summary>
        /// Asks the refresh service for a new token based on the current one. It returns true only
        /// when the refresh succeeds, and reports exceptions as false so that callers fall through
        /// to throwing ApiException.
        /// </summary>
        private async Task<bool> TryReauthorizeAsync(System.Threading.CancellationToken cancellationToken)
        {
            try
            {
                Logger.Debug("Trying to reauthorize");
                var result = await _refreshAuthToken.RefreshTokenAsync(_accesToken, cancellationToken).ConfigureAwait(false);
                if (result.Status == RefreshStatus.Successful)
                {
                    Logger.Debug("reauthorize successful");
                    // Stored before returning so the retried request's Authorization header
                    // carries the new token.
                    _accesToken = result.Token;
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                Logger.Error("Unable to reauthorize ", e);
                return false;
            }
        }

        private ApiException NewApiException(HttpMethod method, Uri uri, int statusCode, string content)
        {
            return new ApiException(method, uri, statusCode, content);
        }

        /// <summary>
        /// A URI that cannot be made absolute surfaces as an ApiException with no status code,
        /// which stays 0, rather than as a UriFormatException.
        /// </summary>
        private HttpRequestMessage CreateHttpRequestMessage(HttpMethod method, Uri apiPath, HttpContent content = null)
        {
            HttpRequestMessage apiRequest = new HttpRequestMessage();

            try
            {
                if (apiPath.IsAbsoluteUri)
                {
                    apiRequest.RequestUri = apiPath;
                }
                else
                {
                    apiRequest.RequestUri = ToAbsolute(apiPath);
                }

                Logger.OneLine($"{method} {apiRequest.RequestUri.OriginalString}");
            }
            catch (UriFormatException e)
            {
                throw new ApiException(method, apiPath, "Url wrongly formatted", e);
            }

            apiRequest.Method = method;
            // Every request is sent as HTTP/1.1, whatever the handler's default is.
            apiRequest.Version = new Version("1.1");

            AddInitialRequestHeaders(apiRequest);

            if (content != null)
            {
                apiRequest.Content = content;
            }

            return apiRequest;
        }

        private Uri ToAbsolute(Uri apiPath)
        {
            var absolutePath = apiPath.OriginalString;
            // What counts as the common part is decided by the LongestSubstring extension; the
            // checks below use it only when it sits at the end of _apiUrl and the start of the
            // path.
            var commonPart = _apiUrl.LongestSubstring(absolutePath);
            if (commonPart.IsNotNullOrEmpty() && _apiUrl.EndsWith(commonPart) && absolutePath.StartsWith(commonPart))
            {
                absolutePath = absolutePath.Substring(commonPart.Length);
            }

            // Both sides have a slash, so the trailing one is dropped from _apiUrl.
            if (_apiUrl.EndsWith("/") && absolutePath.StartsWith("/"))
            {
                var apiPartWithoutSlash = string.Join("", _apiUrl.Take(_apiUrl.Length - 1));
                return new Uri(apiPartWithoutSlash + absolutePath);
            }
            if ((_apiUrl.EndsWith("/") && !absolutePath.StartsWith("/")) || (!_apiUrl.EndsWith("/") && (absolutePath.StartsWith("/"))))
            {
                return new Uri(_apiUrl + absolutePath);
            }
            return new Uri(string.Join("/", _apiUrl, absolutePath));
        }

        /// <summary>
        /// Null gives no content. Every body is sent as UTF-8 application/json.
        /// </summary>
        private HttpContent CreateHttpContentFromJson(string content)
        {
            HttpContent httpContent = null;
            if (content != null)
            {
                httpContent = new StringContent(content, Encoding.UTF8, "application/json");
            }
            return httpContent;
        }

        /// <summary>
        /// Returns default(T) for a null or unreadable stream. The readers dispose the stream once
        /// deserialization finishes.
        /// </summary>
        private T StreamToObject<T>(Stream stream)
        {
            if (stream == null || !stream.CanRead)
            {
                return default(T);
            }

            using (var sr = new StreamReader(stream))
            using (var reader = new JsonTextReader(sr))
            {
                var serializer = new JsonSerializer();
                return serializer.Deserialize<T>(reader);
            }
        }

        /// <summary>
        /// Returns null for a null stream; otherwise reads it to the end and disposes it.
        /// </summary>
        private async Task<string> StreamToStringAsync(Stream stream)
        {
            string content = null;

            if (stream == null)
            {
                return content;
            }

            using (var sr = new StreamReader(stream))
            {
                content = await sr.ReadToEndAsync();
            }

            return content;
        }

        /// <summary>
        /// Called for every request, so each one carries the current token and the current value of
        /// UseExperimentalSerializer.
        /// </summary>
        private void AddInitialRequestHeaders(HttpRequestMessage request)
        {
            request.Headers.Add(ApplicationCodeHeader, _applicationKey);
            request.Headers.Add(SSOHeader, "1");

            string bearer = "Bearer " + _accesToken;
            request.Headers.Add(RequestAuthenticationHeader, bearer);

            if (UseExperimentalSerializer)
            {
                request.Headers.Add(SerializerHeader, "TURBO");
            }
        }

        #endregion
    }
}
