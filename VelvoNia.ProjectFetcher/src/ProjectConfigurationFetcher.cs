/*
 * Looks up the single configuration document registered for a project on a backend filter
 * endpoint, then downloads the file that document points to and returns its text inside a
 * RawProjectConfiguration. FetchAsync builds the query from the server instance number, the
 * URL-encoded acronym and the lowercased application development name, and reads the listing's
 * meta total to choose Missing, TooManyConfigurations or the download. Both requests go through
 * CallBackendAsync, so they carry the same headers. Failures come back as result values rather
 * than exceptions: cancellation gives Canceled, and any other exception gives Unsuccessful or
 * NoInternet, depending on the network status at catch time.
 */
using System;
using System.Net;
using System.Net.Http;
using System.IO;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VelvoNia.Common;

namespace VelvoNia.ProjectFetcher
{
    /// <summary>
    /// Gets the configurations of project from the the configuration file from backend. 
    /// </summary>
    public sealed class ProjectConfigurationFetcher : IProjectConfigurationFetcher
    {
        /// <summary>
        /// Header name and value added to every request built by CallBackendAsync.
        /// </summary>
        private const string ApplicationCodeHeader = "X-TP-APPLICATION-CODE";
        private const string ApplicationCodeValue = "<APPLICATION_CODE>";
        /// <summary>
        /// Passed as the Basic scheme parameter exactly as written; no encoding is applied here.
        /// </summary>
        private const string RequestAuthenticationValue = "<BASIC_AUTH_CREDENTIALS>";
        /// <summary>
        /// Default listing endpoint, used when the QUALITY_CONFIGURATION_URL environment variable
        /// is not set; the query string is appended in either case.
        /// </summary>
        private const string BaseURL = "https://backend.example/services/api/projects/rest/filters/<FILTER_ID>/documents";

        private readonly IGetCurrentServerInstance _getCurrentServerInstance;
        private readonly IApplication _application;
        private readonly IHttpClient _client;
        private readonly INetworkStatus _networkStatus;

        /// <summary>
        /// Create a new instance of <see cref="ProjectConfigurationFetcher"/> class.
        /// </summary>
        public ProjectConfigurationFetcher(IGetCurrentServerInstance getCurrentServerInstance, IApplication application, IHttpClient client, INetworkStatus networkStatus)
        {
            _getCurrentServerInstance = getCurrentServerInstance;
            _application = application;
            _client = client;
            _networkStatus = networkStatus;
        }

        /// <inheritdoc />
        public async Task<ProjectConfigurationFetchResult> FetchAsync(ProjectAcronym acronym, CancellationToken cancellationToken)
        {
            try
            {
                Logger.Debug("Getting session instance");
                // The cancellation token is not passed here, so this call cannot be cancelled
                // through it.
                var currentServerInstance = await _getCurrentServerInstance.GetNumberAsync();
                // The filter expressions use %3A, an encoded colon. For example, instance "3",
                // acronym "A B" and development name "MyApp" give instance%3A3, project%3AA+B and
                // appmember%3Aappconfig_myapp, because WebUtility.UrlEncode turns a space into a
                // plus sign. An overriding URL must not carry its own query, since "?" is always
                // appended.
                var configsUrl = (Environment.GetEnvironmentVariable("QUALITY_CONFIGURATION_URL") ?? BaseURL) + $"?query_document_field_expr=instance%3A{currentServerInstance}&query_document_field_expr=project%3A{WebUtility.UrlEncode(acronym.Acronym)}&query_document_field_expr=appmember%3Aappconfig_{_application.DevelopmentName.ToLowerInvariant()}&fields_visible=configjson&embedded=1";

                Logger.Debug("Getting project configuration");
                using (var response = await CallBackendAsync(configsUrl, cancellationToken))
                {
                    // A non-success status skips the body and falls through to Unsuccessful
                    // without checking the network status.
                    if (response.IsSuccessStatusCode)
                    {
                        var contentStream = await response.Content.ReadAsStreamAsync();
                        using (var streamReader = new StreamReader(contentStream))
                        using (var jsonReader = new JsonTextReader(streamReader))
                        {
                            var serializer = new JsonSerializer();
                            var resultJson = serializer.Deserialize<JToken>(jsonReader);

                            // If meta or total is absent, this indexer chain throws, and the
                            // general catch maps the error to Unsuccessful or NoInternet.
                            var totalCount = resultJson["meta"]["total"].Value<int>();
                            if (totalCount == 0)
                            {
                                Logger.Warning("There is no configuration for this project.");
                                return ProjectConfigurationFetchResult.Missing();
                            }
                            if (totalCount > 1)
                            {
                                Logger.Warning("There is more than one configuration for this project.");
                                return ProjectConfigurationFetchResult.TooManyConfigurations();
                            }

                            // Get the project configuration URL
                            var configUrl = resultJson["documents"][0]["fields"][0]["value"][0]
                                                      ["document_file"]["href"]
                                                      .ToString();

                            // Check for cancellation request
                            cancellationToken.ThrowIfCancellationRequested();
                            // Read project configuration from the received URL.
                            var projectConfigJson = await ReadProjectConfigAsync(configUrl, cancellationToken);

                            // Return fetch result
                            return ProjectConfigurationFetchResult.Successful(new RawProjectConfiguration(acronym, projectConfigJson));
                        }
                    }
                }
                // Fetch failed
                Logger.Warning("Project configuration fetch failed");
                // Reached only when the listing request returned a non-success status.
                return ProjectConfigurationFetchResult.Unsuccessful();
            }
            catch (OperationCanceledException)
            {
                // Catches cancellation from either request and from the explicit
                // ThrowIfCancellationRequested check before the download.
                Logger.Warning("Project configuration fetch was canceled.");
                return ProjectConfigurationFetchResult.Canceled();
            }
            catch (Exception exception)
            {
                Logger.Error("Error while downloading project configuration", exception);
                // The network is checked only after the failure. Any exception thrown while
                // offline, even a parsing error, is reported as NoInternet.
                return _networkStatus.IsNetworkConnectionAvailable()
                    ? ProjectConfigurationFetchResult.Unsuccessful()
                    : ProjectConfigurationFetchResult.NoInternet();
            }
        }

        /// <summary>
        /// Creates a <see cref="HttpRequestMessage"/> and calls the backend.
        /// </summary>
        /// <param name="configsUrl">Url of the project configuration configs.</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>An <see cref="HttpRequestMessage"/> which contains the project configuration configs response from backend.</returns>
        private Task<HttpResponseMessage> CallBackendAsync(string configsUrl, CancellationToken cancellationToken)
        {
            // new Uri requires an absolute URL, so a relative document href throws here and ends
            // in FetchAsync's general catch.
            var requestMessage = new HttpRequestMessage(HttpMethod.Get, new Uri(configsUrl));
            requestMessage.Headers.Add(ApplicationCodeHeader, ApplicationCodeValue);
            requestMessage.Headers.Authorization = new AuthenticationHeaderValue("Basic", RequestAuthenticationValue);
            Logger.OneLine($"{requestMessage.Method} {requestMessage.RequestUri.OriginalString}");
            // ResponseContentRead makes the task complete only after the body has been buffered,
            // so later reads use data already received.
            return _client.SendAsync(requestMessage, HttpCompletionOption.ResponseContentRead, cancellationToken);
        }

        /// <summary>
        /// Reads the project configuration from the received configuration URL.
        /// </summary>
        /// <param name="configUrl">Url of the project configuration.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The project configuration as string.</returns>
        private async Task<string> ReadProjectConfigAsync(string configUrl, CancellationToken cancellationToken)
        {
            Logger.Debug("Fetching configuration file.");
            using (var response = await CallBackendAsync(configUrl, cancellationToken))
            {
                if (response.IsSuccessStatusCode)
                {
                    var contentStream = await response.Content.ReadAsStreamAsync();
                    using (var streamReader = new StreamReader(contentStream))
                    {
                        var content = await streamReader.ReadToEndAsync();
                        Logger.Debug("Project configuration:");
                        Logger.Debug(content);
                        return content;
                    }
                }
            }
            Logger.Warning("Could not read configuration file.");
            // Throwing here, instead of returning null, routes a failed file download into
            // FetchAsync's general catch, where it becomes Unsuccessful or NoInternet.
            throw new Exception("Could not read configuration file.");
        }
    }
}
