using CoreServices.VMs;
using Xamarin.Forms;

namespace Quality.Views
{
    /// <summary>
    /// The view of a document field by its view model: photos, a list of codes or members, else an entry.
    /// </summary>
    public class FieldTemplateSelector : DataTemplateSelector
    {
        public static readonly FieldTemplateSelector Instance = new FieldTemplateSelector();

        private readonly DataTemplate _photos = new DataTemplate(typeof(PhotoFieldView));
        private readonly DataTemplate _list = new DataTemplate(typeof(ListFieldView));
        private readonly DataTemplate _entry = new DataTemplate(typeof(EntryFieldView));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return item is InlinePhotoComponentVM ? _photos : item is ListComponentVM ? _list : _entry;
        }
    }
}
