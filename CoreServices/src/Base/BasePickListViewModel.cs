/*
 * Gives a page view model a list of T by forwarding Items, IsGroup and both commands to a private
 * PickListViewModel<T>, which the constructor builds from the collection mode.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace CoreServices.Base
{
    public abstract class BasePickListViewModel<T> : BasePageViewModel
    {
        private readonly PickListViewModel<T> _listViewModel;

        public bool IsGroup => _listViewModel.IsGroup;

        public ObservableCollection<T> Items
        {
            get => _listViewModel.Items;
            set => _listViewModel.Items = value;
        }

        public ICommand TappedCommand
        {
            get => _listViewModel.TappedCommand;
            protected set => _listViewModel.TappedCommand = value;
        }

        public ICommand LongPressingCommand
        {
            get => _listViewModel.LongPressingCommand;
            protected set => _listViewModel.LongPressingCommand = value;
        }

        protected BasePickListViewModel(CollectionMode mode, IServicePack servicePack) : base(servicePack)
        {
            // The inner list creates an empty Items collection, and sets IsGroup only when mode is
            // CollectionMode.Groups.
            _listViewModel = new PickListViewModel<T>(mode);
        }
    }
}
