using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPage : BasePage
    {
        public MasterPage(object viewModel) : base(viewModel)
        {
            InitializeComponent();
        }
    }
}
