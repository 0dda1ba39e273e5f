using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityIndicatorView : ContentView
    {
        public ActivityIndicatorView()
        {
            InitializeComponent();
        }
    }
}
