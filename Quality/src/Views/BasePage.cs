using CoreServices.Base;
using Xamarin.Forms;

namespace Quality.Views
{
    /// <summary>
    /// A page bound to its view model: appearing and the hardware back button go to the view model.
    /// </summary>
    public class BasePage : ContentPage
    {
        public BasePage(object viewModel)
        {
            BindingContext = viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as BasePageViewModel)?.OnAppearing();
        }

        /// <summary>
        /// The view model decides; when it leaves the press unhandled, its back command leaves the page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (!(BindingContext is BasePageViewModel viewModel))
            {
                return base.OnBackButtonPressed();
            }

            Device.BeginInvokeOnMainThread(async () =>
            {
                if (!await viewModel.OnHardwareBackButtonPressedAsync())
                {
                    viewModel.BackButtonPressed?.Execute(null);
                }
            });
            return true;
        }
    }
}
