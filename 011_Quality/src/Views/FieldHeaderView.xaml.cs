using System;
using CoreServices.VMs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    /// <summary>
    /// A field's name and its template pin: while pinning is on, a tap selects the field for the template or drops it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FieldHeaderView : ContentView
    {
        public FieldHeaderView()
        {
            InitializeComponent();
        }

        private void OnPinClicked(object sender, EventArgs e)
        {
            var field = (IComponentVM)BindingContext;
            field.SelectedToTemplate = !field.SelectedToTemplate;
        }
    }
}
