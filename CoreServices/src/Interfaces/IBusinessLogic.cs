/*
 * Central business logic over projects, document forms, documents and drawings. It covers login
 * and session, shallow and full downloads and refreshes, deletion, server selection, migration and
 * access to the filter recommender. The download methods take an optional ProgressbarRange, which
 * defaults to null. The Reset methods and the GetCurrent...WithChildrenAsync methods work on a
 * current project and a current document form.
 */
using CoreServices.BusinnessLogic;
using CoreServices.QueryManager;
using CoreServices.QueryManager.Models;
using CoreServices.StorageService.Models;
using CoreServices.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CoreServices.Interfaces
{
    public interface IBusinessLogic
    {
        void ResetCurrentProject();
        void ResetCurrentDocumentForm();
        Task<DocumentFormEntity> GetDocumentFormWithChildren(string id);
        /// <summary>
        /// loginWithToken selects token-based login; the password parameter is passed either way.
        /// </summary>
        Task<bool> Login(string user, string password, bool loginWithToken);
        Task<ProjectMember> GetUserLoginFromSession();
        Task<SessionInfo> GetSessionInfo();
        Task<List<ProjectEntity>> GetAllProjectsAsync();
        Task<ProjectEntity> GetProject(string projectId);
        /// <summary>
        /// Generic save, limited by the where constraint to Entity subclasses.
        /// </summary>
        Task SaveEntity<T>(T item) where T : Entity;
        void SetUserCredentials(string login, string accessToken);
        Task Logout();
        Task PerformMigration();
        Task DownloadProjectsChildren(ProjectEntity project, ProgressbarRange progressbar = null);
        Task<IEnumerable<DocumentFormEntity>> GetDocumentFormDefForProject(ProjectEntity project);
        Task RecoverIfFailedRefresh();
        Task FullyDownloadDocumentForms(ProjectEntity project, List<string> docformsToDownload, ProgressbarRange progressbar = null);
        Task<bool> RefreshProjectList();
        Task DownloadAllProjectsShallow();
        /// <summary>
        /// wasFavorite defaults to false.
        /// </summary>
        Task<bool> RefreshProjectWithChildren(ProjectEntity project, ProgressbarRange progressbar = null, bool wasFavorite = false);
        DownloadedDocumentEntity CreateDocumentPrototype(DocumentFormEntity documentFormEntity);
        Task<DocumentFormEntity> GetCurrentDocumentFormWithChildrenAsync();
        Task<ProjectEntity> GetCurrentProjectWithChildrenAsync();
        Task<IEnumerable<DocumentEntity>> GetDocuments(DocumentFormEntity documentForm);
        Task<IEnumerable<DownloadedDocumentEntity>> GetDownloadedDocuments(DocumentFormEntity documentForm);
        /// <summary>
        /// Defaults to DeleteFromDb, unlike DeleteProject, where the caller must choose a
        /// DeleteOption.
        /// </summary>
        Task DeleteDocumentForm(DocumentFormEntity docformdef, DeleteOption deleteOption = DeleteOption.DeleteFromDb);
        Task DeleteProject(ProjectEntity project, DeleteOption deleteOption);
        Task FirstFetchAllProjects();
        Task FetchProjectsDocumentForms(ProjectEntity project);
        Task<FilteredDocuments> FetchDrawingsDocuments(ProjectEntity project, DocumentFormEntity docForm);
        Task<FetchServerResult> FetchServers(bool downloadFromRemoteSource);
        Task ServerInstanceChanged();
        bool ShouldDownloadDrawings(IEnumerable<DocumentFormEntity> documentForms, DocumentFormEntity drawingForm);
        Task<DownloadResult> DownloadDrawingsFromHref(IEnumerable<string> documentHrefs, DocumentFormEntity QtyDrawingDocForm, ProgressbarRange progressbar = null);
        Task<IEnumerable<FieldTypeEntity>> GetFieldsForDocumentForm(DocumentFormEntity documentForm);
        Task<IEnumerable<FieldDependencyEntity>> GetFieldDependencyForDocumentForm(DocumentFormEntity documentForm);
        Task DownloadProjectWithChildrenAsync(ProjectEntity project, List<string> docformsToDownload, ProgressbarRange progressbar = null);
        IFilterCriteriaRecommender GetFilterCriteriaRecommender();
    }
}
