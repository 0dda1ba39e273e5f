using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectPage : BasePage
    {
        public ProjectPage(object viewModel) : base(viewModel)
        {
            InitializeComponent();
        }
    }
}
