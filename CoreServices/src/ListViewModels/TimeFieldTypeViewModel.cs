/*
 * Represents a time-of-day form field whose empty value is a zero TimeSpan, shown as blank text
 * and otherwise formatted as the current culture's short time. The picker is opened by setting
 * Focused while in Edit mode, and the clear command resets the set flag, the focus and the value
 * together.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using CoreServices.Base;
using CoreServices.Base.Components.ToolBar;
using CoreServices.Utils;
using JetBrains.Annotations;

namespace CoreServices.ListViewModels
{
    public class TimeFieldTypeViewModel : FieldTypeViewModel<TimeSpan>, IClickToShowPicker
    {
        [DependsOn(nameof(Value))]
        public string StringValue
        {
            get
            {
                if (Value == DefaultValue)
                {
                    return string.Empty;
                }

                if (Value == TimeSpan.Zero)
                {
                    return $"";
                }

                // The ticks become a DateTime on the first day of year one, so the "t" pattern
                // prints only the time part; for example, 14:30 reads as 14:30 or 2:30 PM
                // depending on the culture.
                DateTime t = new DateTime(Value.Ticks);
                return t.ToString("t", CultureInfo.CurrentCulture);
            }
        }

        public bool Focused
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public ICommand ShowPickerCommand { get; protected set; }

        public TimeFieldTypeViewModel(string fieldTypeIdentification, string fieldTypeGlobalID,
            string header, FieldMode mode, FieldImportance importance, FieldDependency dependency,
            TimeSpan value = default(TimeSpan), Action<FieldChanged> fieldValueChanged = null)
            : base(fieldTypeIdentification, fieldTypeGlobalID, header, FieldType.Time,
                  new FontAwesomeIcon("\uF057", FontAwesomeStyle.Solid), value, mode, importance, dependency,
                  fieldValueChanged)
        {
            DefaultValue = TimeSpan.Zero;
            // This callback only raises the flag; lowering it is left to ClearValue.
            ValueChangedValue = time =>
            {
                //Don't show reset button if time is TimeSpan.Zero, that is the case when its not initialized;
                if (time != DefaultValue)
                {
                    ValueSetted = true;
                }
            };
            // Run once during construction so that a non-zero initial time already counts as set.
            ValueChangedValue?.Invoke(Value);
            RightSideButtonCommand = new SequentialCommand(ClearValue, "Clear TimeSpan value");
            ShowPickerCommand = new SequentialCommand(ShowTimePicker, "Show time picker");
        }

        private void ShowTimePicker()
        {
            if (Mode == FieldMode.Edit)
            {
                Focused = true;
            }
        }

        private void ClearValue()
        {
            if (Mode == FieldMode.Edit)
            {
                // The flag and the focus are dropped before Value changes, so the callback sees a
                // zero time and leaves the flag down.
                ValueSetted = false;
                Focused = false;
                Value = DefaultValue;
                FieldValueChanged?.Invoke(FieldChanged.Cleared);
            }
        }
    }
}
