using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LicensePage : BasePage
    {
        public LicensePage(object viewModel) : base(viewModel)
        {
            InitializeComponent();
        }
    }
}
