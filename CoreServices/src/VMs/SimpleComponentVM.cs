/*
 * Wraps one form field for editing. The constructor copies the field's settings from a
 * FieldTypeEntity and derives a FieldKind, while the actual value lives wherever the delegates
 * passed to SetupDelegates read and write it. Until those delegates exist, SetValue and
 * GetValueAsString fall back on a cached string, and wiring the delegates later pushes that cached
 * value through the setter. Template pinning state is linked through setters: selecting a field
 * mirrors into PinVisible, and toggling PinningEnabled refreshes PinVisible and announces
 * PinningDisabled.
 */
using CoreServices.StorageService.Models;
using System;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CoreServices.Base;

namespace CoreServices.VMs
{
    public class SimpleComponentVM : IComponentVM, INotifyPropertyChanged
    {
        public bool DependenciesNotificationEnabled { get; set; } = true;

        public TpColors ValueValid { get; set; } = TpColors.DocumentEditCellBackgroundColor;
        public TpColors FrameColor { get; set; } = TpColors.DocumentEditCellBackgroundColor;

        public bool ReadOnly { get; set; }
        public string Name { get; set; }
        private bool _pinV = false;
        public bool PinVisible
        {
            get
            {
                return _pinV;
            }
            set
            {
                _pinV = value;
                OnPropertyChanged();
            }
        }

        public bool PinableReadonly { get; set; }

        public string Type { get; set; }
        public FieldKind FieldKind { get; set; }

        public int DisplayOrder { get; set; }
        public int? MaxTextLength { get; set; }

        public string ParentSectionIdentifier { get; set; }
        public string FieldIdentification { get; set; }

        public string ComposeDefault { get; set; }

        public int OptionDigits { get; set; }

        public string OptionCompspec { get; set; }

        public int Index { get; set; }

        private bool _selectedToTemplate { get; set; } = false;
        public virtual bool SelectedToTemplate
        {
            get
            {
                return _selectedToTemplate;
            }
            set
            {
                // Read-only fields ignore selection changes unless PinableReadonly allows them,
                // which leaves the stored flag and PinVisible untouched.
                if (ReadOnly && !PinableReadonly)
                {
                    return;
                }
                _selectedToTemplate = value;
                OnPropertyChanged();
                // PinVisible mirrors the new selection and raises its own notification.
                PinVisible = _selectedToTemplate;
            }
        }

        private bool _pinningEnabled = false;
        public bool PinningEnabled
        {
            get
            {
                return _pinningEnabled;
            }
            set
            {
                _pinningEnabled = value;
                OnPropertyChanged();
                // Re-syncs PinVisible with the current selection. PinningDisabled is then assigned
                // only to raise its change notification, because its getter derives from
                // _pinningEnabled.
                PinVisible = _selectedToTemplate;
                PinningDisabled = !_pinningEnabled;
            }
        }

        public bool PinningDisabled
        {
            // The assigned value is discarded. Setting this property serves only to raise
            // PropertyChanged, and the getter reports the negation of _pinningEnabled.
            set
            {
                OnPropertyChanged(); 
            }
            get
            {
                return !_pinningEnabled;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        private Func<string> _getValueLambda;
        private Func<string, Task> _setValueLambda;
        private Action _setSpecialViewLambda;
        /// <summary>
        /// Holds the last value written through SetValue or read through the getter delegate. It is
        /// the fallback when no delegates are wired.
        /// </summary>
        string valuePlaceHolder;
        public SimpleComponentVM( FieldTypeEntity field, bool readOnly)
        {

            this.ReadOnly = readOnly;
            // A required field gets a marker appended to its display name, so a required field
            // named "Date" becomes "Date[compose_required]".
            this.Name = field.IsRequired ? field.DisplayName + "[compose_required]" : field.DisplayName;
            this.Type = field.Type;
            this.ComposeDefault = field.ComposeDefault;
            this.FieldKind = ConvertFieldType(field);

            this.DisplayOrder = field.DisplayOrder;
            this.MaxTextLength = field.MaxTextLength;
            this.ParentSectionIdentifier = field.ParentSectionIdentifier;
            this.FieldIdentification = field.Identification;

            this.OptionDigits = field.OptionDigits;
            this.OptionCompspec = field.OptionCompspec;

            this.Index = field.Index;
        }

        /// <summary>
        /// Returns to the caller at its first await, so the push of a previously cached value may
        /// finish after this call returns. No push happens if nothing was cached or no setter was
        /// given.
        /// </summary>
        public async void SetupDelegates(Func<string> getValueLambda, Func<string, Task> setValueLambda, Action setSpecialViewLambda = null)
        {
            _getValueLambda = getValueLambda;
            _setValueLambda = setValueLambda;
            _setSpecialViewLambda = setSpecialViewLambda;
            if (valuePlaceHolder != null && _setValueLambda != null)
            {
                await _setValueLambda.Invoke(valuePlaceHolder);
            }
        }

        public string GetValueAsString()
        {
            if (_getValueLambda != null)
            {
                // With a getter wired, each call refreshes the cache from it. Otherwise the cached
                // value, possibly null, is returned.
                valuePlaceHolder = _getValueLambda.Invoke();
            }
            return valuePlaceHolder;
        }

        public async Task SetValue(string newValue)
        {
            // Caches the value before delegating, so a value set before SetupDelegates is kept and
            // replayed when the setter arrives.
            valuePlaceHolder = newValue;
            if (_setValueLambda != null)
            {
                await _setValueLambda.Invoke(newValue);
            }
        }

        public void SetSpecialView()
        {
            _setSpecialViewLambda?.Invoke();
        }

        public static FieldKind ConvertFieldType(FieldTypeEntity field)
        {
            // String matching is exact and case-sensitive. List types pick a multi-select kind
            // when ComposeMultiple is set, so "member_list" with ComposeMultiple true gives
            // memberListMultiple. Any unlisted type, including null, gives unsupported.
            switch (field.Type)
            {
                case "text":
                    return FieldKind.TextArea;
                case "document_file_list":
                    return FieldKind.AttachementList;
                case "code_list":
                    if (!field.ComposeMultiple)
                        return FieldKind.optionSelector;
                    else
                        return FieldKind.optionSelectorMultiple;
                case "date":
                    return FieldKind.date;
                case "time":
                    return FieldKind.time;
                case "float":
                    return FieldKind.floatField;
                case "integer":
                    return FieldKind.integer;
                case "combination":
                    return FieldKind.text;
                case "member_list":
                    if (!field.ComposeMultiple)
                        return FieldKind.memberList;
                    else
                        return FieldKind.memberListMultiple;
                case "company_list":
                    if (!field.ComposeMultiple)
                        return FieldKind.companyList;
                    else
                        return FieldKind.companyListMultiple;
                case "distribution_list_list":
                    if (!field.ComposeMultiple)
                        return FieldKind.distributionGroup;
                    else
                        return FieldKind.distributionGroupMultiple;
                case "cumulation":
                    return FieldKind.HistoryCumulated;
                default:
                    return FieldKind.unsupported;
            }
        }

        public virtual string GenerateShortDisplayString()
        {
            // Trims first so that leading blank lines are dropped, then keeps only the first line:
            // "  abc\ndef " gives "abc".
            return GetValueAsString().Trim().Split('\n')[0];
        }
    }
}
