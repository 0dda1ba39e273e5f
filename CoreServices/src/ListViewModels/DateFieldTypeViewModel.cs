/*
 * Backs a date field whose unset state is default(DateTime). ShowPicker fills an unset field with
 * the current time before focusing the picker, and the right-side button clears the date back to
 * the default. StringValue shows the date in the current culture's short date pattern, or nothing
 * when the field is unset.
 */
using CoreServices.StorageService.Models;
using System;
using System.Windows.Input;
using CoreServices.Base;
using System.Globalization;
using CoreServices.Base.Components.ToolBar;

namespace CoreServices.ListViewModels
{
    public class DateFieldTypeViewModel : FieldTypeViewModel<DateTime>, IClickToShowPicker
    {
        public bool Focused
        {
            get
            {
                return GetValue<bool>();
            }
            set
            {
                SetValue(value);
            }
        }

        [DependsOn(nameof(Value))]
        public string StringValue
        {
            get
            {
                // An unset field shows an empty string instead of the text of the default date.
                if(Value == DefaultValue)
                {
                    return string.Empty;
                }
                return Value.ToString("d", CultureInfo.CurrentCulture);
            }
        }

        public ICommand ShowPickerCommand { get; protected set; }

        public DateFieldTypeViewModel(string fieldTypeIdentification, string fieldTypeGlobalID,
            string header, FieldMode mode, FieldImportance importance, FieldDependency dependency,
            DateTime value = default(DateTime), Action<FieldChanged> fieldValueChanged = null)
            : base(fieldTypeIdentification, fieldTypeGlobalID, header, FieldType.Date,
                  new FontAwesomeIcon("\uF057", FontAwesomeStyle.Solid), value, mode, importance, dependency,
                  fieldValueChanged)
        {
            DefaultValue = default(DateTime);
            ValueChangedValue = date =>
            {
                if (date != DefaultValue)
                {
                    ValueSetted = true;
                }
            };
            // The base constructor assigns Value before this callback exists, so it is run once by
            // hand to mark a date that was passed in as set.
            ValueChangedValue?.Invoke(Value);
            RightSideButtonCommand = new SequentialCommand(ClearValue, "Clear date value");
            ShowPickerCommand = new SequentialCommand(ShowPicker, "Show date picker");
        }

        private void ShowPicker()
        {
            if (Mode == FieldMode.Edit)
            {
                if (Value == DefaultValue)
                {
                    // Going through the Value setter also runs ValueChangedValue and reports
                    // NewValue.
                    Value = DateTime.Now;
                    ValueSetted = true;
                }

                Focused = true;
            }
        }

        private void ClearValue()
        {
            if(Mode == FieldMode.Edit)
            {
                ValueSetted = false;
                // When the value was not already the default, this assignment reports NewValue
                // first, so listeners see NewValue followed by Cleared.
                Value = DefaultValue;
                Focused = false;
                FieldValueChanged?.Invoke(FieldChanged.Cleared);
            }
        }
    }
}
