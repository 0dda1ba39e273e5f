using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterPage : BasePage
    {
        public FilterPage(object viewModel) : base(viewModel)
        {
            InitializeComponent();
        }
    }
}
