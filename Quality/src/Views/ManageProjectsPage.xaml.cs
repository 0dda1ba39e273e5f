using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManageProjectsPage : BasePage
    {
        public ManageProjectsPage(object viewModel) : base(viewModel)
        {
            InitializeComponent();
        }
    }
}
