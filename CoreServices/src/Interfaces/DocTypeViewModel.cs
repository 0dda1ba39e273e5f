/*
 * Holds a document-type entry that a UI can bind to and mark as chosen. Setting Choose or BgColor
 * raises PropertyChanged through OnPropertyChanged. DisplayName and Id are plain auto-properties
 * that notify no one.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CoreServices.Interfaces
{
    public class DocTypeViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string DisplayName { set; get; }
        public string Id { set; get; }

        private bool _choose;
        public bool Choose
        {
            set
            {
                _choose = value;
                // CallerMemberName supplies "Choose" as the property name. The event fires on
                // every set, even when the value is unchanged.
                OnPropertyChanged();
            }
            get
            {
                return _choose;
            }
        }

        private string _bgColor;
        public string BgColor
        {
            set
            {
                _bgColor = value;
                OnPropertyChanged();
            }
            get
            {
                return _bgColor;
            }
        }

        public enum ColorDefinition
        {
            highlighted,
            normal
        }

        public void SetBgColor(ColorDefinition cd)
        {
            // Stores the enum member's name as text, e.g. ColorDefinition.highlighted becomes
            // "highlighted", and notifies through the BgColor setter.
            BgColor = cd.ToString();
        }

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
