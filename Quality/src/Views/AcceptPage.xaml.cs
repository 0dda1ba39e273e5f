using System;
using System.Collections.Generic;
using System.Linq;
using CoreServices;
using CoreServices.Interfaces;
using CoreServices.VMs;
using LocalServices.VMs.Pages;
using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    /// <summary>
    /// Accept or reject: the check fields (status, comment, photos) and the save button; the camera button adds a photo to the check photos.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AcceptPage : BasePage
    {
        public AcceptPage(object viewModel) : base(viewModel)
        {
            InitializeComponent();
        }

        private async void OnTakePhotoClicked(object sender, EventArgs e)
        {
            var photoField = ((AcceptPageVM)BindingContext).Components.OfType<InlinePhotoComponentVM>().FirstOrDefault(field => !field.ReadOnly);
            var photo = await IoC.Get<ICameraService>().TakePhotoAsync();
            if (photoField != null && photo != null)
            {
                await PhotoFieldView.AddAsync(photoField, new List<string> { photo });
            }
        }
    }
}
