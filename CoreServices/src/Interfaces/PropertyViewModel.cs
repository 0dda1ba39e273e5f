/*
 * Holds a property entry that a UI can bind to and mark as chosen. Only Choose raises
 * PropertyChanged. Name, Id and the derived NameId send no notification.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CoreServices.Interfaces
{
    public class PropertyViewModel : INotifyPropertyChanged
    {
        public string Name { set; get; }
        public string Id { set; get; }
        /// <summary>
        /// Built again on each read, e.g. Name "Size" and Id "7" give "Size(7)". A null part adds
        /// no text.
        /// </summary>
        public string NameId => Name + "(" + Id + ")";

        public event PropertyChangedEventHandler PropertyChanged;

        private bool _choose;

        public bool Choose
        {
            set
            {
                _choose = value;
                OnPropertyChanged();
            }
            get
            {
                return _choose;
            }
        }

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
