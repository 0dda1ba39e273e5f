using System.Linq;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.Controllers;
using CoreServices.VMs;
using LocalServices;
using LocalServices.VMs.Pages;

namespace Quality.Services
{
    /// <summary>
    /// The documents list of a form and the document editor (new, edit, preview, multi-edit).
    /// </summary>
    public partial class NavigationService
    {
        public Task GoToHomePageAsync(string docId) => Push(new HomePageViewModel(docId, Pack));

        /// <summary>
        /// BaseController's delegates that open the documents list and the editor.
        /// </summary>
        public void AssignDocumentDelegates()
        {
            BaseController.ShowHomePage = formId => GoToHomePageAsync(formId);
            BaseController.ShowAddDocumentPageAsync = (formId, photos, qrCode, location, files, pins) => ShowEditorAsync(new QualityDocumentEditorVM(formId,
                photos ?? files?.Select(file => new PhotoMetaData { Path = file }).ToList(), DeleteBitmaps, DocumentEditorMode.CreateNew, location, pins));
            BaseController.PopAndShowAddDocumentPageAsync = async (formId, photos, qrCode, location, files, pins, pages) =>
            {
                await PopPageAsync(pages);
                await BaseController.ShowAddDocumentPageAsync(formId, photos, qrCode, location, files, pins);
            };
            BaseController.ShowDocumentEditPageAsync = (formId, id) => ShowEditorAsync(new QualityDocumentEditorVM(formId, DocumentEditorMode.EditExisting, id, false, DeleteBitmaps));
            BaseController.ShowDocumentPreviewAsync = (formId, id) => ShowEditorAsync(new QualityDocumentEditorVM(formId, DocumentEditorMode.Preview, id, false, DeleteBitmaps));
            BaseController.ShowMultiEditPageAsync = (formId, ids) => ShowEditorAsync(new QualityDocumentEditorVM(formId, ids, DeleteBitmaps));
        }

        private static void DeleteBitmaps(string path) => IoC.PhotoService?.DeletePhotoWithThumbnails(path);

        /// <summary>
        /// The editor's fields are made and filled (from the photos, the template or the stored document) before its page opens.
        /// </summary>
        private async Task ShowEditorAsync(QualityDocumentEditorVM editor)
        {
            await editor.Initialized;
            await editor.Controller.LoadsFields(editor.ParentDocumentFormId);
            await editor.CreateComponentVMs();
            await editor.InitializeUIComponents();
            await Push(new AddDocumentPageVM(Pack, editor));
        }
    }
}
