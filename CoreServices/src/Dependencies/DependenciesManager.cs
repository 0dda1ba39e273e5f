/*
 * Restricts and clears the choices of list fields on a document form using field dependency
 * relations, where the item chosen in a root field decides which values a target field may offer.
 * Initialise loads the relations for the form and must finish first, because the parent, child and
 * allowed-value lookups read the list it stores. SetFieldAndComponentAfterCreateView must then
 * supply the form's components before the component-based members are used. NotifyFieldChanged
 * clears the direct targets of a changed field, AllowedValues filters a target's options by the
 * root's first chosen item, and CheckDependenciesConsistency checks that filled fields have filled
 * descendants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreServices.Interfaces;
using CoreServices.StorageService.Models;
using CoreServices.VMs;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace CoreServices.Dependencies
{
    public class DependenciesManager
    {
        private readonly DocumentFormEntity _documentFormEntity;
        private readonly IBusinessLogic _bl;
        /// <summary>
        /// List-type components paired with their field types; it stays null until
        /// SetFieldAndComponentAfterCreateView runs, and NotifyFieldChanged treats null as nothing
        /// to do.
        /// </summary>
        private List<Tuple<FieldTypeEntity, ListComponentVM>> _fieldAndComponent;
        private IEnumerable<ListComponentVM> components;
        private IList<ListComponentVM> listComponentVms;
        private IEnumerable<FieldDependencyEntity> fieldDependencies;
        private IList<FieldDependencyEntity> fieldDependencyEntities;

        public DependenciesManager(DocumentFormEntity documentFormEntity, IBusinessLogic bl)
        {
            _documentFormEntity = documentFormEntity;
            _bl = bl;
        }

        public async Task Initialise()
        {
            fieldDependencies = await _bl.GetFieldDependencyForDocumentForm(_documentFormEntity);
            // Stored as a list so the later queries enumerate it directly instead of enumerating
            // the returned sequence again on every lookup.
            fieldDependencyEntities = fieldDependencies as IList<FieldDependencyEntity> ?? fieldDependencies.ToList();
        }

        public IEnumerable<(string name, string id)> AllowedValues(string fieldDependencyKey,
            Tuple<IEnumerable<string>, IEnumerable<string>> namesAndId)
        {
            return AllowedValues(fieldDependencyKey, namesAndId, listComponentVms);
        }

        public IEnumerable<(string name, string id)> AllowedValues(string fieldDependencyKey,
            Tuple<IEnumerable<string>, IEnumerable<string>> namesAndId, IList<ListComponentVM> componentVms)
        {
            // Only the first parent key is used, so a target with several root fields is filtered
            // by just one of them. When the key, the parent or the root component is not found,
            // every name is returned unfiltered, paired with its id by position; Zip stops at the
            // shorter sequence.
            var selectedComp = componentVms.FirstOrDefault(component => component.DependencyKey.Equals(fieldDependencyKey));
            var parentKey = FindParentFields(fieldDependencyKey).FirstOrDefault();
            var rootField = componentVms.FirstOrDefault(comp => comp.DependencyKey.Equals(parentKey));

            if (parentKey == null || rootField == null || selectedComp == null)
            {
                return namesAndId.Item1.Zip(namesAndId.Item2, (name, id) => (name, id));
            }

            var rootFieldValue = rootField.GetValue();
            // A root with no value yields no allowed options at all, unlike the missing-component
            // case above, which yields every option.
            if (rootFieldValue == null)
            {
                return new List<(string, string)>();
            }

            var rootFieldSelectedItems = rootFieldValue.Where(propertyVM => propertyVM?.Choose ?? false);
            IEnumerable<string> targetValues = null;

            // The matched relation is the first one whose root field is the root component's key,
            // whose root value is the Id of the root's first chosen item, and whose target is this
            // field; with no chosen item or no match the target list is empty. Member and company
            // lists store each target value as JSON, so only its href is compared against the ids.
            if (selectedComp.Type.Is("member_list") || selectedComp.Type.Is("company_list"))
            {
                targetValues = fieldDependencyEntities.Where(relation => rootFieldSelectedItems.FirstOrDefault() != null &&
                        relation.RootField.Equals(rootField.DependencyKey) && relation.RootValue.Equals(rootFieldSelectedItems.First().Id))
                    .Where(relation => relation.TargetField.Equals(fieldDependencyKey)).Select(relation => relation.TargetValues2).FirstOrDefault()?
                    .Select(s => JsonConvert.DeserializeObject<QueryManager.Models.ProjDocFieldTypeJson>(s).href) ?? Enumerable.Empty<string>();
            }
            else
            {
                targetValues = fieldDependencyEntities.Where(relation => rootFieldSelectedItems.FirstOrDefault() != null &&
                        relation.RootField.Equals(rootField.DependencyKey) && relation.RootValue.Equals(rootFieldSelectedItems.First().Id))
                    .Where(relation => relation.TargetField.Equals(fieldDependencyKey)).Select(relation => relation.TargetValues2).FirstOrDefault() ?? Enumerable.Empty<string>();
            }

            // Example: ids 1, 2 and target values 2, 3 give preparedIds {2}, so only the
            // component's own translated name and id pairs with id 2 are returned; the names come
            // from the component, not from namesAndId.
            var preparedIds = targetValues.Intersect(namesAndId.Item2);
            return selectedComp.TranslatedNameAndIdZip.Where(ti => preparedIds.Contains(ti.Item2));
        }

        public IList<string> FindParentFields(string fieldDependencyKey)
        {
            // Distinct root fields of the relations that target this key; the list is empty when
            // the field depends on nothing.
            var fieldDependency = fieldDependencyEntities.Where(relation => relation.TargetField.Equals(fieldDependencyKey)).Select(relation => relation.RootField).Distinct();
            return fieldDependency as IList<string> ?? fieldDependency.ToList();
        }

        public IList<string> FindChildrenFields(string fieldDependencyKey)
        {
            var fieldDependency = fieldDependencyEntities.Where(relation => relation.RootField.Equals(fieldDependencyKey)).Select(relation => relation.TargetField).Distinct();
            return fieldDependency as IList<string> ?? fieldDependency.ToList();
        }

        public bool CheckDependenciesConsistency()
        {
            // Returns false at the first filled component that has an empty descendant, so the
            // result is true only when every filled field's dependent chain is filled as well.
            foreach (var component in components)
            {
                if (!string.IsNullOrEmpty(component.GetValueAsString()))
                {
                    var same = CheckDependenciesConsistencyForComponent(component);
                    if (!same)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private bool CheckDependenciesConsistencyForComponent(ListComponentVM component)
        {
            if (string.IsNullOrEmpty(component.GetValueAsString()))
            {
                return false;
            }

            // Walks the children depth first; an empty value at any level makes the whole chain
            // fail.
            foreach (var childComponentKey in FindChildrenFields(component.DependencyKey))
            {
                ListComponentVM childComponent = components.FirstOrDefault(c => c.DependencyKey == childComponentKey);
                if (!CheckDependenciesConsistencyForComponent(childComponent))
                {
                    return false;
                }
            }

            return true;
        }

        public void SetFieldAndComponentAfterCreateView(List<Tuple<FieldTypeEntity, IComponentVM>> fieldAndComponent)
        {
            _fieldAndComponent = new List<Tuple<FieldTypeEntity, ListComponentVM>>();
            foreach (var fieldComponent in fieldAndComponent)
            {
                if (fieldComponent.Item2 is ListComponentVM component)
                {
                    var tuple = Tuple.Create(fieldComponent.Item1, component);
                    _fieldAndComponent.Add(tuple);
                }
            }

            components = _fieldAndComponent.Select(t => t.Item2);
            listComponentVms = components as IList<ListComponentVM> ?? components.ToList();
        }

        public async Task NotifyFieldChanged(ListComponentVM listComponentVm)
        {
            if (_fieldAndComponent == null)
            {
                return;
            }

            // Only direct targets are handled here; each one is switched to its special view and
            // then given a list with nothing chosen.
            var allDependentKeys = fieldDependencies.Where(relation => relation.RootField.Equals(listComponentVm.DependencyKey)).Select(relation => relation.TargetField).Distinct();
            foreach (var dependencyKey in allDependentKeys)
            {
                var component = components.FirstOrDefault(c => c.DependencyKey.Equals(dependencyKey));
                if (component != null)
                {
                    component.SetSpecialView();
                    await ClearDependentField(component);
                }
            }
        }

        public ListComponentVM DependencyKeyToComponent(string dependencyKey)
        {
            return components?.FirstOrDefault(component => component.DependencyKey.Equals(dependencyKey));
        }

        private async Task ClearDependentField(ListComponentVM listComponentVm)
        {
            var component = listComponentVm;
            // Every option of the component is kept but with Choose set to false, then written
            // back as JSON, so no option stays selected.
            var clearTarget = component.TranslatedNameAndIdZip.Select(item => new PropertyViewModel { Choose = false, Name = item.Item1, Id = item.Item2 }).ToList();
            await component.SetValue(JsonConvert.SerializeObject(clearTarget));
        }
    }
}
