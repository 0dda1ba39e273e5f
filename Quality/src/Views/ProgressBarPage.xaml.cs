using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProgressBarPage : BasePage
    {
        public ProgressBarPage(object viewModel) : base(viewModel)
        {
            InitializeComponent();
        }
    }
}
