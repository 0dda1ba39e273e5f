using System;
using System.Linq;
using CoreServices;
using CoreServices.FilePicker;
using CoreServices.VMs;
using LocalServices.VMs.Pages;
using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    /// <summary>
    /// The document editor: one view per field, the "+" dialog that adds photos to the photo field, the bottom toolbar.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddDocumentPage : BasePage
    {
        public AddDocumentPage(object viewModel) : base(viewModel)
        {
            InitializeComponent();
        }

        private async void OnAddPhotosClicked(object sender, EventArgs e)
        {
            var viewModel = (AddDocumentPageVM)BindingContext;
            viewModel.Dialog.Hide();
            var photoField = viewModel.Components.OfType<InlinePhotoComponentVM>().FirstOrDefault(field => !field.ReadOnly && field.AllowPhotolistEdit);
            var result = await IoC.Get<IFilePickerService>().GetFilesAsync();
            if (photoField != null && result.Status == FilePickerServiceStatus.Successful)
            {
                await PhotoFieldView.AddAsync(photoField, result.Paths.Select(HomePageViewModel.CopyToStorage).ToList());
            }
        }
    }
}
