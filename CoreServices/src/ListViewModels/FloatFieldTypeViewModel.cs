using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using CoreServices.Base;
using CoreServices.Base.Components.ToolBar;
using CoreServices.Utils;
using JetBrains.Annotations;

namespace CoreServices.ListViewModels
{
    /// <summary>
    /// Double-valued form field that keeps the typed text alongside the parsed number, with a clear
    /// button on the right.
    /// </summary>
    public class FloatFieldTypeViewModel : FieldTypeViewModel<double>
    {
        public string StringValue
        {
            get => GetValue<string>();
            set
            {
                // Other text that does not parse is dropped: neither the text nor Value changes, so
                // the last valid number stays. Empty text clears the value.
                if (double.TryParse(value, out var doubleValue))
                {
                    SetValue(value);
                    Value = doubleValue;
                }
                else if (string.IsNullOrEmpty(value))
                {
                    SetValue(value);
                    Value = DefaultValue;
                }
            }
        }
        public FloatFieldTypeViewModel(string fieldTypeIdentification, string fieldTypeGlobalID, string header,
            FieldMode mode, FieldImportance importance, FieldDependency dependency, double value = 0,
            Action<FieldChanged> fieldValueChanged = null)
            : base(fieldTypeIdentification, fieldTypeGlobalID, header, FieldType.Float,
                new FontAwesomeIcon("\uF057", FontAwesomeStyle.Solid), value, mode, importance, dependency,
                fieldValueChanged)
        {
            DefaultValue = 0;
            if (Value.IsNot(DefaultValue))
            {
                // Current culture is used here, matching the setter's parse, so the text reads
                // back as the same number.
                StringValue = value.ToString(CultureInfo.CurrentCulture);
            }

            // Reset button shows only for a non-zero start value; a stored 0 counts as unset.
            ValueSetted = Value.IsNot(DefaultValue);
            RightSideButtonCommand = new SequentialCommand(ClearValue);
        }

        /// <summary>
        /// Clearing is ignored unless the field is editable; the text is left as it was.
        /// </summary>
        private void ClearValue()
        {
            if (Mode == FieldMode.Edit)
            {
                Value = DefaultValue;
                FieldValueChanged?.Invoke(FieldChanged.Cleared);
            }
        }
    }
}
