using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : BasePage
    {
        public LoginPage(object viewModel) : base(viewModel)
        {
            InitializeComponent();
        }
    }
}
