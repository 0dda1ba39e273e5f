using System;
using CoreServices.PersistentSettings;
using LocalServices.VMs.Pages;
using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    /// <summary>
    /// The documents one after the other: the one at the view model's SelectedItem is shown, and paging
    /// moves it, as a swipe of the carousel does.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReadOnlyPage : BasePage
    {
        public ReadOnlyPage(object viewModel) : base(viewModel)
        {
            InitializeComponent();
        }

        private ReadOnlyPageVM ViewModel => (ReadOnlyPageVM)BindingContext;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ShowSelected();
        }

        private void OnPrevious(object sender, EventArgs e) => Move(-1);

        private void OnNext(object sender, EventArgs e) => Move(1);

        private void Move(int step)
        {
            var index = ViewModel.SelectedItem + step;
            if (index >= 0 && index < ViewModel.Items.Count)
            {
                ViewModel.SelectedItem = index;
                ShowSelected();
            }
        }

        private async void ShowSelected()
        {
            Document.BindingContext = ViewModel.Items[ViewModel.SelectedItem];
            await Settings.Set(SettingsDefinitions.current_carousel_document_id, ViewModel.SelectedItem.ToString(), StorageType.Ram);
            ViewModel.UpdateCarouselPage();
        }
    }
}
