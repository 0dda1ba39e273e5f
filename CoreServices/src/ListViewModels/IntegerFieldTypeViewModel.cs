/*
 * Holds a whole-number form field, keeping its typed text and its long value in step, with zero as
 * the empty value and a right-side button that clears it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using CoreServices.Base;
using CoreServices.Base.Components.ToolBar;
using CoreServices.Utils;
using JetBrains.Annotations;

namespace CoreServices.ListViewModels
{
    public class IntegerFieldTypeViewModel : FieldTypeViewModel<long>
    {
        public string StringValue
        {
            get => GetValue<string>();
            set
            {
                // Text that does not parse, such as 12a, changes neither the text nor Value, so
                // the last valid number stays; empty or null text resets Value to 0.
                if (long.TryParse(value, out var longValue))
                {
                    SetValue(value);
                    Value = longValue;
                }
                else if (string.IsNullOrEmpty(value))
                {
                    SetValue(value);
                    Value = DefaultValue;
                }
            }
        }

        public IntegerFieldTypeViewModel(string fieldTypeIdentification, string fieldTypeGlobalID, string header,
            FieldMode mode, FieldImportance importance, FieldDependency dependency, long value = 0,
            Action<FieldChanged> fieldValueChanged = null)
            : base(fieldTypeIdentification, fieldTypeGlobalID, header, FieldType.Integer,
                new FontAwesomeIcon("\uF057", FontAwesomeStyle.Solid), value, mode, importance, dependency,
                fieldValueChanged)
        {
            DefaultValue = 0;
            // A zero initial value leaves the text unset, so the field starts blank instead of
            // showing 0; for the same reason ValueSetted is false only when the value is 0.
            if (value != DefaultValue)
            {
                StringValue = value.ToString();
            }

            RightSideButtonCommand = new SequentialCommand(ClearValue);
            ValueSetted = Value != DefaultValue;
        }
        private void ClearValue()
        {
            // Clearing is ignored outside Edit mode; in Edit mode it sets Value back to 0 and
            // reports Cleared.
            if (Mode == FieldMode.Edit)
            {
                Value = DefaultValue;
                FieldValueChanged?.Invoke(FieldChanged.Cleared);
            }
        }
    }
}
