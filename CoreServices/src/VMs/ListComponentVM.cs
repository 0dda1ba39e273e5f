/*
 * Models a field whose value is a JSON list of choices, pairing translated names with ids. It uses
 * a DependenciesManager to limit the allowed values to those of parent fields and to notify
 * dependants when the value changes. Selecting it for a template also selects its parents, and
 * clearing that selection also clears its children.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using CoreServices.Dependencies;
using CoreServices.Interfaces;
using CoreServices.StorageService.Models;

using Newtonsoft.Json;

using Con = System.Collections.Generic;
using VelvoNia.Common;

namespace CoreServices.VMs
{
    public class ListComponentVM : SimpleComponentVM
    {
        /// <summary>
        /// Item1 holds the names and Item2 the ids, paired by position.
        /// </summary>
        public Tuple<Con.IEnumerable<string>, Con.IEnumerable<string>> TranslatedNamesAndId
        {
            get
            {
                return translatedNamesAndId;
            }
        }
        public Con.IEnumerable<ValueTuple<string, string>> TranslatedNameAndIdZip { get; }

        public bool ComposeMultiple { get; set; }
        public string DependencyKey { get; set; }
        public bool AddKey { get; set; }

        private string _oldValue;

        private readonly Tuple<Con.IEnumerable<string>, Con.IEnumerable<string>> translatedNamesAndId;
        private DependenciesManager DpManager;


        public ListComponentVM(
            FieldTypeEntity field,
            bool readOnly,
            Tuple<Con.IEnumerable<string>, Con.IEnumerable<string>> translatedNamesAndId,
            bool multipleSelect, DependenciesManager dpManager
        ) : base(field, readOnly)
        {
            DpManager = dpManager;
            this.translatedNamesAndId = translatedNamesAndId;
            // Null when no names and ids are given. Zip stops at the shorter sequence and is lazy,
            // so it reads the source each time it is enumerated.
            TranslatedNameAndIdZip = this.translatedNamesAndId?.Item1.Zip(this.translatedNamesAndId.Item2,
                (name, id) => (name, id));

            ComposeMultiple = multipleSelect;
            DependencyKey = field.DependencyKey;
            // A null AddKeyToName is treated as false.
            AddKey = field.AddKeyToName ?? false;
        }

        public Con.IEnumerable<ValueTuple<string, string>> GetFilteredValues()
        {
            // Returns the full list when there is no manager or the parent list is empty. A null
            // parent list gives null, then true through the null fallback, then false after
            // negation, so filtering is still tried.
            if (DpManager == null || !(DpManager?.FindParentFields(DependencyKey)?.Any() ?? true))
            {
                return TranslatedNameAndIdZip;
            }

            try {
                // An InvalidOperationException is logged and wrapped in a
                // FieldDependencyException; any other exception passes through unchanged.
                return DpManager?.AllowedValues(DependencyKey, translatedNamesAndId);
            } catch(InvalidOperationException ex) { 
                Logger.Error("Error retrieving depedent fields values", ex);
                throw new Interfaces.Exception.FieldDependencyException(ex);
            }
        }

        public async Task NotifyFieldChanged(string newValue)
        {
            // Ordinal comparison, so two nulls count as equal and the first call with a null value
            // does nothing.
            if (string.CompareOrdinal(_oldValue, newValue) == 0)
                return;

            if (DependenciesNotificationEnabled && DpManager != null)
                await DpManager.NotifyFieldChanged(this);

            // Recorded only after the notification finishes, so if it throws, the next call with
            // the same value notifies again.
            _oldValue = newValue;
        }

        public Con.List<PropertyViewModel> GetValue()
        {
            string value = GetValueAsString();

            return value == null ? null : JsonConvert.DeserializeObject<Con.List<PropertyViewModel>>(value);
        }

        public async Task SetValueWithIdList(Con.List<string> idList)
        {
            // Marks each item as chosen when its id is in idList; ids that are not known are
            // ignored. With ids 1, 2, 3 and a list holding only 2, this gives false, true, false.
            var values = TranslatedNameAndIdZip
                .Select(item => idList.Contains(item.Item2))
                .ToList();
            var propModel = TranslatedNameAndIdZip.Select((item, index) => new PropertyViewModel
            {
                Choose = values[index], 
                Name = item.Item1, 
                Id = item.Item2,
            }).ToList();
            await SetValue(JsonConvert.SerializeObject(propModel));
        }

        public override string GenerateShortDisplayString()
        {
            var value = GetValue();

            if (value == null)
                return string.Empty;

            // Joins the chosen names with a comma and no space, so choosing A and C gives "A,C".
            var result = value.Where(s => s.Choose).Select(s => s.Name);

            return string.Join(",", result);
        }

        public override bool SelectedToTemplate
        {
            get => base.SelectedToTemplate;

            set
            {
                base.SelectedToTemplate = value;
                // Setting true spreads to parent fields and setting false spreads to children, so
                // a selected child always brings along the fields it depends on.
                Con.IList<string> others = value
                    ? DpManager?.FindParentFields(DependencyKey)
                    : DpManager?.FindChildrenFields(DependencyKey);

                foreach (string dependencyKey in others ?? new Con.List<string>())
                {
                    // If a resolved component is itself a ListComponentVM, its own override runs
                    // and the change moves further along the chain.
                    var parent = DpManager?.DependencyKeyToComponent(dependencyKey);
                    if (parent != null)
                        parent.SelectedToTemplate = value;
                }

            }
        }

        public Con.List<string> GetParentField()
        {
            var parents = DpManager?.FindParentFields(DependencyKey);
            // Returns null rather than an empty list when there are no parents or no manager.
            return parents?.Count > 0 ? parents.ToList() : null;
        }

        public string GetOldValueForUnitTests()
        {
            return _oldValue;
        }

        public void SetOldValueForUnitTests(string value)
        {
            _oldValue = value;
        }
    }
}
