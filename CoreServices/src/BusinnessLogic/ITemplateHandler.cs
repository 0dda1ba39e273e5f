/*
 * Loads and saves document template values as a list of strings and field selection status as a
 * list of bools; both Save methods return a bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CoreServices.BusinnessLogic
{
    public interface ITemplateHandler
    {
        Task<List<string>> GetDocumentTemplateValues();

        Task<bool> SaveDocumentTemplateValues(List<string> newTemplateValues);

        Task<bool> SaveDocumentTemplateFieldSelectionStatus(List<bool> selectedFields);

        Task<List<bool>> LoadDocumentTemplateFieldSelectionStatus();
    }
}
