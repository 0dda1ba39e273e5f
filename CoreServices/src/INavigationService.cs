/*
 * Navigation contract for the app's pages: master-detail visibility control, popping pages, and
 * async moves to each page. Several moves carry the data that page needs, such as a document id, a
 * PDF file with an optional initial pin, or a drawing filter with its action and back strategies.
 * GoToQRCodeScanPage returns the scan strategy, whose OnScanResult event delivers the scanned
 * text. A progress bar page can show a plain message or be driven by an IDownloadStrategy.
 */
using CoreServices.Base;
using CoreServices.StorageService.Models;
using CoreServices.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CoreServices
{
    public interface INavigationService
    {
        bool IsMasterDetailPageVisible { get; }

        void OpenMasterDetailPage();
        void ShowMasterDetailPage();
        void HideMasterDetailPage();
        void EnableMasterDetailPage();
        void DisableMasterDetailPage();

        Task PopPageToRootAsync();

        Task PopPageAsync(bool animate = true);

        /// <summary>
        /// Pops a given number of pages; the uint type keeps the count from being negative.
        /// </summary>
        Task PopPageAsync(uint numberOfPagesToPop);

        Task GoToHomePageAsync(string docId);

        Task GoToHomePageCheckAsync(string docId);

        Task GoToAcknowledgementsPageAsync();

        Task GoToLicensePageAsync(string resourceId);

        Task GoToPickServerInstance();

        Task GoToStartPage();

        Task GoToPdfViewerPageAsync(string pdfFileName, PdfViewerMode pdfViewerMode, Pin initialPin = null);

        Task GoToManageProjectsAsync();

        bool IsManageProjectPageOnTop();

        Task GoToPickProjectAsync(PageType type);

        Task GoToPickProjectDocumentTypesAsync(string projectID);

        Task GoToSettingsPageAsync();

        Task GoToAuthPageAsync();

        string PeekPageName();

        Task ShowProgressBarPage(string message);

        Task HideProgressBarPage();

        Task ShowProgressBarPage(IDownloadStrategy downloadStrategy);

        Task StartUIFlowAsync();

        /// <summary>
        /// The filter maps a key to a list of values, the same shape as the initialFilter used by
        /// IPdfDocumentService.AddDrawingToDocument.
        /// </summary>
        Task GoToDrawingFilterPage(string drawingID, IDrawingActionStrategy drawingActionStrategy, IDrawingBackActionStrategy drawingBackActionStrategy, IDictionary<string, List<string>> filter);

        Task<IQRCodeScanStrategy> GoToQRCodeScanPage();

        /// <summary>
        /// The documents an upload left on the device, with why.
        /// </summary>
        Task GoToExceptionDetailPageAsync(QueryManager.Models.UploadResult uploadResult);

        Task GoToAboutPageAsync();
    }
}
