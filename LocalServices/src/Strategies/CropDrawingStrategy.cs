/*
 * Drawing action that opens the selected drawing's file path in the PDF viewer page in crop mode,
 * and returns the navigation task for the caller to await.
 */
using System.Threading.Tasks;
using CoreServices;
using CoreServices.StorageService.Models;
using CoreServices.Utils;

namespace LocalServices.Strategies
{
    public class CropDrawingStrategy : IDrawingActionStrategy
    {
        public Task ExecuteAsync(DownloadedDocumentEntity selectedDocumentEntity, AttachementStruct selectedDrawingPath, INavigationService navigationService,
            uint pagesToPop)
        {
            return navigationService.GoToPdfViewerPageAsync(selectedDrawingPath.Path, PdfViewerMode.Crop);
        }
    }
}
