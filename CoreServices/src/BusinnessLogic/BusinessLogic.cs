using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CoreServices.Interfaces;
using CoreServices.Migrations;
using CoreServices.PersistentSettings;
using CoreServices.QueryManager;
using CoreServices.QueryManager.Models;
using CoreServices.Services;
using CoreServices.StorageService.Data;
using CoreServices.StorageService.Models;
using CoreServices.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VelvoNia.Common;

namespace CoreServices.BusinnessLogic
{
    /// <summary>
    /// The facade of the app's data: the local database (QualityDbContext) and the server (QueryManager).
    /// </summary>
    public class BusinessLogic : IBusinessLogic
    {
        public static string AppVersion { get; set; } = "0.0.0";

        private readonly IPhotoService _photoService;
        private readonly IConnectionService _connectionService;
        private readonly QueryManager.QueryManager _queryManager;
        private readonly IFilterCriteriaRecommender _recommender;
        private QualityDbContext _dbContext;
        private DocumentFormEntity _currentDocumentForm;

        public BusinessLogic(IPhotoService photoService, IConnectionService connectionService, ISSoAuthorization ssoAuthorization, bool runFromTests)
        {
            _photoService = photoService;
            _connectionService = connectionService;
            _queryManager = new QueryManager.QueryManager(photoService, ssoAuthorization, runFromTests);
            _recommender = new FilterCriteriaRecommender(this);
        }

        public static ICapabilitiesBase Capabilities() => IoC.Get<ICapabilities>() as ICapabilitiesBase;

        public bool IsLocalCacheFilled { get; private set; }

        private QualityDbContext Db => _dbContext ?? (_dbContext = new QualityDbContext());

        #region Start and session

        public void InitSettingsBackend()
        {
            Settings.Init(Db);
        }

        public async Task Initialize()
        {
            await _queryManager.FetchServiceUrlAndCodeFromSettings();
            IsLocalCacheFilled = await Db.IsDataPresentAndIntegral();
        }

        public Task PerformMigration()
        {
            return new VersionMigrator(Db, AppVersion, IoC.ServicePack, IoC.StorageService, IoC.Get<ISecureStorageService>()).PerformMigration();
        }

        public async Task<FetchServerResult> FetchServers(bool downloadFromRemoteSource)
        {
            if (downloadFromRemoteSource)
            {
                var url = (Environment.GetEnvironmentVariable("QUALITY_INSTANCE_SERVER_URL") ?? ConstSettings.instanceServerUrl) + ConfigurableSettings.InstancesKeyRequest;
                using (var client = new HttpClient())
                {
                    var credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{ConfigurableSettings.instanceServerUsername}:{ConfigurableSettings.instanceServerPassword}"));
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", credentials);
                    var response = await client.GetAsync(url);
                    if (response.IsSuccessStatusCode)
                    {
                        var instances = JToken.Parse(await response.Content.ReadAsStringAsync())["instances"];
                        await Settings.Set(SettingsDefinitions.remote_servers_json, instances.ToString(Formatting.None));
                        return new FetchServerResult { DownloadedRightNow = true };
                    }
                    Logger.Warning($"Fetching servers returned {response.StatusCode}");
                }
            }
            return new FetchServerResult { DownloadedRightNow = false };
        }

        public Task ServerInstanceChanged()
        {
            return _queryManager.FetchServiceUrlAndCodeFromSettings();
        }

        public async Task<bool> Login(string user, string password, bool loginWithToken)
        {
            await _queryManager.Login(user, password, loginWithToken);
            return true;
        }

        public void SetUserCredentials(string login, string accessToken) => _queryManager.SetUserCredentials(login, accessToken);

        public Task<ProjectMember> GetUserLoginFromSession() => _queryManager.GetUserLoginFromSession();

        public Task<SessionInfo> GetSessionInfo() => _queryManager.GetSessionInfo();

        public async Task Logout()
        {
            await _queryManager.Logout();
        }

        public async Task FirstRunInitLocalCache()
        {
            await Settings.Set(SettingsDefinitions.download_success, "0");
            await Db.CleanDb();
            await FirstFetchAllProjects();
            await Settings.Set(SettingsDefinitions.download_success, "1");
            IsLocalCacheFilled = true;
        }

        #endregion

        #region Projects and document forms

        public void ResetCurrentProject()
        {
            _currentDocumentForm = null;
        }

        public void ResetCurrentDocumentForm()
        {
            _currentDocumentForm = null;
        }

        public Task<List<ProjectEntity>> GetAllProjectsAsync() => Db.GetAllProjectsAsync();

        public Task<ProjectEntity> GetProject(string projectId) => Db.GetProject(projectId);

        public async Task<ProjectEntity> GetCurrentProjectWithChildrenAsync()
        {
            return await Db.GetProject(await Settings.Get(SettingsDefinitions.current_project));
        }

        public async Task<DocumentFormEntity> GetCurrentDocumentFormWithChildrenAsync()
        {
            var id = await Settings.Get(SettingsDefinitions.current_documentform);
            if (_currentDocumentForm == null || _currentDocumentForm.GlobalID != id)
            {
                _currentDocumentForm = await GetDocumentFormWithChildren(id);
            }
            return _currentDocumentForm;
        }

        public async Task<DocumentFormEntity> GetDocumentFormWithChildren(string id)
        {
            var form = await Db.GetDocumentForm(id);
            if (form != null)
            {
                await Db.GetFieldsForDocumentForm(form);
                await Db.GetFieldDependencyForDocumentForm(form);
                await Db.GetDocumentTemplatesForDocumentForm(form);
                form.FieldTypeEntityList = form.FieldTypeEntityList.OrderBy(f => f.SequenceNumber).ToList();
            }
            return form;
        }

        public Task<IEnumerable<DocumentFormEntity>> GetDocumentFormDefForProject(ProjectEntity project) => Db.GetDocumentFormDefForProject(project);

        public Task<IEnumerable<FieldTypeEntity>> GetFieldsForDocumentForm(DocumentFormEntity documentForm) => Db.GetFieldsForDocumentForm(documentForm);

        public Task<IEnumerable<FieldDependencyEntity>> GetFieldDependencyForDocumentForm(DocumentFormEntity documentForm) => Db.GetFieldDependencyForDocumentForm(documentForm);

        public Task FirstFetchAllProjects() => DownloadAllProjectsShallow();

        public async Task DownloadAllProjectsShallow()
        {
            var local = (await Db.GetAllProjectsAsync()).ToDictionary(p => p.GlobalID);
            var remote = await _queryManager.GetAllProjects();
            var added = new List<ProjectEntity>();
            foreach (var project in remote)
            {
                if (local.TryGetValue(project.GlobalID, out var existing))
                {
                    existing.Name = project.Name;
                    existing.NamesTranslated = project.NamesTranslated;
                    existing.Acronym = project.Acronym;
                    existing.Identification = project.Identification;
                    await Db.SaveEntity(existing);
                }
                else
                {
                    added.Add(project);
                }
            }
            await Db.AddEntities(added);
        }

        public async Task<bool> RefreshProjectList()
        {
            try
            {
                await DownloadAllProjectsShallow();
                return true;
            }
            catch (Exception e)
            {
                Logger.Error("Refreshing the project list failed", e);
                return false;
            }
        }

        public async Task FetchProjectsDocumentForms(ProjectEntity project)
        {
            var remoteForms = (await _queryManager.GetDocumentFormDefForProject(project)).ToList();
            await _queryManager.DownloadProjectMembers(project);
            await _queryManager.DownloadDistributionGroupList(project);
            await Db.SaveEntity(project);

            var localForms = (await Db.GetDocumentFormDefForProject(project)).ToDictionary(f => f.GlobalID);
            var newForms = new List<DocumentFormEntity>();
            foreach (var form in remoteForms)
            {
                form.DownloadFilterId = ConstSettings.DefaultDownloadFilter;
                if (localForms.TryGetValue(form.GlobalID, out var existing))
                {
                    CopyFormConfiguration(form, existing);
                    await Db.SaveEntity(existing);
                }
                else
                {
                    newForms.Add(form);
                }
            }
            if (newForms.Any())
            {
                await Db.AddEntities(newForms.Select(f => { f.ProjectId = project.ID; return f; }));
            }
        }

        public async Task FullyDownloadDocumentForms(ProjectEntity project, List<string> docformsToDownload, ProgressbarRange progressbar = null)
        {
            var forms = (await Db.GetDocumentFormDefForProject(project)).ToList();
            var drawingForm = forms.FirstOrDefault(f => f.IsDrawingForm());
            var toDownload = forms.Where(f => docformsToDownload.Contains(f.GlobalID)).ToList();
            if (drawingForm != null && !toDownload.Contains(drawingForm) && !drawingForm.FullyDownloaded && ShouldDownloadDrawings(toDownload, drawingForm))
            {
                toDownload.Add(drawingForm);
            }

            for (var i = 0; i < toDownload.Count; i++)
            {
                var form = toDownload[i];
                var range = progressbar?.Slice(i * 100 / toDownload.Count, (i + 1) * 100 / toDownload.Count);
                var fields = (await _queryManager.GetFieldsForDocumentForm(form, range)).ToList();
                var dependencies = (await _queryManager.GetFieldDependenciesForFields(fields)).ToList();
                await RemoveFormChildren(form, false);
                await Db.AddFieldToDocumentForm(form, fields);
                await Db.AddFieldDependencyToDocumentForm(form, dependencies);
                form.FullyDownloaded = true;
                form.FavoriteDocumentType = true;
                await Db.SaveEntity(form);
            }
            if (drawingForm != null && toDownload.Contains(drawingForm))
            {
                await DownloadDrawingsFromHref((await FetchDrawingsDocuments(project, drawingForm)).DocumentHrefs, drawingForm);
            }

            project.ContentDownloaded = true;
            project.FavoriteProject = true;
            await Db.SaveEntity(project);
            await Settings.Set(SettingsDefinitions.project_download_success, "1");
        }

        public async Task DownloadProjectWithChildrenAsync(ProjectEntity project, List<string> docformsToDownload, ProgressbarRange progressbar = null)
        {
            await FetchProjectsDocumentForms(project);
            await FullyDownloadDocumentForms(project, docformsToDownload, progressbar);
        }

        public async Task DownloadProjectsChildren(ProjectEntity project, ProgressbarRange progressbar = null)
        {
            await FetchProjectsDocumentForms(project);
            var forms = await Db.GetDocumentFormDefForProject(project);
            await FullyDownloadDocumentForms(project, forms.Select(f => f.GlobalID).ToList(), progressbar);
        }

        public bool ShouldDownloadDrawings(IEnumerable<DocumentFormEntity> documentForms, DocumentFormEntity drawingForm)
        {
            return drawingForm != null && documentForms.Any(f => f.HasDrawings);
        }

        /// <summary>
        /// Downloads the project's forms and the fields of its fully downloaded forms again, and moves
        /// the local documents onto the new field definitions.
        /// </summary>
        public async Task<bool> RefreshProjectWithChildren(ProjectEntity project, ProgressbarRange progressbar = null, bool wasFavorite = false)
        {
            try
            {
                await Settings.Set(SettingsDefinitions.project_refresh_success, "0");
                var remoteForms = (await _queryManager.GetDocumentFormDefForProject(project)).ToDictionary(f => f.GlobalID);
                await _queryManager.DownloadProjectMembers(project);
                await _queryManager.DownloadDistributionGroupList(project);
                project.FavoriteProject = project.FavoriteProject || wasFavorite;
                await Db.SaveEntity(project);

                var localForms = (await Db.GetDocumentFormDefForProject(project)).Where(f => f.FullyDownloaded).ToList();
                using var transaction = await Db.Database.BeginTransactionAsync();
                for (var i = 0; i < localForms.Count; i++)
                {
                    var form = await GetDocumentFormWithChildren(localForms[i].GlobalID);
                    if (!remoteForms.TryGetValue(form.GlobalID, out var remoteForm))
                    {
                        continue;
                    }
                    CopyFormConfiguration(remoteForm, form);
                    var range = progressbar?.Slice(i * 100 / localForms.Count, (i + 1) * 100 / localForms.Count);
                    var oldFields = form.FieldTypeEntityList.ToList();
                    var newFields = (await _queryManager.GetFieldsForDocumentForm(form, range)).ToList();
                    var dependencies = (await _queryManager.GetFieldDependenciesForFields(newFields)).ToList();

                    var prototype = CreatePrototype(newFields);
                    var checkProperties = new HashSet<string>(form.CheckProperties?.Values ?? Enumerable.Empty<string>());
                    var visible = form.GetAllVisibleProperties();
                    var documents = (await Db.GetDocuments(form)).Where(d => !(d is DownloadedDocumentEntity)).ToList();
                    var downloaded = (await Db.GetDownloadedDocuments(form)).ToList();
                    new DocumentRefreshService<DocumentEntity>(oldFields, newFields, documents, prototype, checkProperties, _photoService, visible).RefreshDocuments();
                    new DocumentRefreshService<DownloadedDocumentEntity>(oldFields, newFields, downloaded, prototype, checkProperties, _photoService, visible).RefreshDocuments();

                    await Db.DeleteEntitiesWithChildren<FieldTypeEntity>(new HashSet<int>(oldFields.Select(f => f.ID)));
                    await Db.DeleteEntitiesWithChildren<FieldDependencyEntity>(new HashSet<int>(form.FieldDependencyEntityList.Select(f => f.ID)));
                    await Db.AddFieldToDocumentForm(form, newFields);
                    await Db.AddFieldDependencyToDocumentForm(form, dependencies);
                    await Db.UpdateEntities(documents);
                    await Db.UpdateEntities(downloaded);
                    await Db.SaveEntity(form);
                }

                await transaction.CommitAsync();
                _currentDocumentForm = null;
                await Settings.Set(SettingsDefinitions.project_refresh_success, "1");
                return true;
            }
            catch (Exception e)
            {
                Logger.Error("Refreshing the project failed", e);
                await RecoverIfFailedRefresh();
                return false;
            }
        }

        public async Task RecoverIfFailedRefresh()
        {
            if (await Settings.Get(SettingsDefinitions.project_refresh_success) == "0")
            {
                Db.RollBackChanges();
                await Settings.Set(SettingsDefinitions.project_refresh_success, "1");
            }
        }

        public async Task DeleteDocumentForm(DocumentFormEntity docformdef, DeleteOption deleteOption = DeleteOption.DeleteFromDb)
        {
            await RemoveFormChildren(docformdef, true);
            if (deleteOption == DeleteOption.DeleteFromDb)
            {
                await Db.DeleteEntity(docformdef);
                return;
            }
            docformdef.FullyDownloaded = false;
            docformdef.FavoriteDocumentType = false;
            await Db.SaveEntity(docformdef);
        }

        public async Task DeleteProject(ProjectEntity project, DeleteOption deleteOption)
        {
            foreach (var form in (await Db.GetDocumentFormDefForProject(project)).ToList())
            {
                await DeleteDocumentForm(form, DeleteOption.DeleteFromDb);
            }
            if (deleteOption == DeleteOption.DeleteFromDb)
            {
                await Db.DeleteEntity(project);
                return;
            }
            project.ContentDownloaded = false;
            project.FavoriteProject = false;
            await Db.SaveEntity(project);
        }

        private async Task RemoveFormChildren(DocumentFormEntity form, bool withDocuments)
        {
            await Db.DeleteEntitiesWithChildren<FieldTypeEntity>(new HashSet<int>((await Db.GetFieldsForDocumentForm(form)).Select(e => e.ID)));
            await Db.DeleteEntitiesWithChildren<FieldDependencyEntity>(new HashSet<int>((await Db.GetFieldDependencyForDocumentForm(form)).Select(e => e.ID)));
            if (!withDocuments)
            {
                return;
            }
            await Db.DeleteEntitiesWithChildren<DocumentTemplateEntity>(new HashSet<int>((await Db.GetDocumentTemplatesForDocumentForm(form)).Select(e => e.ID)));
            var downloaded = (await Db.GetDownloadedDocuments(form)).ToList();
            DeleteDocumentsBitmaps(downloaded);
            await DeleteDocumentEntities(downloaded);
            await DeleteDocumentEntities((await Db.GetDocuments(form)).ToList());
        }

        private static void CopyFormConfiguration(DocumentFormEntity source, DocumentFormEntity target)
        {
            target.Name = source.Name;
            target.NamesTranslated = source.NamesTranslated;
            target.AllowedToForward = source.AllowedToForward;
            target.AllowedToSend = source.AllowedToSend;
            target.AllowedToSendas = source.AllowedToSendas;
            target.AllowedToSendnew = source.AllowedToSendnew;
            target.AttachmentProperty = source.AttachmentProperty;
            target.StandardPropertiesBlobbed = source.StandardPropertiesBlobbed;
            target.ReadonlyPropertiesBlobbed = source.ReadonlyPropertiesBlobbed;
            target.NumberingPropertiesBlobbed = source.NumberingPropertiesBlobbed;
            target.LocationPropertiesBlobbed = source.LocationPropertiesBlobbed;
            target.CheckPropertiesBlobbed = source.CheckPropertiesBlobbed;
            target.HistoryPropertiesBlobbed = source.HistoryPropertiesBlobbed;
            target.DescriptionPropertiesBlobbed = source.DescriptionPropertiesBlobbed;
            target.ResponsibilityPropertiesBlobbed = source.ResponsibilityPropertiesBlobbed;
            target.ClassificationPropertiesBlobbed = source.ClassificationPropertiesBlobbed;
            target.CostsPropertiesBlobbed = source.CostsPropertiesBlobbed;
            target.PinPropertiesBlobbed = source.PinPropertiesBlobbed;
            target.StatusConfigurationBlobbed = source.StatusConfigurationBlobbed;
            target.SectionsBlobbed = source.SectionsBlobbed;
            target.StartscreenButtonVisibilityBlobbed = source.StartscreenButtonVisibilityBlobbed;
            target.CreateHomescreenConfigurationBlobbed = source.CreateHomescreenConfigurationBlobbed;
            target.CheckHomescreenConfigurationBlobbed = source.CheckHomescreenConfigurationBlobbed;
            target.CreateScreenConfigurationClassBlobbed = source.CreateScreenConfigurationClassBlobbed;
            target.HasDrawings = source.HasDrawings;
            target.DownloadFilterIdBlobbed = source.DownloadFilterIdBlobbed ?? target.DownloadFilterIdBlobbed;
        }

        public IFilterCriteriaRecommender GetFilterCriteriaRecommender() => _recommender;

        #endregion

        #region Local documents and templates

        public Task SaveEntity<T>(T item) where T : Entity => Db.SaveEntity(item);

        public void RollBackDatabase() => Db.RollBackChanges();

        public Task<List<T>> GetTable<T>() where T : Entity => Db.GetTable<T>();

        public Task<List<T>> GetQueriedEntities<T, TCriteria>(Expression<Func<T, bool>> predicate, Expression<Func<T, TCriteria>> keySelector, int skipCount, int pageSize) where T : Entity
            => Db.GetQueriedEntities(predicate, keySelector, skipCount, pageSize);

        public Task<IEnumerable<DocumentEntity>> GetDocuments(DocumentFormEntity documentForm) => Db.GetDocuments(documentForm);

        public Task<IEnumerable<DownloadedDocumentEntity>> GetDownloadedDocuments(DocumentFormEntity documentForm) => Db.GetDownloadedDocuments(documentForm);

        public DownloadedDocumentEntity CreateDocumentPrototype(DocumentFormEntity documentFormEntity)
        {
            var prototype = CreatePrototype(documentFormEntity.FieldTypeEntityList);
            DocumentFormEntity.DocumentPrototype = prototype;
            return prototype;
        }

        private static DownloadedDocumentEntity CreatePrototype(IEnumerable<FieldTypeEntity> fields)
        {
            var values = fields.OrderBy(f => f.SequenceNumber).Select(field =>
            {
                if (ConstSettings.ListTypeConst.Contains(field.Type))
                {
                    return JsonConvert.SerializeObject(field.FieldCodesList.codes?.Select(code => new PropertyViewModel
                    {
                        Id = code.identification,
                        Name = code.descriptions_translated?.FirstOrDefault()?.text ?? code.identification,
                        Choose = code.identification == field.ComposeDefault
                    }).ToList() ?? new List<PropertyViewModel>());
                }
                return field.Type == "document_file_list" ? "[]" : field.ComposeDefault ?? string.Empty;
            }).ToList();
            return new DownloadedDocumentEntity { FieldValues = values, IsNew = true };
        }

        public DocumentEntity CreateDocument(string name, List<string> fieldValues, List<Tuple<string, string>> attachments)
        {
            return new DocumentEntity
            {
                Name = name,
                FieldValues = fieldValues,
                AttachementLocalFilenameListJson = JsonConvert.SerializeObject(attachments ?? new List<Tuple<string, string>>())
            };
        }

        public DocumentEntity CreateDocument(string name, string outgoingJson, string attachmentsJson)
        {
            return new DocumentEntity { Name = name, OutgoingJson = outgoingJson, AttachementLocalFilenameListJson = attachmentsJson };
        }

        public Task<DownloadedDocumentEntity> CreateDownloadedDocument(string name, List<string> fieldValues, List<Tuple<string, string>> documentAttachments,
            List<Tuple<string, string>> checkDocumentAttachments, List<Tuple<string, string>> remoteAttachments, List<string> attachmentMimeTypes, List<string> checkAttachmentMimeTypes)
        {
            return Task.FromResult(new DownloadedDocumentEntity
            {
                Name = name,
                FieldValues = fieldValues,
                AttachementLocalFilenameListJson = JsonConvert.SerializeObject(documentAttachments ?? new List<Tuple<string, string>>()),
                AttachementMimeTypes = attachmentMimeTypes ?? new List<string>(),
                CheckAttachementLocalFilenameListJson = JsonConvert.SerializeObject(checkDocumentAttachments ?? new List<Tuple<string, string>>()),
                CheckAttachementMimeTypes = checkAttachmentMimeTypes ?? new List<string>(),
                ServerCheckAttachments = remoteAttachments == null ? null : JsonConvert.SerializeObject(remoteAttachments)
            });
        }

        public Task<DocumentEntity> AddDocumentForDocumentForm(DocumentFormEntity documentForm, DocumentEntity document) => Db.AddDocumentForDocumentForm(documentForm, document);

        public Task<DocumentTemplateEntity> AddDocumentTemplateForDocumentForm(DocumentFormEntity documentForm, DocumentTemplateEntity template) => Db.AddDocumentTemplateToDocumentForm(documentForm, template);

        public Task<IEnumerable<DocumentTemplateEntity>> GetDocumentTemplatesForDocumentForm(DocumentFormEntity documentForm) => Db.GetDocumentTemplatesForDocumentForm(documentForm);

        public Task<bool> DeleteDocumentTemplateEntity(DocumentTemplateEntity template) => Db.DeleteEntity(template);

        public Task<bool> DeleteDocumentEntity(DocumentEntity document) => Db.DeleteEntity(document);

        public Task<bool> DeleteDocumentEntities<T>(IEnumerable<T> documents) where T : DocumentEntity
        {
            return Db.DeleteEntitiesWithChildren<DocumentEntity>(new HashSet<int>(documents.Select(d => d.ID)));
        }

        public void DeleteDocumentsBitmaps(IEnumerable<DownloadedDocumentEntity> documents)
        {
            foreach (var document in documents)
            {
                _photoService?.DeletePhotosWithThumbnails(document);
            }
        }

        #endregion

        #region Server documents

        public Task<FilteredDocuments> GetFilteredDocuments(Dictionary<string, FilterCriteria> filterCriteria, ProjectEntity project, DocumentFormEntity documentForm)
            => _queryManager.GetFilteredDocuments(filterCriteria, project, documentForm);

        public Task<FilteredDocuments> FetchDrawingsDocuments(ProjectEntity project, DocumentFormEntity docForm)
            => _queryManager.GetFilteredDocuments(null, project, docForm);

        public async Task<DownloadResult> DownloadDrawingsFromHref(IEnumerable<string> documentHrefs, DocumentFormEntity QtyDrawingDocForm, ProgressbarRange progressbar = null)
        {
            var hrefs = documentHrefs.ToList();
            var done = 0;
            return await DownloadAndSaveDocumentsWithProgress(hrefs, QtyDrawingDocForm,
                new CustomDownloadProgress(() => progressbar?.Update(++done * 100.0 / hrefs.Count), steps => progressbar?.Update((done += steps) * 100.0 / hrefs.Count)),
                progressbar?.Token ?? CancellationToken.None);
        }

        /// <summary>
        /// Documents already held locally (same GlobalID) are skipped; a new version replaces the local
        /// document with the same number.
        /// </summary>
        public async Task<DownloadResult> DownloadAndSaveDocumentsWithProgress(IEnumerable<string> documentHrefs, DocumentFormEntity documentForm, IDownloadProgress progress, CancellationToken cancellationToken)
        {
            var fields = (await Db.GetFieldsForDocumentForm(documentForm)).ToList();
            var local = (await Db.GetDownloadedDocuments(documentForm)).ToList();
            var localIds = new HashSet<string>(local.Select(d => d.GlobalID));
            var parser = new DocumentJson(fields, documentForm);
            int downloaded = 0, replaced = 0, already = 0;
            foreach (var href in documentHrefs)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }
                if (localIds.Contains(href))
                {
                    already++;
                    progress?.ProgressOneStep();
                    continue;
                }

                var json = await _queryManager.DownloadDocumentDefinitionAsync(href, cancellationToken);
                var document = parser.Parse(json);
                await _queryManager.DownloadAttachmentsAsync(document, documentForm.IsDrawingForm(), cancellationToken);
                var older = local.FirstOrDefault(d => parser.Number(d) != null && parser.Number(d) == parser.Number(document));
                if (older != null)
                {
                    await DeleteDocumentEntity(older);
                    replaced++;
                }
                await Db.AddDownloadedDocumentForDocumentForm(documentForm, document);
                downloaded++;
                progress?.ProgressOneStep();
            }
            await Settings.Set(SettingsDefinitions.check_download_success, "1");
            return new DownloadResult(downloaded, downloaded - replaced, already, cancellationToken);
        }

        public async Task SendDocumentsAll(UploadParams uploadParams)
        {
            await _queryManager.AddDocumentsForDocumentForm(uploadParams);
            await Settings.Set(SettingsDefinitions.last_upload_datetime, DateTime.Now.ToString("O"));
        }

        /// <summary>
        /// Uploads the checked documents as new versions; documents of which the server already holds a
        /// newer version are not sent and are listed in DownloadedDocumentsWithNewVersion.
        /// </summary>
        public async Task<UploadResult> UpdateDocuments(DownloadParams downloadParams, List<DownloadedDocumentEntity> documents, IProgress progress)
        {
            var form = downloadParams.DocumentFormEntity;
            var range = new ProgressbarRange(p => progress?.SetProgress(p), progress?.CancellationToken ?? CancellationToken.None);
            var localIds = documents.ToDictionary(d => d.GlobalID, d => d.ID);
            var versions = await _queryManager.CheckDocumentsForNewAndLocalVersion(documents, localIds, form, range.Slice(0, 30));
            var outdated = versions.Where(v => !string.IsNullOrEmpty(v.GlobalIDOfNewVersion)).Select(v => v.ID).ToList();
            var toUpload = documents.Where(d => !outdated.Contains(d.ID)).ToList();
            var result = await _queryManager.UploadDocuments(form, toUpload, range.Slice(30, 100));
            await Settings.Set(SettingsDefinitions.check_upload_success_or_new_version, "1");
            return new UploadResult
            {
                UploadedDocumentsIDs = result.Item1,
                DownloadedDocumentsWithNewVersion = outdated,
                UploadDetailsStructure = result.Item2
            };
        }

        #endregion
    }
}
