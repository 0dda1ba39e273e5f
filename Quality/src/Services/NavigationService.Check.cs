using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.Controllers;
using CoreServices.QueryManager.Models;
using CoreServices.VMs;
using LocalServices;
using LocalServices.VMs.Pages;
using Quality.Views;

namespace Quality.Services
{
    /// <summary>
    /// The check pages: the downloaded documents' list, the download and local filters, the read-only
    /// pages, accept or reject, the documents an upload left, and the QR code reader.
    /// </summary>
    public partial class NavigationService
    {
        public Task GoToHomePageCheckAsync(string docId) => Push(new HomePageCheckViewModel(docId, Pack));

        public Task GoToExceptionDetailPageAsync(UploadResult uploadResult) => Push(new ExceptionDetailPageVM(Pack, uploadResult));

        /// <summary>
        /// The reader's page; null where the device has no QR code reader.
        /// </summary>
        public async Task<IQRCodeScanStrategy> GoToQRCodeScanPage()
        {
            var reader = IoC.Get<IQRCodeScanStrategy>();
            if (reader == null)
            {
                return null;
            }

            var page = new QRCodeScanPage(reader);
            HideMasterDetailPage();
            await Navigation.PushAsync(page);
            return page;
        }

        /// <summary>
        /// The controllers' navigation to the check pages.
        /// </summary>
        public static void AssignCheckDelegates()
        {
            NavigationService Current() => (NavigationService)IoC.NavigationService;
            BaseController.ShowHomePageCheck = formId => _ = Current().GoToHomePageCheckAsync(formId);
            BaseController.ShowDownloadFilterPage = async (formId, _) => await Current().Push(await FilterPageViewModel.ForDownloadAsync(formId, Pack));
            BaseController.ShowFilterPage = async (formId, _) => await Current().Push(await FilterPageViewModel.ForDownloadedAsync(formId, Pack));
            BaseController.ReadOnlyDocumentPageAsync = (controller, _, documents, selected) => Current().Push(new ReadOnlyPageVM(Pack, documents, selected, controller));
            BaseController.ShowAcceptPageAsync = async (formId, docId, title, reject, fromFullscreen, ids) =>
            {
                var editor = new QualityDocumentEditorVM(formId, DocumentEditorMode.AcceptReject, docId, IoC.PhotoService.DeletePhotoWithThumbnails, reject, ids != null);
                await editor.Initialized;
                await editor.Controller.LoadsFields(formId);
                await editor.CreateComponentVMs();
                await editor.InitializeUIComponents();
                await Current().Push(new AcceptPageVM(Pack, editor, title, reject, fromFullscreen, docId, ids));
            };
        }
    }
}
