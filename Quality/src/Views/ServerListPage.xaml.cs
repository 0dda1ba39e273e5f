using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServerListPage : BasePage
    {
        public ServerListPage(object viewModel) : base(viewModel)
        {
            InitializeComponent();
        }
    }
}
