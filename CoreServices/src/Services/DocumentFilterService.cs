/*
 * Filters documents by per-field criteria, keyed by a caller-chosen property of each field
 * definition. Each field whose key is in the criteria is matched in one of three ways. Coded
 * fields hold a JSON list and match when any entry with a selected Id has Choose set to "true".
 * Numbering fields match by prefix. Other text fields match by case-insensitive substring. A
 * document must pass every filtered field, but only one criterion within a field.
 */
using CoreServices.StorageService.Models;
using CoreServices.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CoreServices.Interfaces;

namespace CoreServices.Services
{
    public static class DocumentFilterService
    {
        /// <summary>
        /// These field types are compared as plain text; every other type is treated as a JSON list
        /// of coded entries.
        /// </summary>
        private static readonly List<string> _notCodeList = new List<string>() { "float", "time", "date", "text", "cumulation", "combination" };

        public static IEnumerable<T> Filter<T>(IEnumerable<T> documentsToFilter, Dictionary<string, List<string>> filterCriteria, DocumentFormEntity documentFormEntity,
            Func<FieldTypeEntity, string> getKeyToCompareAgainst) where T : DocumentEntity
        {
            // With no criteria the input sequence is returned as it was passed in.
            if (filterCriteria.IsEmpty() || filterCriteria.IsEmpty())
            {
                return documentsToFilter;
            }

            var toFilterDescription = documentFormEntity.FieldTypeEntityList
                .Where(f => filterCriteria.Any(crit => crit.Key.Is(getKeyToCompareAgainst(f)))).Select(field => (
                    Index: field.SequenceNumber,
                    IsCode: !_notCodeList.Contains(field.Type),
                    SelectedCriteria: filterCriteria[getKeyToCompareAgainst(field)]));
            var filteredDocuments = documentsToFilter.ToList();
            var previous = new List<T>();
            // If no field's key matches a criterion, the loop never runs and an empty list is
            // returned rather than the input.
            foreach (var (index, isCode, selectedCriteria) in toFilterDescription)
            {
                if (isCode)
                {
                    // The JSON is parsed again for each document and field; Choose matches "true"
                    // in any letter case.
                    filteredDocuments = filteredDocuments.Where(d => JsonConvert.DeserializeObject<List<JToken>>(d.FieldValues[index]).Any(val => selectedCriteria.Contains(val["Id"].Value<string>()) && val["Choose"].Value<string>().ToLower().Is("true"))).ToList();
                }
                else
                {
                    // The field is looked up by sequence number, and counts as a numbering field
                    // when its Identification is among the NumberingProperties values.
                    if (documentFormEntity.NumberingProperties.ContainsValue(documentFormEntity.FieldTypeEntityList.First(f => f.SequenceNumber == index).Identification))
                    {
                        filteredDocuments = filteredDocuments.Where(d => selectedCriteria.Any(crit => d.FieldValues[index].StartsWith(crit))).ToList();
                    }
                    else
                    {
                        // Values are trimmed before the substring test, so leading or trailing
                        // spaces in the stored value never affect the match.
                        filteredDocuments = filteredDocuments.Where(d => selectedCriteria.Any(crit => d.FieldValues[index].Trim().Contains(crit, StringComparison.OrdinalIgnoreCase))).ToList();
                    }
                }

                // An empty result resets previous to this step's list; since filteredDocuments
                // narrows from step to step, every later step then stays empty.
                if (previous.IsNullOrEmpty())
                {
                    previous = filteredDocuments;
                }
                else
                {
                    // Keeps the documents whose GlobalID also appears in this field's result, in
                    // their earlier order.
                    previous = previous.Where(fd => filteredDocuments.Any(md => md.GlobalID.Is(fd.GlobalID))).ToList();
                }
            }

            return previous;
        }

        private static Regex PrepareRegex(IEnumerable<PropertyViewModel> values, string pattern)
        {
            return PrepareRegex(values.Select(crit => crit.Id), pattern);
        }

        /// <summary>
        /// Joins the values into an alternation placed at {0} of pattern. With "a" and "b" and
        /// pattern "^{0}$" the result is "^(a|b)$", while a single "a" gives "^a$". Values are
        /// inserted unescaped, so any regex metacharacters in them take effect.
        /// </summary>
        private static Regex PrepareRegex(IEnumerable<string> values, string pattern)
        {
            var valuePattern = String.Join("|", values);
            if (valuePattern.Contains("|"))
            {
                valuePattern = "(" + valuePattern + ")";
            }

            return new Regex(String.Format(pattern, valuePattern));
        }
    }
}
