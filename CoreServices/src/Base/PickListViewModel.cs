/*
 * Bindable state for a list of T that may be flat or grouped, with a theme, an id, and tap and
 * long-press commands.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace CoreServices.Base
{
    public class PickListViewModel<T> : BaseViewModel
    {
        public string Id { get; set; }

        public Theme Theme
        {
            get => GetValue<Theme>();
            set => SetValue(value);
        }

        public bool IsGroup
        {
            get => GetValue<bool>();
            protected set => SetValue(value);
        }

        public ObservableCollection<T> Items
        {
            get => GetValue<ObservableCollection<T>>();
            set => SetValue(value);
        }

        public ICommand TappedCommand { get; set; }

        public ICommand LongPressingCommand { get; set; }

        public PickListViewModel(CollectionMode mode)
        {
            this.Items = new ObservableCollection<T>();
            // IsGroup is fixed from the mode at construction. Its setter is protected, so only
            // subclasses can change it later.
            this.IsGroup = mode == CollectionMode.Groups;
        }
    }
}
