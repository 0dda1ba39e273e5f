using System;
using CoreServices.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProgressBarView : ContentView
    {
        public ProgressBarView()
        {
            InitializeComponent();
        }

        private void OnCancelClicked(object sender, EventArgs e)
        {
            (BindingContext as ProgressBarViewModel)?.Cancel();
        }
    }
}
