/*
 * Base for the form field view models. It stores identity, header, type, icon and a typed Value,
 * along with mode, importance and dependency, through BaseViewModel's GetValue and SetValue. The
 * Value setter fires both change callbacks, and only when the new value differs from the stored
 * one. HandleDependentFieldChange resets a field when a field it depends on changes and switches
 * it between dependent and independent.
 */
using CoreServices.Base;
using CoreServices.StorageService.Models;
using CoreServices.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace CoreServices.ListViewModels
{
    public abstract class FieldTypeViewModel<T> : BaseViewModel, IFieldTypeViewModel
    {
        public string FieldTypeIdentification { get; }

        public string FieldTypeGlobalID { get; }

        public string Header { get; }

        /// <summary>
        /// Subclasses set this after the base constructor has run, so it is null while that
        /// constructor assigns Value.
        /// </summary>
        public Action<T> ValueChangedValue { get; protected set; }

        public Action<FieldChanged> FieldValueChanged { get; }

        public T Value
        {
            get
            {
                return GetValue<T>();
            }
            set
            {
                // Uses the default equality comparer, so setting an equal value raises no
                // callbacks. For an ObservableCollection this means comparing references.
                if (!EqualityComparer<T>.Default.Equals(value, GetValue<T>()))
                {
                    SetValue(value);
                    ValueChangedValue?.Invoke(value);
                    FieldValueChanged?.Invoke(FieldChanged.NewValue);
                }
            }
        }

        public bool ValueSetted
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

        public T DefaultValue { get; protected set; }

        [DependsOn(nameof(Mode), nameof(Dependency))]
        public bool IsFieldEditable
        {
            // Edit mode alone is not enough: a dependent field stays read-only until
            // HandleDependentFieldChange makes it independent.
            get { return Mode == FieldMode.Edit && Dependency == FieldDependency.Independent; }
        }

        public FieldType Type { get; protected set; }

        public FieldMode Mode
        {
            get
            {
                return GetValue<FieldMode>();
            }
            set
            {
                SetValue(value);
            }
        }

        public bool InvalidDraft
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

        public FieldImportance Importance
        {
            get
            {
                return GetValue<FieldImportance>();
            }
            private set
            {
                SetValue(value);
            }
        }

        public FieldDependency Dependency
        {
            get
            {
                return GetValue<FieldDependency>();
            }
            private set
            {
                SetValue(value);
            }
        }

        public object Payload { get; set; }

        public FontAwesomeIcon FieldRightButtonIcon { get; set; }

        public ICommand RightSideButtonCommand { get; protected set; }

        protected FieldTypeViewModel(string fieldTypeIdentification, string fieldTypeGlobalID, string header, FieldType type, FontAwesomeIcon fieldRightButtonIcon, T value, FieldMode mode, FieldImportance importance, FieldDependency dependency , Action<FieldChanged> fieldValueChanged)
        {
            FieldTypeIdentification = fieldTypeIdentification;
            FieldTypeGlobalID = fieldTypeGlobalID;

            Header = header;
            Type = type;
            FieldRightButtonIcon = fieldRightButtonIcon;
            // Value is assigned before FieldValueChanged is stored, so the starting value never
            // triggers that callback.
            Value = value;
            FieldValueChanged = fieldValueChanged;
            Mode = mode;
            Importance = importance;
            Dependency = dependency;
        }

        public void HandleDependentFieldChange(FieldChanged changeType)
        {
            // The incoming change is forwarded first. Resetting Value next can also report
            // NewValue if the current value differs from the cloned default.
            FieldValueChanged?.Invoke(changeType);
            Value = DefaultValue.Clone<T>();
            ValueSetted = false;
            // NewValue makes this field editable under the dependency rule and Cleared locks it
            // again; any other change type leaves Dependency as it was.
            switch (changeType)
            {
                case FieldChanged.NewValue:
                    Dependency = FieldDependency.Independent;
                    break;
                case FieldChanged.Cleared:
                    Dependency = FieldDependency.Dependent;
                    break;
            }
        }
    }
}
