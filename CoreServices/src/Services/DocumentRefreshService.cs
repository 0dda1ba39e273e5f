/*
 * Moves existing documents onto a refreshed field layout. For each document, old values are
 * captured by field GlobalID. The values are then rebuilt in the order of the refreshed
 * definitions, starting from a prototype document, and old values are carried over where a field
 * with the same GlobalID existed. Coded lists keep earlier choices only for codes still present.
 * Newly required fields left empty, and lists that lost choices, mark the document as affected and
 * may be recorded in RefreshedProperties. Files of old attachment fields that no longer exist are
 * deleted through the photo service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreServices.Interfaces;
using CoreServices.StorageService.Models;
using CoreServices.Utils;
using Newtonsoft.Json;

namespace CoreServices.Services
{
    public class DocumentRefreshService<T> where T : DocumentEntity
    {
        #region Private Fields
        /// <summary>
        /// Rebuilt for each document, with exactly one entry per refreshed definition in their
        /// order, because every switch case appends one value.
        /// </summary>
        private List<string> _newFieldValues;
        /// <summary>
        /// Maps GlobalID to a value for highlighted properties: an empty string for a newly
        /// required empty field, or the new serialized list for a code list that lost choices.
        /// </summary>
        private Dictionary<string, string> _refreshedProperties;
        private readonly IPhotoService _photoService;
        private readonly HashSet<string> _refreshedCheckProperties;
        /// <summary>
        /// The current document's old values by field GlobalID, cleared and refilled for each
        /// document.
        /// </summary>
        private readonly Dictionary<string, string> _oldFieldValues;
        private readonly Dictionary<string, FieldTypeEntity> _oldFieldsDefinitions;
        private readonly List<FieldTypeEntity> _refreshedFieldsDefinitions;
        private readonly DocumentEntity _refreshedPrototype;
        private readonly List<T> _documents;
        private readonly HashSet<string> _configuredVisibleProperties;
        #endregion

        public DocumentRefreshService(IEnumerable<FieldTypeEntity> oldFields, IEnumerable<FieldTypeEntity> refreshedFields, IEnumerable<T> documents, 
            DocumentEntity refreshedPrototype, HashSet<string> refreshedCheckProperties, 
            IPhotoService photoService, HashSet<string> configuredVisibleProperties)
        {
            // ToDictionary throws if two old fields share a GlobalID.
            _oldFieldsDefinitions = oldFields.ToDictionary(field => field.GlobalID, field => field);
            _refreshedFieldsDefinitions = refreshedFields.ToList();
            _documents = documents.ToList();
            _refreshedPrototype = refreshedPrototype;
            _refreshedCheckProperties = refreshedCheckProperties;
            _configuredVisibleProperties = configuredVisibleProperties;
            _oldFieldValues = new Dictionary<string, string>();
            _photoService = photoService;
        }

        public List<T> RefreshDocuments()
        {
            if (_documents.IsEmpty())
            {
                return new List<T>();
            }

            foreach (var document in _documents)
            {
                OverwriteDocumentsFields(document);
                // RemoveAttachments reads the old values and recorded properties left by
                // OverwriteDocumentsFields for the same document, so this order is needed.
                RemoveAttachments(document);
            }

            return _documents;
        }

        private void OverwriteDocumentsFields(T document)
        {
            _oldFieldValues.Clear();

            foreach (FieldTypeEntity oldField in _oldFieldsDefinitions.Values)
            {
                // Old values are read by each old field's SequenceNumber, so the document must
                // still have its old layout at this point.
                var oldValue = document.FieldValues[oldField.SequenceNumber];
                _oldFieldValues.Add(oldField.GlobalID, oldValue);
            }

            // Basically takes all values from the prototype doc and only overwrites the old ones if there are any mathing fields with the same globalId.
            // This way he defaults are taken on refresh, if the selected document isnt downloadable or no field with matching globalId is found in the downloadable end the old value is kept
            document.FieldValues = _refreshedPrototype.FieldValues;

            _newFieldValues = new List<string>();
            _refreshedProperties = new Dictionary<string, string>();
            // Reset here because MarkNewRequiredFields may set it while the loop runs.
            document.IsAffectedByRefresh = false;

            foreach (var field in _refreshedFieldsDefinitions)
            {
                switch (field.Type)
                {
                    /*
                     * all "simple" values we overwrite with the old ones - including filenames
                     * all list types we also overwrite
                     *
                     * Handling of attachments is done afterwards
                     */
                    case "document_file_list":
                    case "sequence":
                    case "float":
                    case "integer":
                    case "time":
                    case "date":
                    case "text":
                    case "cumulation":
                    case "combination":
                        OverwriteValue(document, field);
                        break;
                    case "member_list":
                    case "code_list":
                    case "distribution_list_list":
                    case "company_list":

                        OverwriteCodeLists(document, field);
                        break;

                    // Other types also keep the old value and fall back to the prototype value for
                    // a new field, the same as OverwriteValue.
                    default:
                        var oldFieldValue = _oldFieldValues.GetValueOrDefault(field.GlobalID);
                        _newFieldValues.Add(oldFieldValue ?? document.FieldValues[field.SequenceNumber]);
                        break;
                }

                // Called for every refreshed field whatever its type.
                MarkNewRequiredFields(document, field);
            }

            document.FieldValues = _newFieldValues;
            if (document is DownloadedDocumentEntity)
            {
                // For downloaded documents, only fields whose Identification is a check property
                // stay recorded. For example, if only "Status" is a check property, a shrunk code
                // list on another field is dropped.
                var toRemove = _refreshedFieldsDefinitions.Except(_refreshedFieldsDefinitions.Where(fieldDef => _refreshedCheckProperties.Contains(fieldDef.Identification))).Select(fieldDef => fieldDef.GlobalID);
                _refreshedProperties.RemoveRange(toRemove);
                document.RefreshedProperties = _refreshedProperties;
            }
            else
            {
                // Other documents keep every recorded property.
                document.RefreshedProperties = _refreshedProperties;
            }
            // This may already have been set to true by MarkNewRequiredFields for fields it does not
            // record.
            document.IsAffectedByRefresh = document.IsAffectedByRefresh || document.RefreshedProperties.Any();
        }

        private void MarkNewRequiredFields(T document, FieldTypeEntity field)
        {
            // Only fields that existed before, were optional and are now required go on to be
            // checked.
            var oldDefinition = _oldFieldsDefinitions.GetValueOrDefault(field.GlobalID);
            if (oldDefinition == null)
            {
                return;
            }

            if (oldDefinition.IsRequired || !field.IsRequired)
            {
                return;
            }

            // Downloaded documents are checked only for check-property fields, and never when
            // their status is None. Other documents are checked only for fields outside the check
            // properties.
            if (document is DownloadedDocumentEntity downloadedDocumentEntity)
            {
                if (!_refreshedCheckProperties.Contains(field.Identification) || downloadedDocumentEntity.Status == DocumentStatus.None)
                {
                    return;
                }
            }
            else
            {
                if (_refreshedCheckProperties.Contains(field.Identification))
                {
                    return;
                }
            }

            // The old definition exists, so this key was captured in OverwriteDocumentsFields.
            var oldValue = _oldFieldValues[field.GlobalID];
            var isChoseAny = true;
            if (ConstSettings.ListTypeConst.Contains(field.Type))
            {
                // A list counts as filled only if some entry has Choose set; JSON "null" gives
                // false.
                isChoseAny = JsonConvert.DeserializeObject<List<PropertyViewModel>>(oldValue)?.Any(prop => prop.Choose) ?? false;
            }

            // For example, the list [{"Id":"1","Choose":false}] is not empty text but has no
            // chosen entry, so it is treated as empty.
            if (oldValue.IsNot(string.Empty) && oldValue.IsNot("[]") && isChoseAny)
            {
                return;
            }

            // The document is affected even when the field is not visible; only visible fields are
            // recorded, with an empty string as value.
            document.IsAffectedByRefresh = true;
            if (_configuredVisibleProperties.Contains(field.Identification))
            {
                _refreshedProperties.TryAdd(field.GlobalID, string.Empty);
            }
        }

        /// <summary>
        /// A new field, with no old GlobalID, takes the prototype value at its SequenceNumber,
        /// since FieldValues holds the prototype list while the loop runs.
        /// </summary>
        private void OverwriteValue(DocumentEntity document, FieldTypeEntity field)
        {
            // overwrite unless we're dealing with a new property
            var oldFieldValue = _oldFieldValues.GetValueOrDefault(field.GlobalID) ?? document.FieldValues[field.SequenceNumber];
            _newFieldValues.Add(oldFieldValue);
        }

        /*
         * remove any attachments that are not present in downloaded doc
         * we can't evaluate new attachments as they have their value now while they are checked after fields
         * in the list on download - therefore we check for those which would otherwise produce any problems due to being removed
         */
        private void RemoveAttachments(T document)
        {
            // Covers only old attachment fields whose GlobalID no longer exists among the
            // refreshed definitions; each stored path in their JSON list is deleted.
            foreach (var field in _oldFieldsDefinitions.Where(fieldDef => fieldDef.Value.Type.Is("document_file_list")).Select(keyValuePair => keyValuePair.Value))
            {
                var globalId = field.GlobalID;
                if (!_refreshedProperties.ContainsKey(globalId) && !_refreshedFieldsDefinitions.Any(refreshedField => refreshedField.GlobalID.Is(field.GlobalID)))
                {
                    var oldFieldValue = _oldFieldValues[field.GlobalID];
                    // An empty value means the field held no attachments.
                    if (string.IsNullOrEmpty(oldFieldValue))
                    {
                        continue;
                    }

                    var photoPath = JsonConvert.DeserializeObject<List<string>>(oldFieldValue);

                    foreach (var path in photoPath)
                    {
                        _photoService.DeletePhotoWithThumbnails(path);
                    }
                }
            }
        }
        
        /// <summary>
        /// Old chosen entries are matched to the refreshed list by Id. Example: old choices A and
        /// B, refreshed codes A and C. A stays chosen, C keeps the prototype's Choose, and B is
        /// dropped. oldCount 2 is greater than newCount 1, so the field is recorded if visible.
        /// </summary>
        private void OverwriteCodeLists(T document, FieldTypeEntity field)
        {
            // if all values are the same in all codelists prototype overwrites are in effect
            if (HasCodeListChanged(field))
            {
                // Starts from the prototype's list at this field's position.
                var refreshedCodeListPropertyValue = JsonConvert.DeserializeObject<List<PropertyViewModel>>(document.FieldValues[field.SequenceNumber]);
                // Only chosen old entries are kept, so the Choose copied below is always true;
                // ToDictionary throws if two chosen entries share an Id.
                var oldCodeListValues = (JsonConvert.DeserializeObject<List<PropertyViewModel>>(_oldFieldValues[field.GlobalID]) ?? new List<PropertyViewModel>()).Where(prop => prop.Choose).ToDictionary(prop => prop.Id, prop => prop);
                var oldCount = oldCodeListValues.Count;
                var newCount = 0;
                foreach (var newCodeListPropertyValue in refreshedCodeListPropertyValue)
                {
                    var oldCodeListPropertyValue = oldCodeListValues.GetValueOrDefault(newCodeListPropertyValue.Id);
                    if (oldCodeListPropertyValue != null)
                    {
                        newCodeListPropertyValue.Choose = oldCodeListPropertyValue.Choose;
                        if (newCodeListPropertyValue.Choose)
                        {
                            newCount++;
                        }
                    }
                }

                var serializedValue = JsonConvert.SerializeObject(refreshedCodeListPropertyValue);
                if (oldCount > newCount && _configuredVisibleProperties.Contains(field.Identification))
                {
                    _refreshedProperties.TryAdd(field.GlobalID, serializedValue);
                }
                    
                _newFieldValues.Add(serializedValue);
            }
            else
            {
                OverwriteValue(document, field);
            }
        }

        /// <summary>
        /// Compares old and new code identifications in order, so a reordering counts as a change.
        /// A field with no old definition, or with null old codes, gives false, and
        /// OverwriteCodeLists then copies the old value, or the prototype value for a new field.
        /// </summary>
        private bool HasCodeListChanged(FieldTypeEntity field)
        {
            var oldCodeList = _oldFieldsDefinitions.GetValueOrDefault(field.GlobalID)?.FieldCodesList.codes?.Select(code => code.identification);
            if (oldCodeList == null)
            {
                return false;
            }
            return !field.FieldCodesList.codes.Select(code => code.identification).SequenceEqual(oldCodeList);
        }
    }
}
