/*
 * Holds the bindable state of one downloaded document for display: its grouped fields, status,
 * attachments, photo path and a photo-count badge, along with command slots that the caller
 * assigns. Each notifying setter stores the value and then raises PropertyChanged with the
 * property name, so bound views refresh. The PhotoCount setter also reshapes the text and toggles
 * IsVisible.
 */
using CoreServices.StorageService.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace CoreServices.VMs.DocumentContent
{
    public class DownloadedDocumentVM : INotifyPropertyChanged
    {
        string _photoCount;
        string _photoPath;
        DocumentStatus _status;
        List<AttachementStruct> _attachmetns;
        ObservableCollection<GroupedViewModel<FieldVM>> _groupedFields = new System.Collections.ObjectModel.ObservableCollection<GroupedViewModel<FieldVM>>();

        /// <summary>
        /// Attachments starts as an empty list rather than null, so readers can enumerate it before
        /// any assignment. The change event raised here has no listeners yet.
        /// </summary>
        public DownloadedDocumentVM()
        {
            this.Attachments = new List<AttachementStruct>();
        }

        public string DocumentGlobalId { get; set; }
        public int DocumentLocalId { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<GroupedViewModel<FieldVM>> GroupedFields
        {
            get
            {
                return _groupedFields;
            }
            set
            {
                _groupedFields = value;
                OnPropertyChanged("GroupedFields");
            }
        }
        public ICommand GreenButtonCommand { get; set; }
        public ICommand RedButtonCommand { get; set; }
        public ICommand TapImage { get; set; }

        public DocumentStatus Status {
            get {
                return _status;
            }
            set {
                _status = value;
                OnPropertyChanged("Status");
            } 
        }

        public List<AttachementStruct> Attachments
        {
            get
            {
                return _attachmetns;
            }
            set
            {
                _attachmetns = value;
                OnPropertyChanged("Attachments");
            }
        }

        public string PhotoPath
        {
            get
            {
                return _photoPath;
            }
            set
            {
                _photoPath = value;
                OnPropertyChanged("PhotoPath");
            }
        }

        /// <summary>
        /// Raises no notification of its own. It changes only inside the PhotoCount setter, just
        /// before PhotoCount is announced.
        /// </summary>
        public bool IsVisible { get; set; }

        public string PhotoCount
        {
            get
            {
                return _photoCount;
            }
            set
            {
                // Counts that the Is check treats as "0" or "1" show no badge. Any other value
                // gets a leading plus, so "4" is stored as "+4" and IsVisible becomes true.
                if (value.Is("0") || value.Is("1"))
                {
                    _photoCount = string.Empty;
                    IsVisible = false;
                }
                else
                {
                    _photoCount = "+" + value;
                    IsVisible = true;
                }
                
                OnPropertyChanged("PhotoCount");
            }
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
