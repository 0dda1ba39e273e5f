using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : BasePage
    {
        public AboutPage(object viewModel) : base(viewModel)
        {
            InitializeComponent();
        }
    }
}
