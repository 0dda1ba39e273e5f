/*
 * Backs a single-choice picker field whose value is one T, with a new T() as its default. When
 * exactly one possible value is supplied, it is preselected as SelectedItem and IsChoosable turns
 * false; otherwise the choice is left to the user. The right-side button only sets Focused, and
 * only for a field in Edit mode that is independent.
 */
using CoreServices.StorageService.Models;
using System.Collections.Generic;
using CoreServices.Base;
using CoreServices.Base.Components.ToolBar;
using System;
using System.Linq;

namespace CoreServices.ListViewModels
{
    public class CodeListPickerFieldTypeViewModel<T> : FieldTypeViewModel<T>
        where T: IPickValue, new()
    {
        public IEnumerable<T> PossibleValues { get; protected set; }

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

        public T SelectedItem { get; set; }

        public bool IsChoosable { get; protected set; }

        public CodeListPickerFieldTypeViewModel(string fieldTypeIdentification, string fieldTypeGlobalID, string header, FieldMode mode, FieldImportance importance, FieldDependency dependency, IEnumerable<T> possibleValues, T value = default(T), Action<FieldChanged> fieldValueChanged = null)
           : base(fieldTypeIdentification, fieldTypeGlobalID, header, FieldType.Picker, new FontAwesomeIcon("\uF13A", FontAwesomeStyle.Solid),  value, mode, importance, dependency, fieldValueChanged)
        {
            IsChoosable = true;

            DefaultValue = new T();

            PossibleValues = possibleValues;

            // The && short-circuits, so Count() runs only after IsNotNullOrEmpty passes. A list
            // holding a single code leaves nothing to choose.
            if (PossibleValues.IsNotNullOrEmpty() && PossibleValues.Count() == 1)
            {
                SelectedItem = PossibleValues.FirstOrDefault();
                IsChoosable = false;
            }

            RightSideButtonCommand = new SequentialCommand(ShowPicker, name: "Show code list pick page");
        }

        private void ShowPicker()
        {
            if (Mode == FieldMode.Edit
                && Dependency == FieldDependency.Independent)
            {
                // Nothing in this class sets Focused back to false.
                Focused = true;
            }
        }
    }
}
