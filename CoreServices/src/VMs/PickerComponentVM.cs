/*
 * Creates a list component that behaves exactly like ListComponentVM, passing each constructor
 * argument through unchanged and adding no members of its own.
 */
using System;
using System.Collections.Generic;

using CoreServices.Dependencies;
using CoreServices.StorageService.Models;

namespace CoreServices.VMs
{
    public class PickerComponentVM : ListComponentVM
    {
        public PickerComponentVM(FieldTypeEntity field, bool readOnly,
            Tuple<IEnumerable<string>, IEnumerable<string>> translatedNamesAndId,
            bool multipleSelect, DependenciesManager dpManager) : base(field, readOnly, translatedNamesAndId, multipleSelect, dpManager)
        { }
    }
}
