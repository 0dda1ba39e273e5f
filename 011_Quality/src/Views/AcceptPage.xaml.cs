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
    /// Accept or reject: the check fields (status, comment, photos) and the save button; "+" adds photos to the check photos.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AcceptPage : BasePage
    {
        public AcceptPage(object viewModel) : base(viewModel)
        {
            InitializeComponent();
        }

        private async void OnAddPhotosClicked(object sender, EventArgs e)
        {
            var photoField = ((AcceptPageVM)BindingContext).Components.OfType<InlinePhotoComponentVM>().FirstOrDefault(field => !field.ReadOnly);
            var result = await IoC.Get<IFilePickerService>().GetFilesAsync();
            if (photoField != null && result.Status == FilePickerServiceStatus.Successful)
            {
                await PhotoFieldView.AddAsync(photoField, result.Paths.Select(HomePageViewModel.CopyToStorage).ToList());
            }
        }
    }
}
