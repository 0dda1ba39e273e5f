using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.FilePicker;
using CoreServices.Interfaces;
using CoreServices.VMs;
using LocalServices.VMs.Pages;
using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    /// <summary>
    /// The document editor: one view per field, the "+" dialog that adds a photo, files, a scan or a drawing's pin to the photo field, the bottom toolbar.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddDocumentPage : BasePage
    {
        public AddDocumentPage(object viewModel) : base(viewModel)
        {
            InitializeComponent();
            var translation = IoC.TranslationService;
            TakePhoto.Text = translation.Localize("takePhoto");
            AddFile.Text = translation.Localize("addFile");
            Scan.Text = translation.Localize("scanDocument");
            Scan.IsVisible = IoC.Get<IDocumentScannerService>()?.IsScannerSupported() == true;
            Drawing.Text = translation.Localize("addDrawing");
        }

        private async void OnTakePhotoClicked(object sender, EventArgs e)
        {
            await AddAsync(async () =>
            {
                var photo = await IoC.Get<ICameraService>().TakePhotoAsync();
                return photo == null ? new List<string>() : new List<string> { photo };
            });
        }

        private async void OnAddFileClicked(object sender, EventArgs e)
        {
            await AddAsync(async () =>
            {
                var result = await IoC.Get<IFilePickerService>().GetFilesAsync();
                return result.Status == FilePickerServiceStatus.Successful ? result.Paths : new List<string>();
            });
        }

        private async void OnScanClicked(object sender, EventArgs e)
        {
            await AddAsync(async () =>
            {
                var viewModel = (AddDocumentPageVM)BindingContext;
                var pdf = await IoC.Get<IDocumentScannerService>().ScanDocument(viewModel);
                viewModel.ActivityIndicator.Hide();
                return string.IsNullOrEmpty(pdf) ? new List<string>() : new List<string> { pdf };
            });
        }

        private async void OnDrawingClicked(object sender, EventArgs e)
        {
            var viewModel = (AddDocumentPageVM)BindingContext;
            var editor = viewModel.DocumentEditor;
            viewModel.Dialog.Hide();
            await IoC.PdfDocumentService.AddDrawingToDocument(editor.ParentDocumentFormId, editor.CurrentPdfPin(), editor.GetCurrentlySelectedLocation(), async (pins, location, pages) =>
            {
                await IoC.NavigationService.PopPageAsync(pages);
                pins.Items.ForEach(item => editor.AddPin(item.SelectedPin));
                await AddAsync(() => Task.FromResult(pins.Items.Select(item => item.PhotoMetaData.Path).ToList()));
            });
        }

        private async Task AddAsync(Func<Task<List<string>>> pick)
        {
            var viewModel = (AddDocumentPageVM)BindingContext;
            viewModel.Dialog.Hide();
            var photoField = viewModel.Components.OfType<InlinePhotoComponentVM>().FirstOrDefault(field => !field.ReadOnly && field.AllowPhotolistEdit);
            if (photoField != null)
            {
                await PhotoFieldView.AddAsync(photoField, await pick());
            }
        }
    }
}
