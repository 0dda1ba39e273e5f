/*
 * Builds an observable collection that carries a group header, its theme and commands for tapping
 * the header or a button.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using CoreServices.Base;

namespace CoreServices.VMs.DocumentContent
{
    public class GroupedViewModel<T> : ObservableCollection<T>
    {
        public string Id { get; set; }
        public string Header { get; set; }
        /// <summary>
        /// Set only in the constructor or by subclasses; it defaults to Theme.Dark.
        /// </summary>
        public Theme HeaderStyle { get; protected set; }
        public ICommand TapOnHeaderCommand { get; set; }

        public string ButtonText { get; set; }
        public string ButtonFontFamily { get; set; }
        public ICommand TapOnButtonCommand { get; set; }

        public GroupedViewModel(Theme style = Theme.Dark) : base()
        {
            HeaderStyle = style;
        }
    }

    /// <summary>
    /// Adds a tap command, a project global id and a text key to the grouped collection.
    /// </summary>
    public class GroupedRefreshProjectVM<T> : GroupedViewModel<T>
    {
        public ICommand TapOnGroup { get; set; }
        public string ProjectGlobalId { get; set; }
        public string TextKey { get; set; }

        public GroupedRefreshProjectVM() : base(Theme.Dark)
        {
        }
    }
}
