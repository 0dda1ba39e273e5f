using System.Threading.Tasks;
using CoreServices.VMs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    /// <summary>
    /// A text, number, date or time field: the entry holds the value as the document stores it
    /// (a date as yyyy-MM-dd, a time as HH:mm).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntryFieldView : ContentView
    {
        public EntryFieldView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is SimpleComponentVM field)
            {
                Value.Placeholder = field.FieldKind == FieldKind.date ? "yyyy-MM-dd" : field.FieldKind == FieldKind.time ? "HH:mm" : null;
                Value.Keyboard = field.FieldKind == FieldKind.integer || field.FieldKind == FieldKind.floatField ? Keyboard.Numeric : Keyboard.Default;
                field.SetupDelegates(() => Value.Text, value =>
                {
                    Value.Text = value;
                    return Task.CompletedTask;
                });
            }
        }
    }
}
