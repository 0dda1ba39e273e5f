/*
 * Builds the list of projects visible through the API client. FetchAsync reads the root resource
 * to find the link whose rel is "project", requests all projects with only the translated names,
 * the acronym and the URN, and turns each one into a Project whose Href is the project link plus
 * "/" plus the acronym. Errors come back as ProjectFetchResult values and are not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using VelvoNia.API.Client;
using VelvoNia.Common;
using VelvoNia.Common.Extensions;

namespace VelvoNia.ProjectFetcher
{
    /// <summary>
    ///     The regular project fetcher.
    /// </summary>
    public sealed class ProjectFetcher : IProjectFetcher
    {
        private readonly IGetApiClient _getApiClient;
        private readonly INetworkStatus _networkStatus;

        /// <summary>
        ///     The default constructor.
        /// </summary>
        /// <param name="getApiClient">Factory for the client.</param>
        /// <param name="networkStatus">NetworkStatus</param>
        public ProjectFetcher(IGetApiClient getApiClient, INetworkStatus networkStatus)
        {
            _getApiClient = getApiClient;
            _networkStatus = networkStatus;
        }

        /// <summary>
        /// Method to call the client to fetch the projects available.
        /// </summary>
        public async Task<ProjectFetchResult> FetchAsync(CancellationToken cancellationToken)
        {
            var projectsToReturn = new List<Project>();
            try
            {
                var apiClient = await _getApiClient.CreateApiClientAsync(cancellationToken).ConfigureAwait(false);
                Logger.Debug("Fetching projects");
                var result = await apiClient.RequestAsync<JToken>(HttpMethod.Get, new Uri("/", UriKind.Relative), cancellationToken);
                // First throws when no link matches; the general catch then returns Unsuccessful
                // or NoInternet.
                var projectsLink = result["links"].First(l => l["rel"].Value<string>().Is("project"))
                    .Value<string>("href");
                // The properties parameter asks only for the three fields read below.
                // UriKind.Absolute requires the discovered href to be absolute, or the Uri
                // constructor throws.
                var projects = await apiClient.RequestAllAsync(new Uri($"{projectsLink}?embedded=1&properties=names_translated,acronym,urn", UriKind.Absolute), "projects", cancellationToken);
                foreach (var project in projects)
                {
                    // If names_translated is absent, names stays null and is passed as null to the
                    // Project.
                    var names = project["names_translated"]?
                        .Values<JToken>()
                        .GroupBy(value =>
                        {
                            // The TryParse result is ignored, so an unknown or differently cased
                            // language becomes default(LangCode). Two such entries, or a repeated
                            // language, keep only the first text.
                            Enum.TryParse(value["language"].Value<string>(), out LangCode langCode);
                            return langCode;
                        }, value => value["text"].Value<string>())
                        .ToDictionary(group => group.Key, group => group.First());

                    // The string converts implicitly to ProjectAcronym when it is passed to the
                    // Project constructor.
                    var acronym = project["acronym"].Value<string>();
                    projectsToReturn.Add(new Project(names, acronym, projectsLink + "/" + acronym,
                        project["urn"].Value<string>()));
                }

                // An empty project list is reported as NoProjects, not as a Successful result with
                // no items.
                if (projectsToReturn.IsNullOrEmpty())
                {
                    Logger.Debug("No projects to fetch");
                    return ProjectFetchResult.NoProjects();
                }

                Logger.Debug("Project fetch successful");
                return ProjectFetchResult.Successful(projectsToReturn);
            }
            catch (ApiException exception)
            {
                // This check comes before the error log, so an unavailable server logs only a
                // warning.
                if (exception.IsServerUnavailable)
                {
                    Logger.Warning("Server error while fetching project.");
                    return ProjectFetchResult.ServerUnavailable();

                }

                Logger.Error($"[API error] Code: {exception.StatusCode} - {exception.AdditionalMessage}", exception);

                // A 403 is logged as an error above and then mapped to Forbidden; every other
                // status becomes Unsuccessful.
                if (exception.StatusCode == 403)
                {
                    Logger.Warning("Current user has not rights to fetch projects!");
                    return ProjectFetchResult.Forbidden();
                }

                return ProjectFetchResult.Unsuccessful();
            }
            catch (Exception exception)
            {
                Logger.Error("Something Unexpected happened while downloading ProjectList.", exception);
                // As in the configuration fetcher, any unexpected error while offline is reported
                // as NoInternet.
                return _networkStatus.IsNetworkConnectionAvailable()
                    ? ProjectFetchResult.Unsuccessful()
                    : ProjectFetchResult.NoInternet();
            }
        }
    }
}
