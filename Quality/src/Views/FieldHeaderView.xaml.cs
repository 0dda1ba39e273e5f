using System;
using CoreServices.VMs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    /// <summary>
    /// A field's name (a required field's marked with *) and its template pin: while pinning is on, a tap selects the field for the template or drops it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FieldHeaderView : ContentView
    {
        public FieldHeaderView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            FieldName.Text = (BindingContext as IComponentVM)?.Name?.Replace("[compose_required]", " *");
        }

        private void OnPinClicked(object sender, EventArgs e)
        {
            var field = (IComponentVM)BindingContext;
            field.SelectedToTemplate = !field.SelectedToTemplate;
        }
    }
}
