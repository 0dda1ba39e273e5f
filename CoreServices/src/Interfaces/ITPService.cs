/*
 * Data source for projects, their document form definitions and documents, plus adding a document
 * to a form. Four of its methods share their signatures with IBusinessLogic.
 */
using CoreServices.StorageService.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CoreServices.Interfaces
{
    public interface ITPService
    {
        Task<List<ProjectEntity>> GetAllProjectsAsync();

        Task<ProjectEntity> GetProject(string projectId);

        Task<IEnumerable<DocumentFormEntity>> GetDocumentFormDefForProject(ProjectEntity project);

        Task<IEnumerable<DocumentEntity>> GetDocuments(DocumentFormEntity documentForm);

        Task<DocumentEntity> AddDocumentForDocumentForm(DocumentFormEntity documentForm, DocumentEntity document);
    }
}
