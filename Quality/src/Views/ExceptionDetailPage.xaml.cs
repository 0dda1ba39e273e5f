using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExceptionDetailPage : BasePage
    {
        public ExceptionDetailPage(object viewModel) : base(viewModel)
        {
            InitializeComponent();
        }
    }
}
