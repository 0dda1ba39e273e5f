using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : BasePage
    {
        public HomePage(object viewModel) : base(viewModel)
        {
            InitializeComponent();
        }
    }
}
