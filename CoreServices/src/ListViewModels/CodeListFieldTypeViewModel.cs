/*
 * Backs a field whose value is a list of picked code values, shown as one comma-separated string.
 * The constructor keeps the allowed values and, in Edit mode, wires a shared remove command into
 * each starting item. The right-side button appends a value through ShowPicker and SetValues.
 * RemoveItem and SetValues change the collection in place and raise StringValue themselves, then
 * report NewValue or Cleared through FieldValueChanged.
 */
using CoreServices.StorageService.Models;
using System.Collections.Generic;
using CoreServices.Base;
using CoreServices.Base.Components.ToolBar;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace CoreServices.ListViewModels
{
    public class CodeListFieldTypeViewModel<T> : FieldTypeViewModel<ObservableCollection<T>>
        where T:IPickValue
    {
        private readonly INavigationService _navigationService;
        private readonly SequentialCommand _removeCommand;

        public IEnumerable<T> PossibleValues { get; protected set; }

        [DependsOn(nameof(Value))]
        public string StringValue
        {
            get
            {
                // Joins item names in list order, so items named Red and Blue give "Red, Blue",
                // and an empty list gives an empty string.
                return string.Join(", ", Value.Select((v) => v.Name));
            }
        }

        public CodeListFieldTypeViewModel(INavigationService navigationService, string fieldTypeIdentification, string fieldTypeGlobalID, string header, FieldMode mode, FieldImportance importance, FieldDependency dependency, IEnumerable<T> possibleValues, ObservableCollection<T> value = null, Action<FieldChanged> fieldValueChanged = null) 
            : base(fieldTypeIdentification, fieldTypeGlobalID, header, FieldType.CodeList, new FontAwesomeIcon("\uF138", FontAwesomeStyle.Solid), value ?? new ObservableCollection<T>(), mode, importance, dependency, fieldValueChanged)
        {
            _navigationService = navigationService;

            DefaultValue = new ObservableCollection<T>();

            PossibleValues = possibleValues;

            _removeCommand = new SequentialCommand(RemoveItem, name: "Remove this code value");

            // Outside Edit mode ValueSetted stays false even when items were passed in, and those
            // items get no remove command.
            if (mode == FieldMode.Edit)
            {
                if (Value.IsNotNullOrEmpty())
                {
                    ValueSetted = true;

                    foreach (var codeValue in Value)
                    {
                        codeValue.RemoveItemCommand = _removeCommand;
                    }
                }
            }
            else
            {
                ValueSetted = false;
            }

            RightSideButtonCommand = new SequentialCommand(ShowPicker, name: "Show code list pick page");
        }

        private void RemoveItem(object clickedItem)
        {
            if (Mode == FieldMode.Edit)
            {
                if (clickedItem is T)
                {
                    var codeValue = (T)clickedItem;

                    Value.Remove(codeValue);
                }

                // Raised by hand because removing from the collection does not call the Value
                // setter that StringValue is declared to depend on.
                OnPropertyChanged(nameof(StringValue));

                if (Value.IsEmpty())
                {
                    ValueSetted = false;
                    FieldValueChanged?.Invoke(FieldChanged.Cleared);
                }
            }
        }

        private void ShowPicker()
        {
            if (Mode == FieldMode.Edit
                && Dependency == FieldDependency.Independent)
            {
                var values = new List<CodeValue>();
                // This is true only when T is exactly CodeValue, because ObservableCollection is a
                // class and not covariant. It is also what makes the cast in SetValues succeed.
                if (Value is ObservableCollection<CodeValue>)
                {
                    // Next(1, 25) excludes its upper bound, so the new name is 1 to 24 letters
                    // long; a draw of 3 gives "AAA".
                    var valueNumber = new Random().Next(1, 25);

                    var text = string.Empty;

                    for (int i = 0; i < valueNumber; i++)
                    {
                        text += "A";
                    }

                    values.Add(new CodeValue{Name = text, RemoveItemCommand = _removeCommand});
                    SetValues((IEnumerable<T>)values);
                }
            }
        }

        private void SetValues(IEnumerable<T> selectedValues)
        {
            foreach (var codeValue in selectedValues)
            {
                Value.Add(codeValue);
            }

            OnPropertyChanged(nameof(StringValue));

            if (selectedValues.IsNotNullOrEmpty())
            {
                ValueSetted = true;

                FieldValueChanged?.Invoke(FieldChanged.NewValue);
            }
        }
    }
}
