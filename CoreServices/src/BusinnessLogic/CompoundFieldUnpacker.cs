/*
 * Expands compound entries of the "development_custom_checking_status" field, whose text or id
 * joins several values with '|', into one extra entry per part, so each part can be matched on its
 * own. Both methods keep every input entry, including the compound ones, and append the split
 * parts after them. Entries of other fields pass through untouched, and the results are lazy LINQ
 * sequences over the inputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CoreServices.BusinnessLogic
{
    class CompoundFieldUnpacker
    {
        /// <summary>
        /// For each status entry whose valueText contains '|', one entry per part is appended with
        /// the same field and valueId. Example: ("development_custom_checking_status", "7", "a|b")
        /// yields the original, then (…, "7", "a") and (…, "7", "b"). A trailing '|' adds an
        /// empty-string part.
        /// </summary>
        public IEnumerable<(string fieldIdentification, string valueId, string valueText)> UnpackLocalCheckStatusFieldValues(IEnumerable<(string fieldIdentification, string valueId, string valueText)> fieldAllowedValues)
        {
            var localCheckingStatusFieldValues = fieldAllowedValues.Where(
                    fv => fv.fieldIdentification == "development_custom_checking_status");

            IEnumerable<(string fieldIdentification, string valueId, string valueText)> output = fieldAllowedValues;
            foreach (var localCheckFV in localCheckingStatusFieldValues)
            {
                if (localCheckFV.valueText.Contains('|'))
                {
                    var adjustedFieldValues = localCheckFV.valueText.Split('|').Select(
                        subValue => (localCheckFV.fieldIdentification, localCheckFV.valueId, subValue)
                        );
                    output = output.Concat(adjustedFieldValues);
                }
            }
            return output;

        }

        /// <summary>
        /// Applies the same expansion to a selection, where the value id itself holds the
        /// '|'-joined parts. Example: ("development_custom_checking_status", "1|2") keeps the
        /// original and adds (…, "1") and (…, "2").
        /// </summary>
        public IEnumerable<(string fieldIdentification, string valueId)> UnpackLocalCheckStatusFieldSelection(IEnumerable<(string fieldIdentification, string valueId)> currentSelection)
        {
            var localCheckingStatusFieldValues = currentSelection.Where(
                    fv => fv.fieldIdentification == "development_custom_checking_status");

            IEnumerable<(string fieldIdentification, string valueId)> output = currentSelection;
            foreach (var localCheckField in localCheckingStatusFieldValues)
            {
                if (localCheckField.valueId.Contains('|'))
                {
                    var adjustedFieldValues = localCheckField.valueId.Split('|').Select(
                        subValue => (localCheckField.fieldIdentification, subValue)
                        );
                    output = output.Concat(adjustedFieldValues);
                }
            }
            return output;

        }
    }

}
