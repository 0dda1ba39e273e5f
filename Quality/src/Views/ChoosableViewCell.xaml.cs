using CoreServices.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    /// <summary>
    /// A row of a pick list: a tap on it runs the item's TappedCommand with the item.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChoosableViewCell : ViewCell
    {
        public ChoosableViewCell()
        {
            InitializeComponent();
        }

        protected override void OnTapped()
        {
            base.OnTapped();
            if (BindingContext is ChoosableViewModel item && item.TappedCommand?.CanExecute(item) == true)
            {
                item.TappedCommand.Execute(item);
            }
        }
    }
}
