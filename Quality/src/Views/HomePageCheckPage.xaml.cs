using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePageCheckPage : BasePage
    {
        public HomePageCheckPage(object viewModel) : base(viewModel)
        {
            InitializeComponent();
        }
    }
}
