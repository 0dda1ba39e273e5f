using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DrawingFilterPage : BasePage
    {
        public DrawingFilterPage(object viewModel) : base(viewModel)
        {
            InitializeComponent();
        }
    }
}
