/*
 * Acts as the client-side gateway to a document management REST server: it signs in, pages through
 * projects, document forms, field definitions, members and roles, and turns the JSON it gets into
 * entity objects. Every request goes through the current _restService. SetServerInstance and Login
 * replace that instance, so the server must be set before the user is signed in, and both must
 * happen before any other call. Document forms are built by joining the server's form definitions
 * with an auxiliary configuration fetched by project acronym. Filter criteria are resolved into
 * document hrefs, and GetFilteredDocuments also backs the new-version check. Attachment download
 * and document upload run through the same REST connection, and only the most recently loaded
 * project structure is cached, in currentProjectStruct.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using CoreServices.BusinnessLogic;
using CoreServices.Interfaces;
using CoreServices.Interfaces.Configurations;
using CoreServices.Interfaces.Exception;
using CoreServices.PersistentSettings;
using CoreServices.QueryManager.Models;
using CoreServices.RestServices;
using CoreServices.StorageService;
using CoreServices.StorageService.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Internal;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using VelvoNia.ProjectFetcher;
using VelvoNia.Common;

namespace CoreServices.QueryManager
{
    public partial class QueryManager
    {

       /// <summary>
       /// Resolved from the IoC container in the constructor. Only DownloadAuxiliaryConfig uses it,
       /// to fetch the per-project configuration by acronym.
       /// </summary>
       private readonly IProjectConfigurationFetcher _configFetcher;
       private readonly IPhotoService _photoService;
        /// <summary>
        /// Kept so that every RestService built later by SetServerInstance carries the same SSO
        /// authorization as the first one.
        /// </summary>
        private readonly ISSoAuthorization _ssoAuthorization;
        /// <summary>
        /// Shared static query parameters, passed as-is to every choices_dependencies request in
        /// GetChoiceDependencies to ask for embedded items.
        /// </summary>
        private static readonly Dictionary<string, string> EmbeddedParams = new Dictionary<string, string> {{"embedded", "1"}};
        /// <summary>
        /// Not readonly, because SetServerInstance and Login both swap in a new instance. Every
        /// request in this class reads the field at call time, so a swap affects all calls made
        /// after it.
        /// </summary>
        private RestService _restService;

        /// <summary>
        /// The field types that GetChoiceDependencies looks at. They are matched with
        /// List.Contains, so a type must equal one of these strings exactly to be considered.
        /// </summary>
        private List<string> _dependencyIds = new List<string>
        {
            "code_list",
            "member_list",
            "company_list"
        };
        private LoginProvider _loginProvider;
        /// <summary>
        /// The provider is created on the first Login or Logout and reused after that.
        /// </summary>
        private LoginProvider LoginProvider => _loginProvider ?? (_loginProvider = new LoginProvider());
        /// <summary>
        /// The one cached project structure. GetOneProjectStruct reads and replaces it, and
        /// DownloadProjectItem and GetDocumentFormDefForProject reach it through that method.
        /// </summary>
        private ProjectJsonStruct currentProjectStruct;
        private static SemaphoreSlim key = new SemaphoreSlim(1, 1);
        private bool RunFromTests = false;

        /// <summary>
        /// Used to work out which roles may send a field (GetFieldsForDocumentForm) and which roles
        /// the current member holds (DownloadProjectMembers). Both calls pass the current
        /// _restService along.
        /// </summary>
        private RoleManagement _roleManagement;
        /// <summary>
        /// The first RestService has an empty URL and an empty application code.
        /// FetchServiceUrlAndCodeFromSettings or SetServerInstance has to run before any request
        /// can reach a real server.
        /// </summary>
        public QueryManager(IPhotoService photoService, ISSoAuthorization ssoAuthorization, bool runFromTest = false)
        {
            _configFetcher = IoC.Get<IProjectConfigurationFetcher>();
            _photoService = photoService;
            RunFromTests = runFromTest;
            _restService = new RestService("", "", ssoAuthorization);
            _ssoAuthorization = ssoAuthorization;
            _roleManagement = new RoleManagement();
        }

        /// <summary>
        /// Reads the stored current_server JSON and takes its apiendpoint and apikey to build a new
        /// RestService. If the setting is absent, the existing RestService stays as it is.
        /// </summary>
        public async Task FetchServiceUrlAndCodeFromSettings()
        {
            var serversJson = await Settings.Get(SettingsDefinitions.current_server);
            if (serversJson != null)
            {
                // The setting is expected to hold a serialized Server. If its JSON does not match,
                // the exception from DeserializeObject reaches the caller.
                var server = JsonConvert.DeserializeObject<Server>(serversJson);
                var url = server.apiendpoint;
                var code = server.apikey;
                SetServerInstance(url, code);
            }
        }

        /// <summary>
        /// Replaces the REST client with one for the given server. The user set by
        /// SetUserCredentials was set on the old instance, so credentials should be set after this
        /// call.
        /// </summary>
        public void SetServerInstance(string serverUrl, string applicationCode)
        {
            _restService = new RestService(serverUrl, applicationCode, _ssoAuthorization);
        }

        /// <summary>
        /// Writes the login and token onto whichever RestService is current at the time of the
        /// call.
        /// </summary>
        public void SetUserCredentials(string login, string accessToken)
	    {
	        _restService.user = new RestUser {UserId = login, Token = accessToken};
		}

        /// <summary>
        /// LoginProvider returns the RestService to use from then on. It replaces the current one,
        /// so any reference held to the old instance no longer sees later changes.
        /// </summary>
        public async Task Login(string user, string password, bool loginWithToken)
	    {
	        _restService = await LoginProvider.Login(_restService, user, password, loginWithToken);
	    }

        /// <summary>
        /// Logs out the session of the current RestService and passes LoginProvider's result
        /// straight back.
        /// </summary>
        public async Task<bool> Logout()
        {
            return await LoginProvider.Logout(_restService);
        }

        /// <summary>
        /// Fetches every project in pages of 1000 and asks only for the properties that GetProjects
        /// maps. The embedded flag becomes "1" or "0" in the query.
        /// </summary>
        public async Task<List<ProjDocFieldTypeJsonEmbedded>> GetRemoteProjectEntities(bool embedded)
        {
            var offset = 0;
            var parameters = new Dictionary<string, string>
            {
                { "embedded", embedded == true ? "1" : "0" },
                { "page_offset", $"{offset}" },
                { "page_size", $"{1000}" },
                { "properties", "name,names_translated,identification,acronym" }
            };

            // DownloadAllItemsWithParameters changes page_offset in this dictionary as it pages.
            // The returned token's "projects" array holds the items of all pages.
            var projects = await DownloadAllItemsWithParameters("api/projects", "projects", parameters, offset);
            return projects["projects"].ToObject<List<ProjDocFieldTypeJsonEmbedded>>();
        }

        private async Task<ProjectJsonStruct> GetOneProjectStruct(string projectHref)
        {
            // Only the most recently loaded project is cached, keyed by its self href. Asking for
            // a different project replaces the cache.
            if (currentProjectStruct == null || GetLinkHrefForRel(currentProjectStruct?.links, "self") != projectHref)
            {
                // The assignment stores the response and returns it in one step, so a later call
                // with the same self href skips the request.
                var response = await _restService.CallApiAsync<JObject, ProjectJsonStruct>(projectHref);
                return currentProjectStruct = response;
            }
            else
            {
                return currentProjectStruct;
            }
        }

        /// <summary>
        /// Document form structures are not cached. Each call makes a fresh request to the given
        /// href.
        /// </summary>
        private async Task<DocumentFormDefinitionJsonStruct> GetOneDocumentFormStruct(string documentHref)
        {
            var response = await _restService.CallApiAsync<JObject, DocumentFormDefinitionJsonStruct>(documentHref);
            return response;
        }

        /// <summary>
        /// The filter accepts every project, so this returns the full downloaded list mapped to
        /// entities.
        /// </summary>
        public async Task<IEnumerable<ProjectEntity>> GetAllProjects()
        {
            return await GetProjects(projectJson => true);
        }

        /// <summary>
        /// Downloads the whole project list and keeps the project whose self href equals
        /// projectGlobalId by ordinal comparison. First throws InvalidOperationException when none
        /// matches.
        /// </summary>
        public async Task<ProjectEntity> GetProject(string projectGlobalId)
        {
            var project = await GetProjects(projectJson => GetLinkHrefForRel(projectJson.links, "self").Equals(projectGlobalId));
            return project.First();
        }

        /// <summary>
        /// Every call downloads all projects again. The filter runs on the raw JSON before mapping,
        /// and ToList makes the result a finished list, so it is not re-evaluated later.
        /// </summary>
        private async Task<IEnumerable<ProjectEntity>> GetProjects(Func<ProjDocFieldTypeJsonEmbedded, bool> filter)
        {
            var remoteProjects = await GetRemoteProjectEntities(true);
            return remoteProjects.Where(filter).Select(projectJson => new ProjectEntity
                {
                    GlobalID = GetLinkHrefForRel(projectJson.links, "self"),
                    NamesTranslated = JsonConvert.SerializeObject(projectJson.namesTranslated),
                    Name = projectJson.name,
                    Identification = projectJson.identification,
                    Acronym = projectJson.acronym
                }).ToList();
        }

        /// <summary>
        /// Returns the configuration JSON for the project's acronym. It returns null when there is
        /// no acronym, and throws for any unsuccessful fetch status.
        /// </summary>
        private async Task<string> DownloadAuxiliaryConfig(ProjectEntity project)
        {
            if (string.IsNullOrEmpty(project.Acronym))
            {
                return null;
            }

            // No cancellation token is passed on, so the fetch runs until the fetcher finishes or
            // fails.
            var result = await _configFetcher.FetchAsync((ProjectAcronym)project.Acronym, CancellationToken.None);

            switch (result.Status)
            {
                case ProjectConfigurationFetchStatus.Successful:
                    return result.Configuration.ConfigurationJson;
                case ProjectConfigurationFetchStatus.Missing:
                    // A missing configuration gets its own error code, so callers can tell it
                    // apart from the other template errors.
                    throw new AuxiliaryTemplateException{ErrorCode = AuxiliaryTemplateException.ErrorCodes.MissingTemplate};
                case ProjectConfigurationFetchStatus.TooManyConfigurations:
                    // More than one configuration for the acronym is reported with an
                    // AuxiliaryTemplateException whose ErrorCode keeps its default value.
                    throw new AuxiliaryTemplateException();
                case ProjectConfigurationFetchStatus.Unsuccessful:
                // Both network-related statuses are reported the same way, as an
                // HttpRequestException.
                case ProjectConfigurationFetchStatus.NoInternet:
                    throw new HttpRequestException();
            }

            // Reached for any status the switch does not list. It is reported the same way as a
            // network failure.
            throw new HttpRequestException();
        }

        /// <summary>
        /// Finds a filter by its identification on the form's "filters" link. The form's links come
        /// from GetLinksForEntity, which returns an empty list when its request fails, so a failed
        /// request also ends in FilterException.
        /// </summary>
        public async Task<Filter> GetFilterDefFromDocumentForm(DocumentFormEntity project, string filterID)
        {
            var filtersLink = (await GetLinksForEntity(project)).FirstOrDefault(l => l.rel.Is("filters"))?.href;

            if (filtersLink.IsNullOrEmpty())
            {
                throw new FilterException(project.Name, filterID);
            }

            // embedded=1 returns the filter objects themselves instead of bare links.
            // query_identification narrows the list to the requested filter.
            var remoteFilters = await _restService.CallApiAsync(filtersLink + "?embedded=1&query_identification=" + filterID);
            if (!remoteFilters["filters"].Any())
            {
                throw new FilterException(project.Name, filterID);
            }

            // When several filters share the identification, the first one returned is used.
            var filter = remoteFilters["filters"].First();
            var output = new Filter
            {
                Name = filter["name"].ToString(),
                Links = JsonConvert.DeserializeObject<List<LinkJson>>(filter["links"].ToString()),
                Identification = filterID
            };

            // Href stays unset when the filter has no self link. Name, Links and Identification
            // are always filled.
            var filterselfLink = output.Links.FirstOrDefault(d => d.rel.Is("self"));
            if (filterselfLink != null)
            {
                output.Href = filterselfLink.href;
            }

            return output;
        }

        public async Task<FilteredDocuments> GetFilteredDocuments(Dictionary<string, FilterCriteria> filterCriteria, ProjectEntity currentProj, DocumentFormEntity documentForm)
        {
            // The form's download filter supplies the documents link. If the filter cannot be
            // found, a FilterException is thrown rather than an empty result being returned.
            var filter = await GetFilterDefFromDocumentForm(documentForm, documentForm.DownloadFilterId);

            // The documents link comes from the filter's own links. An absent filter, absent links
            // or no "documents" rel all collapse to an empty string, which the next check turns
            // into an empty result.
            var documentHref = filter?.Links?.FirstOrDefault(l => l.rel.Is("documents"))?.href ?? string.Empty;

            if (documentHref.IsNullOrEmpty() || currentProj == null)
            {
                Logger.Warning($"Filter Href \"{documentHref}\"or Current project \"{currentProj == null}\" is null ");
                return new FilteredDocuments();
            }


            // documentsWithCriteria receives the combined request's hrefs. queryItems gathers one
            // query_document_field_expr part per criterion that is not OneByOne. seeded records
            // whether a OneByOne criterion has filled the output yet.
            var output = new FilteredDocuments();
            var documentsWithCriteria = new List<string>();
            var combinedcriteria = string.Empty;
            var queryItems = new List<string>();
            var seeded = false;


            // With no criteria, every document reachable through the filter's documents link is
            // returned.
            if (filterCriteria.IsNullOrEmpty())
            {
                output.DocumentHrefs.AddRange(await DownloadAllHrefs(documentHref,"documents"));
                return output;
            }

            // Criteria with the most selected values are handled first. The first OneByOne
            // criterion seeds the result set, and each later one only narrows it by intersection.
            var sortedCriteria = filterCriteria.OrderByDescending(f => f.Value.NumberOfSelectedCriteria);
            // For example, criteria A (OneByOne, values 1 and 2), B (OneByOne, value 3) and C
            // (other, values x and y). A issues two requests and takes their union, B issues one
            // request and intersects with A, and C adds "C:x,y" to one combined request whose
            // results intersect the OneByOne result.
            foreach (var criteria in sortedCriteria)
            {
                var searchCriteria = new List<string>();
                foreach (var value in criteria.Value.SelectedCriteria)
                {
                    var id = value.Id;
                    // Values containing "https" are member hrefs. The server query needs the
                    // member's username, so they are mapped through the project's member list. If
                    // no member matches, the value becomes null.
                    if (value.Id.Contains("https"))
                    {
                        id = currentProj.ProjectMemberList.Where(m => m.GlobalId.Is(value.Id)).Select(u=>u.Username).FirstOrDefault();
                    }
                    // An unmatched member adds a null id. In the requests built below, string
                    // concatenation and string.Join both write null as empty text.
                    searchCriteria.Add(id);
                }

                if (criteria.Value.DownloadStrategy == DownloadStrategy.OneByOne)
                {
                    var downloadedItems = new List<string>();

                    foreach (var search in searchCriteria)
                    {
                        // OneByOne criteria send one request per selected value and take the union
                        // of the results. The other criteria are joined as comma lists into a
                        // single combined request further down.
                        var myDocument = documentHref + "?query_document_field_expr=" + criteria.Key + ":" + search;

                        // DownloadAllHrefs appends page_size with "&", since this href already
                        // carries a query, and follows next links across pages.
                        var items = await DownloadAllHrefs(myDocument, "documents");

                        downloadedItems.AddRange(items);
                    }

                    // The same document can match several selected values. Distinct removes these
                    // duplicates before any intersection.
                    if (downloadedItems.IsNotNullOrEmpty())
                    {
                        downloadedItems = downloadedItems.Distinct().ToList();
                    }

                    // The first OneByOne criterion seeds the result set, even when it matched
                    // nothing. Every later criterion's matches are intersected with it.
                    if (seeded)
                    {
                        // The intersection keeps the order of the seeded hrefs and compares them
                        // with Is against this criterion's matches.
                        output.DocumentHrefs = output.DocumentHrefs.Where(d => downloadedItems.Any(s => s.Is(d)))
                            .ToList();
                    }
                    else
                    {
                        output.DocumentHrefs.AddRange(downloadedItems);
                        seeded = true;
                    }
                }
                else
                {
                    // combinedcriteria is overwritten by every non-OneByOne criterion. Its last
                    // value is what the error log below shows.
                    combinedcriteria = string.Join(",", searchCriteria);
                    queryItems.Add("query_document_field_expr=" + criteria.Key + ":" + combinedcriteria);
                }
            }

            //Count number of filters with onebyone
            var onebyOnecriteriaCount = filterCriteria.Count(crit =>
                crit.Value.DownloadStrategy == DownloadStrategy.OneByOne);

            //Make DataRequest when necessary
            if (filterCriteria.Count > onebyOnecriteriaCount)
            {
                try
                {
                    // For items "A:1,2" and "B:x" on href "docs", this gives
                    // "docs?query_document_field_expr=A:1,2&query_document_field_expr=B:x", and
                    // DownloadAllHrefs then adds "&page_size=1000".
                    var combinedQueryHref = documentHref + "?" + string.Join("&", queryItems);

                    documentsWithCriteria.AddRange(await DownloadAllHrefs(combinedQueryHref, "documents"));

                    // When OneByOne criteria have already produced results, the combined request
                    // only narrows them. Otherwise its results become the whole output.
                    if (onebyOnecriteriaCount > 0)
                    {
                        output.DocumentHrefs = output.DocumentHrefs.Where(d =>
                            documentsWithCriteria.Any(s => s.Is(d))).ToList();
                    }
                    else
                    {
                        output.DocumentHrefs.AddRange(documentsWithCriteria);
                    }
                    // When the combined request, or the intersection with it, leaves nothing, a
                    // fresh empty FilteredDocuments is returned in place of the emptied output.
                    if (output.DocumentHrefs.IsNullOrEmpty())
                    {
                        return new FilteredDocuments();
                    }
                }
                catch (Exception e)
                {
                    // Only failures of the combined request land here. OneByOne requests run
                    // outside this try, so their exceptions reach the caller as thrown. This log
                    // entry adds to the one DownloadAllHrefs has already written.
                    Logger.Error(
                        "Something went bad while downloading documents with criteria(" + combinedcriteria + ")", e);
                    // The caller receives a plain Exception with a fixed message, and the details
                    // are left in the log entry above.
                    throw new Exception("Something went bad while downloading documents with criteria");
                }
            }

            return output;
        }

        /// <summary>
        /// Not async: an empty href throws ArgumentException at call time, before any task is
        /// returned. Otherwise it returns the task for a GET with no body and the optional query
        /// parameters.
        /// </summary>
        public Task<JToken> DownloadDocumentDefinitionAsync(
            string documentHref,
            CancellationToken cancellationToken = default(CancellationToken),
            IDictionary<string, string> parameters = null)
        {
            if (documentHref.IsNullOrEmpty())
            {
                throw new ArgumentException("documentHref was null or empty");
            }
            return _restService.CallApiAsync(
                documentHref,
                (JToken)null,
                HttpMethod.Get,
                parameters);
        }

        /// <summary>
        /// Checks each document in turn, one filtered lookup per document, and returns one result
        /// per input in input order. The catch blocks add a log message tied to the exception type
        /// and rethrow.
        /// </summary>
        public async Task<List<DocumentVersionCheckInfo>> CheckDocumentsForNewAndLocalVersion(
            IEnumerable<DownloadedDocumentEntity> documentsToCheck,
            Dictionary<string, int> localDocuments,
            DocumentFormEntity documentForm,
            ProgressbarRange progress)
        {
            try
            {
                var documents = new List<DocumentVersionCheckInfo>();
                var currentProject = documentForm.Project;
                // Each document advances the progress by an equal share of 100. For example, 4
                // documents give steps at 25, 50, 75 and 100. With an empty sequence the step
                // becomes infinity, but the loop never runs.
                var step = 100.0 / documentsToCheck.Count();
                var currentStep = step;
                foreach (var doc in documentsToCheck)
                {
                    // An index outside FieldValues raises IndexOutOfRangeException, which the
                    // matching catch below logs as a numbering configuration problem.
                    var basisNumber = GetBasisNumber(doc, documentForm);

                    // The form's project is the one passed on, so the member list used for href
                    // criteria is documentForm.Project's.
                    documents.Add(await CheckDocumentForNewAndLocalVersion(
                        (doc.GlobalID, basisNumber), localDocuments, currentProject, documentForm));

                    // Update receives the cumulative value, not the increment.
                    progress?.Update(currentStep);
                    currentStep += step;
                }

                return documents;
            }
            catch(NullReferenceException e)
            {
                Logger.Error("DocumentForm was not initialized properly", e);
                throw;
            }
            catch (IndexOutOfRangeException e)
            {
                Logger.Error("DocumentForm does not contain index for noneditable numbering property", e);
                throw;
            }
            catch (Exception e)
            {
                Logger.Error("Exception", e);
                throw;
            }
        }

        public string GetBasisNumber(DocumentEntity doc, DocumentFormEntity documentForm)
        {
            // DocumentNumberPropertyIndex points into FieldValues at the document's number. The
            // caller reports an out-of-range index as a form configuration problem.
            var index = documentForm.DocumentNumberPropertyIndex;

            var basisNumber = doc.FieldValues[index];
            return basisNumber;
        }

        /// <summary>
        /// Looks up the current version of one document by its non-editable number and pairs it
        /// with the local database id.
        /// </summary>
        public async Task<DocumentVersionCheckInfo> CheckDocumentForNewAndLocalVersion(
            (string GlobalID, string DocumentsNoneditableValue) documentToCheck,
            Dictionary<string, int> localDocuments,
            ProjectEntity currentProject,
            DocumentFormEntity documentForm)
        {
            // The criterion is keyed by the field named under "noneditable_number" in the form's
            // numbering properties and carries only the given value.
            var criteria = GetCriteriaToFindDocument(documentToCheck.DocumentsNoneditableValue, documentForm);

            // Goes through the form's download filter like any other filtered download, so a
            // missing filter throws FilterException.
            var results = await GetFilteredDocuments(criteria, currentProject, documentForm);

            // The lookup is by the non-editable document number. The first href found counts as
            // the current version. If it equals the checked document, there is no newer version
            // and the field is left empty. If nothing is found, it stays null.
            var docGlobalIdOfTheNew = results.DocumentHrefs.FirstOrDefault();
            // ID is read from localDocuments by global id. The indexer throws KeyNotFoundException
            // when the document has no local entry.
            var entity = new DocumentVersionCheckInfo
            {
                GlobalID = documentToCheck.GlobalID,
                GlobalIDOfNewVersion = docGlobalIdOfTheNew.Is(documentToCheck.GlobalID)
                    ? string.Empty
                    : docGlobalIdOfTheNew,
                ID = localDocuments[documentToCheck.GlobalID]
            };

            return entity;
        }

        /// <summary>
        /// Builds a single criterion with one selected value. The key comes from
        /// NumberingProperties["noneditable_number"]: a missing key throws KeyNotFoundException,
        /// and a null NumberingProperties throws NullReferenceException.
        /// </summary>
        private static Dictionary<string, FilterCriteria> GetCriteriaToFindDocument(
            string documentsNoneditableValue,
            DocumentFormEntity documentForm)
        {
            // DownloadStrategy is not set here, so the criterion keeps that property's default
            // value.
            var criteria =
                new Dictionary<string, FilterCriteria>
                {
                    {
                        documentForm.NumberingProperties["noneditable_number"],
                        new FilterCriteria
                        {
                            SelectedCriteria =
                                new List<PropertyViewModel>
                                {
                                    new PropertyViewModel
                                    {
                                        Id = documentsNoneditableValue, Choose = true
                                    }
                                }
                        }
                    }
                };
            return criteria;
        }

        /// <summary>
        /// Downloads every attachment of the document and saves each file at its path, with up to
        /// four downloads running at once. The first failure removes that attachment's file and
        /// thumbnails, logs the error and rethrows.
        /// </summary>
        public async Task DownloadAttachmentsAsync(
            DownloadedDocumentEntity downloadedDocument,
            bool isDrawingForm,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // ReallyAllAttachmentStructs supplies each attachment's relative path, download href
            // (AdditionalData) and mime class. Only these three values go into the parallel loop.
            await downloadedDocument.ReallyAllAttachmentStructs()
                .Select(d => (d.Path, d.AdditionalData, d.MimeClass)).ForEachParallelLimited(4, async attachment =>
            {
                try
                {
                    // The request is made before the path check, so an attachment with an empty
                    // path is still downloaded before it is skipped. The using block disposes the
                    // stream on every exit.
                    using (var stream = await _restService.CallApiAsync(attachment.AdditionalData, HttpMethod.Get, cancellationToken))
                    {
                        var path = attachment.Path;
                        if (path.IsNullOrEmpty())
                        {
                            Logger.Warning("Attachment name was empty! Skipping!");
                            return;
                        }

                        if (stream == null)
                        {
                            Logger.Warning("Attachment attachment stream was empty! Skipping!");
                            return;
                        }

                        // AbsolutePath turns the stored relative path into the file location the
                        // file is written to.
                        var filePath = FileStorageService.AbsolutePath(path);
                        // ConfigureAwait(false) lets the rest of the work continue without
                        // returning to the caller's context.
                        await FileStorageService.SaveFileFromStreamAsync(filePath, stream).ConfigureAwait(false);
                        // Thumbnails are made only for attachments of forms other than drawing
                        // forms.
                        if (!isDrawingForm)
                        {
                            await _photoService.GenerateThumbnailsForAttachmentAsync(filePath,attachment.MimeClass).ConfigureAwait(false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Cleanup uses the attachment's relative path, the same value that was used to
                    // build the file path.
                    _photoService.DeletePhotoWithThumbnails(attachment.Path);
                    Logger.Error("Error while downloading attachments!", ex);
                    throw;
                }
            }, "AttachmentLoop", cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Collects the href of every item in the named array across all pages. Paging follows the
        /// server's "next" links and not a computed offset.
        /// </summary>
        private async Task<List<string>> DownloadAllHrefs(string startingHref, string arrayName)
        {
            var output = new List<string>();
            try
            {
                JToken allItems;
                // The page size has to be appended with whichever separator fits. Starting hrefs
                // may already carry a query such as query_document_field_expr, for example
                // "docs?q=a" gives "docs?q=a&page_size=1000".
                var conn = startingHref.Contains('?') ? '&' : '?';

                var res = await _restService.CallApiAsync(
                    $"{startingHref}{conn}page_size={1000}");

                allItems = res;

                // Each element of the array is expected to carry an "href" string. Only these
                // hrefs are kept, not the items.
                output.AddRange(allItems[arrayName].Select(d => d["href"].Value<string>()));

                // This follows the server's "next" links until a page reports last_page as 1. Any
                // failure on any page is logged and passed on to the caller.
                while (allItems["meta"]["last_page"].Value<int>() != 1)
                {
                    // Takes the first link whose rel is "next" in the current page's links.
                    var nextHref = allItems["links"].Where(l => l["rel"].ToString().Is("next"))
                        .Select(l => l["href"].ToString()).FirstOrDefault();
                    res = await _restService.CallApiAsync(nextHref);
                    allItems = res;
                    output.AddRange(allItems[arrayName].Select(d => d["href"].Value<string>()));
                }
            }
            catch (Exception e)
            {
                Logger.Error("Something went bad while downloading hrefs[" + startingHref + "," + arrayName + "]", e);
                throw;
            }

            return output;
        }

        /// <summary>
        /// Fetches the entity by its GlobalID and returns its links. A failed request is logged and
        /// gives an empty list, so callers see "no such link" and not the network error.
        /// </summary>
        private async Task<List<LinkJson>> GetLinksForEntity(Entity project)
        {
            JToken response = null;
            try
            {
                response = await _restService.CallApiAsync(project.GlobalID);
            }
            catch (Exception e)
            {
                Logger.Error("Error while downloading links for project", e);
                return new List<LinkJson>();
            }

            // This line is outside the try, so a response without "links" makes the exception
            // reach the caller.
            var output = JsonConvert.DeserializeObject<List<LinkJson>>(response["links"].ToString());

            return output;
        }

        /// <summary>
        /// Builds the project's document forms. It fetches the auxiliary configuration, checks the
        /// minimum app version, joins server form definitions with the configuration's
        /// documenttypes, validates their status configurations and finally appends the drawings
        /// form if the server has one.
        /// </summary>
        public async Task<IEnumerable<DocumentFormEntity>> GetDocumentFormDefForProject(ProjectEntity project)
        {
            // This stores the configuration on the project as a side effect, null or empty
            // included. Fetch errors from DownloadAuxiliaryConfig reach the caller before anything
            // else is requested.
            project.AuxiliaryTemplateDescription = await DownloadAuxiliaryConfig(project);
            // A project with no acronym, or whose configuration fetch returns empty, has no usable
            // forms, so it yields an empty list rather than an error.
            if (string.IsNullOrEmpty(project.AuxiliaryTemplateDescription))
            {
                return new List<DocumentFormEntity>();
            }
            // The project structure comes through the one-entry cache, so a repeated call for the
            // same project skips this request.
            var href = GetLinkHrefForRel((await GetOneProjectStruct(project.GlobalID)).links, "document_form_definitions");

            var auxiliaryJson = JToken.Parse(project.AuxiliaryTemplateDescription);

            // The null-conditional gives null when the key is missing, and CompareAppVersions then
            // treats the minimum as below any non-null version.
            var minAppVersion = auxiliaryJson["min_app_version"]?.ToString();
            // The versions are compared numerically when both parse as versions, otherwise
            // ordinally as strings. When min_app_version is missing, the null sorts first and no
            // upgrade is required.
            if (CompareAppVersions(BusinnessLogic.BusinessLogic.AppVersion, minAppVersion) < 0)
            {
                throw new UpgradeRequiredException();
            }
            // documenttypes must exist in the configuration, otherwise ToList is called on null
            // and throws.
            var auxiliaryTemplates = auxiliaryJson["documenttypes"].ToList();
            // Every form definition of the project is downloaded before any is matched, because
            // HandleDrawingsDocumentForm searches the full list as well.
            var allDocumentForms = await DownloadAllDocumentForms(href);
            
            // One composer is shared by every form built here, by the validation loop and by the
            // drawings form.
            var formComposer = TemplateComposerFactory.GetConfiguredComposer();

            var documentFormEntities = allDocumentForms
                .Select(dcumentFormJson =>
                {
                    // A form definition is kept only if the auxiliary configuration has a
                    // "documenttypes" entry whose doctype equals the form's identification. An
                    // empty token marks the forms that get dropped.
                    var auxiliaryTemplateDefinition = auxiliaryTemplates.FirstOrDefault(auxTempl =>
                        auxTempl["doctype"].ToString().Equals(dcumentFormJson.identification));

                    return auxiliaryTemplateDefinition != null
                        ? Tuple.Create(dcumentFormJson, auxiliaryTemplateDefinition)
                        : Tuple.Create(dcumentFormJson, (JToken)"");
                })
                .Where(dcumentFormJsonAndAuxTemplate => dcumentFormJsonAndAuxTemplate.Item2.ToString() != "")
                .Select(docFormAndJson =>
                {
                    // The matched documenttypes entry. Each "?." below leaves a property null when
                    // its key is missing from the entry.
                    var jsonObject = docFormAndJson.Item2;
                    return new DocumentFormEntity
                    {
                        GlobalID = GetLinkHrefForRel(docFormAndJson.Item1.links, "self"),
                        NamesTranslated = JsonConvert.SerializeObject(docFormAndJson.Item1.namesTranslated),
                        Name = docFormAndJson.Item1.name,
                        AllowedToForward = docFormAndJson.Item1.allowedToForward,
                        AllowedToSend = docFormAndJson.Item1.allowedToSend,
                        AllowedToSendas = docFormAndJson.Item1.allowedToSendas,
                        AllowedToSendnew = docFormAndJson.Item1.allowedToSendnew,
                        Identification = docFormAndJson.Item1.identification,
                        AttachmentProperty = jsonObject["attachment_property"]?.ToString(),
                        StandardProperties = jsonObject["standard_properties"]?.ToObject<List<string>>(),
                        ReadonlyProperties = jsonObject["readonly_properties"]?.ToObject<Dictionary<string, string>>(),
                        NumberingProperties = jsonObject["numbering_properties"]?.ToObject<Dictionary<string, string>>(),
                        LocationProperties = jsonObject["location_properties"]?.ToObject<List<string>>(),
                        CheckProperties = jsonObject["check_properties"]?.ToObject<Dictionary<string, string>>(),
                        HistoryProperties = jsonObject["history_properties"]?.ToObject<List<string>>(),
                        DescriptionProperties = jsonObject["description_properties"]?.ToObject<List<string>>(),
                        ResponsibilityProperties = jsonObject["responsibility_properties"]?.ToObject<List<string>>(),
                        ClassificationProperties = jsonObject["classification_properties"]?.ToObject<List<string>>(),
                        CostsProperties = jsonObject["costs_properties"]?.ToObject<List<string>>(),
                        PinProperties = formComposer.ReadPinProperties(jsonObject),
                        StatusConfiguration = jsonObject["status_configuration"]?.ToString(),
                        Sections = formComposer.ReadSections(jsonObject),
                        StartscreenButtonVisibility = formComposer.ReadStartscreenButtonVisibility(jsonObject["startscreen"]?[VisibilityHelper(jsonObject)]?.ToObject<List<string>>()),
                        CreateHomescreenConfiguration = formComposer.ReadScreenConfiguration(jsonObject, TemplateComposerFactory.ScreenConfiguration.Create, jsonObject["startscreen"]?[VisibilityHelper(jsonObject)]?.ToObject<List<string>>()),
                        CheckHomescreenConfiguration = formComposer.ReadScreenConfiguration(jsonObject, TemplateComposerFactory.ScreenConfiguration.Check, jsonObject["startscreen"]?[VisibilityHelper(jsonObject)]?.ToObject<List<string>>()),
                        CreateScreenConfigurationClass = new CreateScreenConfiguration
                        {
                            ButtonVisibility = jsonObject["createscreen_configuration"]?[VisibilityHelper(jsonObject)]?.ToObject<List<string>>()
                        },
                        HasDrawings = jsonObject["enable_drawings"]?.ToObject<bool>() ?? false
                    };
                })
                .ToList();

            foreach (var docForm in documentFormEntities)
            {
                
                // Every configured form must carry a status_configuration. A missing one aborts
                // loading of the whole project.
                if (docForm.StatusConfiguration == null)
                {
                    throw new AuxiliaryTemplateException {ErrorCode = AuxiliaryTemplateException.ErrorCodes.MalformedStatusConfiguration};
                }
                // Forms with a status configuration are validated together with their start screen
                // buttons and check properties. The composer decides whether to throw.
                formComposer.ValidateStatusConfiguration(docForm.StatusConfiguration, docForm.StartscreenButtonVisibility, docForm.CheckProperties);
            }

            // The drawings form is built from the first documenttypes entry, which must exist. It
            // has no status configuration and is appended after validation, so it never goes
            // through the status check.
            HandleDrawingsDocumentForm(documentFormEntities, allDocumentForms, auxiliaryTemplates[0], formComposer);
            // Forms keep the order of the server's form definitions, with the drawings form, if
            // any, last.
            return documentFormEntities;
        }
        
        /// <summary>
        /// For example, current "2.10.0" against minimum "2.9.0" parses as versions and gives a
        /// positive result, while ordinal comparison would put "2.10.0" first because '1' sorts
        /// before '9'. If either side fails Version.TryParse, such as "2.10-beta", the ordinal
        /// result is used.
        /// </summary>
        private static int CompareAppVersions(string current, string minimum)
        {
            if (Version.TryParse(current, out var currentVersion) && Version.TryParse(minimum, out var minimumVersion))
            {
                return currentVersion.CompareTo(minimumVersion);
            }

            return String.CompareOrdinal(current, minimum);
        }

        /// <summary>
        /// Adds a form for the definition identified as "QTY_drawings", if the server lists one.
        /// Its sections and its numbering and location properties are taken from the given default
        /// configuration entry instead of a matching documenttypes entry.
        /// </summary>
        private void HandleDrawingsDocumentForm(
            List<DocumentFormEntity> documentFormEntities,
            List<ProjDocFieldTypeJsonEmbedded> documentFormDefinitions,
            JToken defaultAuxiliaryJson,
            IJsonTemplateComposer formComposer)
        {
            // The search runs over every downloaded definition, including those that have no
            // documenttypes entry.
            var documentFormDefinition = documentFormDefinitions.FirstOrDefault(dcumentFormJson =>
                dcumentFormJson.identification.Equals("QTY_drawings"));
            
            if (documentFormDefinition != null)
            {
                var documentDrawingForm = new DocumentFormEntity
                {
                    GlobalID = GetLinkHrefForRel(documentFormDefinition.links, "self"),
                    NamesTranslated = JsonConvert.SerializeObject(documentFormDefinition.namesTranslated),
                    Name = documentFormDefinition.name,
                    AllowedToForward = documentFormDefinition.allowedToForward,
                    AllowedToSend = documentFormDefinition.allowedToSend,
                    AllowedToSendas = documentFormDefinition.allowedToSendas,
                    AllowedToSendnew = documentFormDefinition.allowedToSendnew,
                    Identification = documentFormDefinition.identification,
                    Sections = formComposer.ReadSections(defaultAuxiliaryJson),
                    FavoriteDocumentType = true,
                    AttachmentProperty = null,
                    StandardProperties = new List<string>(),
                    ReadonlyProperties = new Dictionary<string, string>(),
                    NumberingProperties = defaultAuxiliaryJson["numbering_properties"]?.ToObject<Dictionary<string, string>>(),
                    LocationProperties = defaultAuxiliaryJson["location_properties"]?.ToObject<List<string>>(),
                    StatusConfiguration = null,
                    CreateHomescreenConfiguration = null,
                    CheckHomescreenConfiguration = null,
                    StartscreenButtonVisibility = null,
                    CheckProperties = new Dictionary<string, string>(),
                    HistoryProperties = new List<string>()
                };
                // The form is appended to the caller's list, so the returned list from
                // GetDocumentFormDefForProject includes it.
                documentFormEntities.Add(documentDrawingForm);
            }
        }

        private string VisibilityHelper(JToken docFormAndJsonItem2)
        {
            // Both spellings of this key can appear in configurations. The misspelled
            // "buttons_visiblity" is preferred when it is present under startscreen. The same
            // choice is then applied to createscreen_configuration.
            string visibilityText = "buttons_visiblity";
            if (docFormAndJsonItem2["startscreen"]?["buttons_visiblity"] == null)
            {
                visibilityText = "buttons_visibility";
            }

            return visibilityText;
        }
        
        /// <summary>
        /// Pages through the form's field definitions, composes one FieldTypeEntity per definition
        /// with its position and sending roles, validates the whole set, then fills in codes and
        /// choices for visible fields while reporting progress.
        /// </summary>
        public async Task<IEnumerable<FieldTypeEntity>> GetFieldsForDocumentForm(DocumentFormEntity documentForm, ProgressbarRange progressbar = null)
        {
            var fieldComposer = TemplateComposerFactory.GetConfiguredComposer();

            // The form structure is requested again on every call. Its "field_definitions" link
            // must appear exactly once.
            var href = GetLinkHrefForRel((await GetOneDocumentFormStruct(documentForm.GlobalID)).links, "field_definitions");

            var entities = new List<FieldTypeEntity>();
            // No page_size is sent, so each page holds the server's default number of definitions
            // and meta reports that size.
            var parameters = new Dictionary<string, string>
            {
                { "embedded", "1" },
                { "page_offset", $"{0}" }
            };

            var lastPage = false;

            while (!lastPage)
            {
                // Field indices keep running across pages. Each page's fields are numbered from
                // the count already collected, so the second page of 50 starts at index 50.
                var offset = entities.Count;
                var fieldDefinitionsJToken = await _restService.CallApiAsync<JObject, FieldDefinitionJTokenEmbedded>(href, parameters: parameters);
                lastPage = fieldDefinitionsJToken.meta.lastPage;
                // The visible-property set is read again for each page. Only membership tests are
                // made against it.
                var visibleProperties = documentForm.GetAllVisibleProperties();
                var sendingRights = new List<List<string>>();
                foreach (var fd in fieldDefinitionsJToken.fieldDefinitions)
                {
                    var identification = fd["identification"].Value<string>();

                    // Sending rights are fetched only for visible properties. Hidden fields get an
                    // empty list, which keeps sendingRights aligned one-to-one with
                    // fieldDefinitions for the Zip below.
                    if (visibleProperties.Contains(identification))
                    {
                        // Roles are fetched one visible field at a time, each awaited before the
                        // next field is handled.
                        var rights = await _roleManagement.ExtractRolesAllowedToSend(fd, _restService);

                        sendingRights.Add(rights);
                    }
                    else
                    {
                        sendingRights.Add(new List<string>());
                    }

                }

                // Zip pairs definitions and rights by position. The Select index is the position
                // within the page, so adding offset gives the field's position in the whole form.
                var fieldtypes = fieldDefinitionsJToken.fieldDefinitions.Zip(sendingRights, (fd, sr) => (fd, sr))
                    .Select((fieldDefWithRights, index) =>
                    {
                        return fieldComposer.ComposeField(fieldDefWithRights.fd, index + offset, fieldDefWithRights.sr, documentForm);
                    }).ToList();

                entities.AddRange(fieldtypes);

                // The next page offset advances by the page size the server reports in its meta
                // data.
                parameters["page_offset"] = (int.Parse(parameters["page_offset"]) + fieldDefinitionsJToken.meta.pageSize).ToString();
            }

            // Integrity is checked on the full list from all pages before any codes are
            // downloaded.
            fieldComposer.ValidateFieldTypeIntegrity(entities);

            progressbar?.Update(10.0);

            var currentProgress = 10.0;
            // The last 90 percent of progress is split across the fields. FillInCodes calls the
            // callback only once, so the bar reaches 10 plus one step. With no fields the step is
            // infinity.
            var step = 90.0 / entities.Count;
            // FillInCodes fills the same entity objects in place and returns that list.
            return await FillInCodes(entities, () =>
            {
                currentProgress += step;
                progressbar?.Update(currentProgress);
            });
        }

        /// <summary>
        /// Passes straight to GetChoiceDependencies and returns its list.
        /// </summary>
        public async Task<IEnumerable<FieldDependencyEntity>> GetFieldDependenciesForFields(IEnumerable<FieldTypeEntity> fieldDefinitions)
        {
            return await GetChoiceDependencies(fieldDefinitions);
        }

        public async Task AddDocumentsForDocumentForm(UploadParams uploadParams)
        {
            var backup = RestService.CancellationTokenSource;
            try
            {
                // Uploads temporarily take over the shared static cancellation source so the
                // progress bar can cancel them. The previous source is restored even if the upload
                // fails.
                RestService.CancellationTokenSource = uploadParams.ProgressBar.CancellationTokenSource;

                // A new handler is created for each call. It gets the current RestService and the
                // connection service from the IoC container.
                var remoteDocumentHandler = new RemoteDocumentHandler(_restService, IoC.Get<IConnectionService>());
                await remoteDocumentHandler.AddNewDocumentsInPackages(uploadParams);
            }
            finally
            {
                RestService.CancellationTokenSource = backup;
            }

        }

        /// <summary>
        /// Sends new versions of the given documents. Unlike AddDocumentsForDocumentForm, it does
        /// not touch RestService's shared cancellation source.
        /// </summary>
        public async Task<Tuple<List<int>, UploadDetailsStructure>> UploadDocuments(DocumentFormEntity documentsForm, IEnumerable<DownloadedDocumentEntity> documents, ProgressbarRange progress)
        {
            var remoteDocumentHandler = new RemoteDocumentHandler(_restService, IoC.Get<IConnectionService>());
            return  await remoteDocumentHandler.SendNewDocumentVersion( documentsForm, documents, progress);
        }


        /// <summary>
        /// Makes no request: the document is handed back unchanged in an already completed task.
        /// </summary>
        public Task<DocumentEntity> AddDocumentForDocumentForm(DocumentFormEntity documentForm, DocumentEntity document)
        {
            return Task.FromResult(document);
        }


        #region helper functions

        /// <summary>
        /// The itemName serves both as the link rel on the project and as the array name in the
        /// response, for example "members" for both.
        /// </summary>
        private async Task<JToken> DownloadProjectItem(Entity project, string itemName)
        {
            var projectJson = await GetOneProjectStruct(project.GlobalID);
            var membersLink = GetLinkHrefForRel(projectJson.links, itemName);
            return await DownloadAllItems(membersLink, itemName);
        }

        /// <summary>
        /// Downloads every item behind href with embedded items in pages of 1000, starting at
        /// offset 0.
        /// </summary>
        private async Task<JToken> DownloadAllItems(string href, string itemName)
        {
            var offset = 0;

            var parameters = new Dictionary<string, string>
                {
                    {"embedded", "1"},
                    { "page_offset", $"{offset}"},
                    { "page_size", $"{1000}"}
                };

            return await DownloadAllItemsWithParameters(href, itemName, parameters, offset);
        }

        private async Task<JToken> DownloadAllItemsWithParameters(string href, string itemName, Dictionary<string, string> parameters, int offset)
        {
            // The parameters dictionary belongs to the caller and is changed in place, so it ends
            // up holding the final offset.
            var lastPage = false;
            JToken response = null;

            while (!lastPage)
            {
                JToken res = null;
                // Each page's result starts as null. If the call throws, the exception is
                // written to the console and passed on to the caller.
                try
                {
                    res = await _restService.CallApiAsync<JToken, JToken>(href, parameters: parameters);
                }
                catch (Exception e) {
                    Console.WriteLine(e.StackTrace);
                    throw;
                }
                if (response == null)
                {
                    response = res;
                }
                else
                {
                    // Every page after the first is spliced onto the first page's array, so the
                    // returned token keeps the first page's meta and links but holds the items of
                    // all pages. If the first page's array is empty, Last() throws.
                    response[itemName].Last().AddAfterSelf(res[itemName].Values<JToken>());
                }

                // The server marks the final page with last_page equal to 1. The offset then moves
                // on by the page size the server reports, not by the size that was asked for.
                lastPage = res["meta"]["last_page"].Value<int>() == 1;
                // For example, with 2500 items and a reported page size of 1000, the requests use
                // offsets 0, 1000 and 2000. The third page reports last_page 1, and the returned
                // array holds all 2500 items.
                offset = offset + res["meta"]["page_size"].Value<int>();
                parameters["page_offset"] = $"{offset}";

                res = null;
            }

            return response;
        }

        /// <summary>
        /// Collects the project's form definitions page by page into typed objects. Only the
        /// properties used when building form entities are requested, and no page_size is sent, so
        /// the server's default applies.
        /// </summary>
        private async Task<List<ProjDocFieldTypeJsonEmbedded>> DownloadAllDocumentForms(string href)
        {
            var offset = 0;
            var parameters = new Dictionary<string, string>
            {
                {"embedded", "1"},
                { "page_offset", $"{offset}"},
                { "properties", "name,names_translated,identification,allowed_to_forward,allowed_to_send,allowed_to_sendas,allowed_to_sendnew"}
            };

            var lastPage = false;
            var docForms = new List<ProjDocFieldTypeJsonEmbedded>();

            while (!lastPage)
            {
                var documentForms = await _restService.CallApiAsync<JToken, DocumentFormDefinitionsJsonStructEmbedded>(href, parameters: parameters);
                docForms.AddRange(documentForms.documentFormDefinitions);

                // Here meta.lastPage is already a boolean on the typed struct, unlike the numeric
                // last_page checked in the JToken-based loops.
                lastPage = documentForms.meta.lastPage;
                offset = offset + documentForms.meta.pageSize;
                parameters["page_offset"] = $"{offset}";
            }

            return docForms;
        }

        /// <summary>
        /// Loads the project's members, works out the current user's roles, and stores the member
        /// list on the project.
        /// </summary>
        public async Task DownloadProjectMembers(ProjectEntity project)
        {
            var membersJson = await DownloadProjectItem(project, "members");
            // GlobalId is the member's self href. This is the value matched when
            // GetFilteredDocuments maps href criteria to usernames.
            var memberList = membersJson["members"].Select(member => new ProjectMember
            {
                GlobalId = member.GetHrefForRel("self"),
                Username = member["username"]?.ToString(),
                NameFormatted = member["name_formatted"]?.ToString(),
                Firstname = member["firstname"]?.ToString(),
                Lastname = member["lastname"]?.ToString()
            }).ToList();

            var currentUserName = await Settings.Get(SettingsDefinitions.current_username);
            if (currentUserName != null)
            {
                // The stored username is lowercased before matching, and server usernames are
                // matched ignoring case. If the current user is not a member,
                // UserNotFoundException is thrown.
                currentUserName = currentUserName.ToLower();
                var currentMemberJson = membersJson["members"].FirstOrDefault(member =>
                        member.Value<string>("username")?.Equals(currentUserName, StringComparison.OrdinalIgnoreCase) ??
                                false);
                if(currentMemberJson == null) 
                {
                    throw new UserNotFoundException(currentUserName);
                }
                // The member's own roles come from RoleManagement, which uses the member JSON and
                // the current RestService.
                var roles = await _roleManagement.LoadMemberRoles(currentMemberJson, _restService);

                // This sequence is lazy and is only evaluated by the string.Join below.
                var currentRolesIDs = roles.Select(role => role["identification"].ToString());

                // Roles flagged role_all_internal_members are added to the user's own roles. The
                // combined ids are stored comma-separated on the current user's member entry.
                var extRoles = (await DownloadProjectItem(project, "roles"))["roles"].Where(x =>
                    x["role_all_internal_members"].Value<bool>()).Select(x => x["identification"].ToString());

                // For example, own roles "a" and "b" plus internal role "c" give "a,b,c". Concat
                // keeps duplicates.
                var assignedRolesIDs = string.Join(",", currentRolesIDs.Concat(extRoles));

                // The matching member was found in the JSON with the same comparison above, so
                // First finds the entry built from it.
                memberList.First(m => m.Username.Equals(currentUserName, StringComparison.OrdinalIgnoreCase)).RolesId = assignedRolesIDs;

                // The member list is stored only when a current username is set. Otherwise the
                // project's member list stays unchanged.
                project.ProjectMemberList = memberList;
            }
        }

        /// <summary>
        /// Downloads the project's distribution lists and replaces the project's list with them.
        /// Each group keeps its self href and its names_translated JSON as text.
        /// </summary>
        public async Task DownloadDistributionGroupList(ProjectEntity project)
        {
            var distributionGroupListJson = await DownloadProjectItem(project, "distribution_lists");
            project.DistributionGroupList = distributionGroupListJson["distribution_lists"].Select(distrib => new DistributionGroup
            {
                GlobalId = distrib.GetHrefForRel("self"),
                NamesTranslated = distrib["names_translated"].ToString()
            }).ToList();
        }

        /// <summary>
        /// Makes two requests, first the session and then the member it points to, and copies the
        /// username and names from the "member" object.
        /// </summary>
        public async Task<ProjectMember> GetUserLoginFromSession()
        {
            var session = await GetSessionInfo();
            var userLogin =
                (await _restService.CallApiAsync<JToken, JToken>(session.session.member.href))[
            "member"];

            return new ProjectMember
            {
                Username= userLogin["username"].ToString(),
               Firstname = userLogin["firstname"].ToString(),
                Lastname = userLogin["lastname"].ToString()
            };
        }

        /// <summary>
        /// The session endpoint is relative, so it resolves against the server set on the current
        /// RestService.
        /// </summary>
        public async Task<SessionInfo> GetSessionInfo()
        {
            return await _restService
                .CallApiAsync<JObject, SessionInfo>("api/session");
        }

        private async Task<List<FieldTypeEntity>> FillInCodes(List<FieldTypeEntity> fields, Action updateProgress)
        {
            // At most 8 fields load in parallel. Only visible fields are filled: code lists get
            // their codes, and member and company lists get their choices.
            await fields.ForEachParallelLimited(8, async field =>
            {
                if (field.IsVisible)
                {
                    if (field.Type.Is("code_list"))
                    {
                        // CoreJson holds the field definition JSON. Its "codes" and
                        // "compose_choices" links give all defined codes and the codes that may be
                        // chosen.
                        var typeJson = JToken.Parse(field.CoreJson);
                        var codesLinks = typeJson.GetHrefForRel("codes");

                        var composeChoices = typeJson.GetHrefForRel("compose_choices");
                        // Both downloads start before either is awaited, so the two requests
                        // overlap.
                        var codesTask = DownloadAllItems(codesLinks, "codes");
                        var allowedCodesTask = DownloadAllItems(composeChoices, "compose_choices");

                        await Task.WhenAll(codesTask, allowedCodesTask);
                        // Result does not block here, because WhenAll has already completed both
                        // tasks.
                        field.FieldCodesList = codesTask.Result.ToObject<FieldCodes>();

                        var allowedCodes = allowedCodesTask.Result;
                        // When the composable choices differ in count from all codes, each code is
                        // flagged as restricted if its identification is not among the allowed
                        // choice values. When the counts are equal, no flag is set.
                        if (field.FieldCodesList.codes.Count !=
                            allowedCodes["compose_choices"].Count())
                        {
                            // For example, codes A to E with compose choices A, B and C: A, B and
                            // C get isRestricted false, and D and E get true. The code objects are
                            // changed in place and gathered into a new list.
                            var changedFieldCodes = new FieldCodes { codes = new List<CodesClass>() };
                            var allowedCodesList = allowedCodes["compose_choices"].Select(i => i["value"].Value<string>()).ToList();
                            foreach (var code in field.FieldCodesList.codes)
                            {
                                code.isRestricted = !allowedCodesList.Contains(code.identification);
                                changedFieldCodes.codes.Add(code);
                            }

                            field.FieldCodesList = changedFieldCodes;
                        }

                    }
                    else if (field.Type.Is("member_list") || field.Type.Is("company_list"))
                    {
                        // For member and company lists, the choices themselves become the code
                        // list. Each code's identification is the choice's value href.
                        var typeJson = JToken.Parse(field.CoreJson);
                        var composeChoices = typeJson.GetHrefForRel("compose_choices");
                        var memberJToken = await DownloadAllItems(composeChoices, "compose_choices");
                        var choiceReferences = new Dictionary<string, CodesClass>();
                        // Choices are walked in reverse so that, for a duplicate href, the last
                        // occurrence is kept. The values are reversed back at the end. Entries
                        // without a value object are skipped.
                        foreach (var values in memberJToken["compose_choices"].Reverse())
                        {
                            // For example, choices [h1 "X", h2 "Y", h1 "Z"] keep h1 with text "Z"
                            // and h2 with "Y".
                            if (!values["value"].HasValues ||
                                choiceReferences.ContainsKey(values["value"]["href"].Value<string>()))
                            {
                                continue;
                            }
                            // Each choice gets a single description, its "formatted" text,
                            // labelled en_US whatever the user's language.
                            var language = new LanguageJsonStruct
                            {
                                language = "en_US", text = values["formatted"].Value<string>()
                            };
                            var code = new CodesClass
                            {
                                identification = values["value"]["href"].Value<string>(),
                                descriptions_translated = new List<LanguageJsonStruct> { language },
                                isRestricted = false
                            };
                            choiceReferences.Add(code.identification, code);
                        }

                        field.FieldCodesList = new FieldCodes
                        {
                            codes = choiceReferences.Values.Reverse().ToList()
                        };
                    }
                }
            }, "FieldLoop");

            // Progress is reported once, after every field has finished.
            updateProgress();

            return fields;
        }

        #region choice_dependencies

        /// <summary>
        /// Goes through the fields one at a time. For each code, member or company list whose
        /// choices depend on an upward field, it requests the dependency table and returns one
        /// entry per upward value.
        /// </summary>
        private async Task<IEnumerable<FieldDependencyEntity>> GetChoiceDependencies(IEnumerable<FieldTypeEntity> fields)
        {
            var allOutput = new List<FieldDependencyEntity>();

            foreach (var field in fields)
            {
                if (_dependencyIds.Contains(field.Type))
                {
                    var typeJson = JToken.Parse(field.CoreJson);

                    var dependencyUpwards = typeJson["choices_depend_on_upwards"];
                    // Only fields whose choices depend on an upward field produce dependencies.
                    // Each dependency pairs an upward value with its allowed target values.
                    if (dependencyUpwards.HasValues)
                    {
                        // The upward field's title becomes RootField, and the dependent field's
                        // Name becomes TargetField.
                        var dependencyRoot =
                            dependencyUpwards["title"].ToString();

                        // GetHrefForRel on the field JSON gives the link to the table mapping
                        // upward values to allowed choices.
                        var dependency = typeJson.GetHrefForRel("choices_dependencies");

                        var choiceDependencies =
                            await _restService.CallApiAsync<JToken, JToken>(dependency, parameters: EmbeddedParams);
                        choiceDependencies = choiceDependencies["choices_dependencies"];

                        try
                        {
                            var choicesForValues = choiceDependencies
                                .Select(choicesforvalue =>
                                {
                                    // The upward value is read as text and is null when the entry
                                    // has no such value.
                                    var value = choicesforvalue?["dependent_on_upward_choice"]?["value"]?.ToString();
                                    // A dependency entry without choices is treated as an empty
                                    // array, so the upward value maps to no target values.
                                    JToken choices = choicesforvalue?["choices"] ?? "[]";

                                    return Tuple.Create(value, choices);
                                }).Select(choiceDep =>
                                {
                                    var choices = choiceDep.Item2;
                                    // For code lists, each choice's "value" is turned into text.
                                    // For a string value that is the code itself.
                                    var ids = choices.Select(choice => choice["value"].ToString());
                                    var result = Tuple.Create(choiceDep.Item1, ids.ToList());

                                    if (choices != null)
                                    {
                                        if (field.Type.Is("member_list") ||
                                            field.Type.Is("company_list"))
                                        {
                                            // For member and company lists the target values are
                                            // the raw JSON text of each choice's value. Entries
                                            // whose value cannot be read are skipped silently.
                                            result = Tuple.Create(choiceDep.Item1, ChoiceIdsHelper(choices));
                                        }
                                    }

                                    return result;
                                }).ToList();

                            // Each (upward value, allowed values) pair becomes one dependency
                            // entry for this field.
                            var returnList = choicesForValues.Select(choiceTuple =>
                            {
                                return new FieldDependencyEntity
                                {
                                    RootField = dependencyRoot,
                                    TargetField = field.Name,
                                    RootValue = choiceTuple.Item1,
                                    TargetValues2 = choiceTuple.Item2
                                };
                            }).ToList();

                            allOutput.AddRange(returnList);
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }
                }
            }

            return allOutput;
        }

        /// <summary>
        /// Turns each choice's "value" token into its JSON text. JToken.ToString writes indented
        /// JSON, so object values come out as multi-line text.
        /// </summary>
        private List<string> ChoiceIdsHelper(JToken choicesStructList)
        {
            var listOfChoiceIds = new List<string>();
            foreach (var dependentField in choicesStructList)
            {
                try
                {
                    var option = dependentField["value"];
                    // If the value cannot be converted to ProjDocFieldTypeJson, the catch below
                    // skips the entry, so only convertible values reach the list.
                    var choice = option.ToObject<ProjDocFieldTypeJson>();
                    listOfChoiceIds.Add(option.ToString());
                }
                catch (Exception)
                {
                }
            }

            return listOfChoiceIds;
        }

        #endregion

        #endregion

        #region helper functions

        /// <summary>
        /// A null links sequence makes Single throw ArgumentNullException.
        /// </summary>
        private static string GetLinkHrefForRel(IEnumerable<LinkJson> links, string linkRel)
        {
            // Single throws unless exactly one link has this rel. Rels are compared
            // case-sensitively.
            return links.Single(link => String.CompareOrdinal(link.rel, linkRel) == 0).href;
        }
        
        #endregion

    }
}
