using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentTypePage : BasePage
    {
        public DocumentTypePage(object viewModel) : base(viewModel)
        {
            InitializeComponent();
        }
    }
}
