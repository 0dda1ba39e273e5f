using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupHeaderViewCell : ViewCell
    {
        public GroupHeaderViewCell()
        {
            InitializeComponent();
        }
    }
}
