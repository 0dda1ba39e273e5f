/*
 * Downloads the list of server instances for the running application over HTTP and turns the
 * outcome into an InstanceFetchResult. The URL comes from an environment override or a built-in
 * template, and the response status picks the kind of result. A successful body is parsed into
 * ServerInstance objects whose configuration flags are set from a fixed list of enterprise-only
 * instance identifiers. Every exception is caught, so callers receive a result rather than an
 * exception.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using VelvoNia.Common;
using VelvoNia.Common.Extensions;

namespace VelvoNia.Authentication
{
    public sealed class ServerInstanceFetcher : IFetchInstances
    {
        private const string InstancesUrl = "https://getkeys.instances.example/instances/getkeysfor{0}";

        private readonly IHttpClient _client;
        private readonly IApplication _application;
        private readonly INetworkStatus _networkStatus;

        /// <summary>
        /// Instance identifiers listed here get Enterprise only; every other instance gets
        /// Enterprise and Sso.
        /// </summary>
        private static readonly List<string> EnterpriseConfiguredInstances = new List<string>
        {
            "12",
            "15",
            "22",
            "24",
            "29",
            "31",
            "36",
            "41",
            "43",
            "46",
            "49",
            "53",
            "55",
            "956"
        };

        public ServerInstanceFetcher(IHttpClient client, IApplication application, INetworkStatus networkStatus)
        {
            _client = client;
            _application = application;
            _networkStatus = networkStatus;
        }

        public async Task<InstanceFetchResult> FetchAvailableInstancesAsync(CancellationToken cancellationToken)
        {
            try
            {
                // An unset QUALITY_INSTANCES_URL falls back to the built-in template, and either
                // one is formatted with the lower-cased development name. A malformed resulting
                // URI makes the Uri constructor throw, which lands in the general catch.
                var uri = new Uri((Environment.GetEnvironmentVariable("QUALITY_INSTANCES_URL") ?? InstancesUrl).Format(_application.DevelopmentName.ToLower()));
                var request = new HttpRequestMessage(HttpMethod.Get, uri);

                Logger.Debug("Fetching server instances for application: " + _application.DevelopmentName.ToLower());
                using (var response =
                    await _client.SendAsync(request, HttpCompletionOption.ResponseContentRead, cancellationToken))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        Logger.Debug("Parsing instances");
                        var result = await ParseInstancesAsync(response);
                        // Cancellation requested during parsing becomes an exception here, so the
                        // handler below reports Canceled instead of returning the list.
                        cancellationToken.ThrowIfCancellationRequested();
                        return InstanceFetchResult.Successful(result);
                    }

                    // A 404 is reported as CountNotFoundApplicationKeys rather than as a plain
                    // failure.
                    if (response.StatusCode == HttpStatusCode.NotFound)
                    {
                        Logger.Warning(
                            $"Could not found URI for application {_application.DevelopmentName}, URI does not exist {uri}");
                        cancellationToken.ThrowIfCancellationRequested();
                        return InstanceFetchResult.CountNotFoundApplicationKeys();
                    }

                    if (IsServerUnavailable(response.StatusCode))
                    {
                        Logger.Warning("Server Error while fetching server instances.");
                        return InstanceFetchResult.ServerUnavailable();
                    }

                    // Any other non-success code, for example 500, becomes Unsuccessful carrying
                    // 500 as the error code.
                    Logger.Warning($"Fetching server instances returned code: {response.StatusCode}");
                    cancellationToken.ThrowIfCancellationRequested();
                    return InstanceFetchResult.Unsuccessful((int) response.StatusCode);
                }
            }
            catch (OperationCanceledException)
            {
                // This handler sits before the general one, so cancellation raised by SendAsync or
                // by the explicit checks yields Canceled.
                Logger.Debug("User canceled instance fetching,");
                return InstanceFetchResult.Canceled();
            }
            catch (Exception e)
            {
                // Any other failure, including a body without an "instances" property, is classed
                // by current connectivity: NoInternet when offline, otherwise Unsuccessful.
                Logger.Error("Error occurred when fetching server instances", e);
                return _networkStatus.IsNetworkConnectionAvailable()
                    ? InstanceFetchResult.Unsuccessful()
                    : InstanceFetchResult.NoInternet();
            }
        }

        private static bool IsServerUnavailable(HttpStatusCode code) =>
            code == HttpStatusCode.GatewayTimeout || code == HttpStatusCode.ServiceUnavailable;

        /// <summary>
        /// Reads the body as a JSON document and converts its "instances" array; if that property
        /// is missing, the indexer returns null and the ToObject call throws.
        /// </summary>
        private static async Task<List<ServerInstance>> ParseInstancesAsync(HttpResponseMessage response)
        {
            var stream = await response.Content.ReadAsStreamAsync();
            using (var reader = new StreamReader(stream))
            using (var jsonReader = new JsonTextReader(reader))
            {
                var serializer = new JsonSerializer();
                var jsonResult = serializer.Deserialize<JToken>(jsonReader);

                var instances = jsonResult["instances"].ToObject<List<ServerInstance>>();

                foreach (var instance in instances)
                {
                    // Configuration has no JSON mapping, so it is filled here by whether the
                    // instance identifier is in the enterprise list.
                    instance.Configuration = EnterpriseConfiguredInstances.Contains(instance.Instance)
                        ? ServerConfigurationFlag.Enterprise
                        : ServerConfigurationFlag.Enterprise | ServerConfigurationFlag.Sso;
                }

                return instances;
            }
        }
    }
}
