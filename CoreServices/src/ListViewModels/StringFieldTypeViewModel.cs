/*
 * Represents a free-text form field whose empty value is the empty string, with a right-side
 * button that clears it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using CoreServices.Base;
using CoreServices.Base.Components.ToolBar;
using JetBrains.Annotations;

namespace CoreServices.ListViewModels
{
    public class StringFieldTypeViewModel : FieldTypeViewModel<string>
    {
        public StringFieldTypeViewModel(string fieldTypeIdentification, string fieldTypeGlobalID, string header,
            FieldMode mode, FieldImportance importance, FieldDependency dependency, string value = null,
            Action<FieldChanged> fieldValueChanged = null)
            : base(fieldTypeIdentification, fieldTypeGlobalID, header, FieldType.String,
                new FontAwesomeIcon("\uF057", FontAwesomeStyle.Solid), value, mode, importance, dependency,
                fieldValueChanged)
        {
            // Clearing assigns this empty string rather than null.
            DefaultValue = string.Empty;
            RightSideButtonCommand = new SequentialCommand(ClearValue);
        }
        private void ClearValue()
        {
            // Only in Edit mode does clearing reset the text and raise the Cleared notification;
            // in other modes the value is left as it is.
            if (Mode == FieldMode.Edit)
            {
                Value = DefaultValue;
                FieldValueChanged?.Invoke(FieldChanged.Cleared);
            }
        }
    }
}
