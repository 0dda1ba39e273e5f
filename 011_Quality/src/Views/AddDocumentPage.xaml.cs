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
    /// The document editor: one view per field, the "+" dialog that adds a photo or files to the photo field, the bottom toolbar.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddDocumentPage : BasePage
    {
        public AddDocumentPage(object viewModel) : base(viewModel)
        {
            InitializeComponent();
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
