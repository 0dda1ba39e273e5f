using CoreServices.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    /// <summary>
    /// A filter row: a field with its chosen values (a tap opens them), or one value of a field (a tap
    /// chooses it); the remove button clears the field's values.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterCriteriaViewCell : ViewCell
    {
        public FilterCriteriaViewCell()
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
