using CoreServices.StorageService.Models;
using System.Threading.Tasks;

namespace CoreServices
{
    /// <summary>
    /// Runs the action chosen for a drawing; pagesToPop says how many pages to remove from the
    /// navigation stack afterwards.
    /// </summary>
    public interface IDrawingActionStrategy
    {
        /// <summary>
        /// Executes the drawing action.
        /// Is called by the drawing page (once if there is only one page of drawings, twice if both MAD and Quantitative drawing pages are shown)
        /// or when the same was called before.
        /// </summary>
        Task ExecuteAsync(DownloadedDocumentEntity selectedDocumentEntity, AttachementStruct selectedDrawingPath, INavigationService navigationService, uint pagesToPop);
    }
}
