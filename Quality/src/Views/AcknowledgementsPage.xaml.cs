using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AcknowledgementsPage : BasePage
    {
        public AcknowledgementsPage(object viewModel) : base(viewModel)
        {
            InitializeComponent();
        }
    }
}
