/*
 * Recommends filter criteria over downloaded documents. The Notify methods and
 * InitFromDownloadedDocuments feed it document changes. The query methods take allowed values as
 * tuples of field identification, value id and display text, while a current selection carries
 * only field identification and value id.
 */
using CoreServices.StorageService.Models;
using CoreServices.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CoreServices.BusinnessLogic
{
    public interface IFilterCriteriaRecommender
    {
        Task NotifyDocumentEdited(IEnumerable<DownloadedDocumentEntity> documents);
        Task NotifyDocumentDeleted(IEnumerable<DownloadedDocumentEntity> documents);
        Task NotifyDocumentFormChanged();
        Task RecomputeFilterCriteriaRecommendations();
        Task InitFromDownloadedDocuments();
        IEnumerable<(string fieldIdentification, string valueId, string valueText)> GetRecommendedCriteria(IEnumerable<(string fieldIdentification, string valueId, string valueText)> fieldAllowedValues);
        /// <summary>
        /// Takes the same inputs as GetRecommendedCriteriaForCurrentSelection, but returns a bool
        /// instead of a tuple sequence.
        /// </summary>
        bool RecommendedCriteriaPresent(IEnumerable<(string fieldIdentification, string valueId, string valueText)> fieldAllowedValues, IEnumerable<(string fieldIdentification, string valueId)> currentSelection);
        void ClearFilteringCache();
        IEnumerable<(string fieldIdentification, string valueId, string valueText)> GetRecommendedCriteriaForCurrentSelection(IEnumerable<(string fieldIdentification, string valueId, string valueText)> fieldAllowedValues, IEnumerable<(string fieldIdentification, string valueId)> currentSelection);
    }
}
