using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : BasePage
    {
        public SettingsPage(object viewModel) : base(viewModel)
        {
            InitializeComponent();
        }
    }
}
