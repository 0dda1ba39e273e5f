using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartPage : BasePage
    {
        public StartPage(object viewModel) : base(viewModel)
        {
            InitializeComponent();
        }
    }
}
