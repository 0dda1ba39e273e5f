/*
 * Holds a filter's display name, selected-options text, a linked component view model and an icon
 * visibility flag, raising PropertyChanged after every assignment so that bound views can refresh.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using CoreServices.VMs;

namespace LocalServices.VMs
{
    public class DocumentFilterVM : INotifyPropertyChanged
    {
        private string _name;
        private string _selectedOptions;
        private IComponentVM _vm;
        private bool _isIconVisible;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                // The event is raised even when the new value equals the old one, since no
                // comparison is made; the same holds for the other setters.
                OnPropertyChanged();
            }
        }
        public string SelectedOptions
        {
            get
            {
                return _selectedOptions;
            }
            set
            {
                _selectedOptions = value;
                OnPropertyChanged();
            }
        }
        public IComponentVM Vm
        {
            get
            {
                return _vm;
            }
            set
            {
                _vm = value;
                OnPropertyChanged();
            }
        }
        public bool IsIconVisible
        {
            get
            {
                return _isIconVisible;
            }
            set
            {
                _isIconVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setting IsIconVisible raises
        /// the event with "IsIconVisible"; with no subscribers, the null-conditional skips the
        /// invoke.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new
            PropertyChangedEventArgs(propertyName));
        }
    }
}
