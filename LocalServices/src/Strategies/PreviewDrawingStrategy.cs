/*
 * Drawing action that opens the selected drawing's file path in the PDF viewer page in preview
 * mode, and returns the navigation task.
 */
using System.Threading.Tasks;
using CoreServices;
using CoreServices.StorageService.Models;
using CoreServices.Utils;

namespace LocalServices.Strategies
{
    public class PreviewDrawingStrategy : IDrawingActionStrategy
    {
        public Task ExecuteAsync(DownloadedDocumentEntity selectedDocumentEntity, AttachementStruct selectedDrawingPath, INavigationService navigationService,
            uint pagesToPop)
        {
            return navigationService.GoToPdfViewerPageAsync(selectedDrawingPath.Path, PdfViewerMode.Preview);
        }
    }
}
