/*
 * Turns one field's JSON token into a FieldTypeEntity, judging the field against the document
 * form's attachment property, standard property list and readonly property values to set its
 * visibility, read-only flag, required flag and display order. Of the IJsonTemplateComposer
 * members here, only ComposeField builds data; the rest return empty collections or a completed
 * task, or do nothing. Two public classes pair a role id with lists of status field names.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreServices.StorageService.Models;

namespace CoreServices.QueryManager
{
    internal class FieldappTemplateComposer : IJsonTemplateComposer
    {
        public FieldTypeEntity ComposeField(JToken fieldJToken, int indexInDocumentForm, List<string> sendingRights, DocumentFormEntity documentForm)
        {
            // A token without "identification" yields null here and ToString throws, so every
            // field token must carry that key.
            string fieldIdentification = fieldJToken["identification"].ToString();

            // Compute visibility: attachment property is always visible
            bool isVisible = fieldIdentification.Equals(documentForm.AttachmentProperty)
                             || documentForm.StandardProperties.Contains(fieldIdentification)
                             || documentForm.ReadonlyProperties.ContainsValue(fieldIdentification);

            // Compute display order: group = 0 attachment, 1000 standard, 2000 readonly; 3000: not displayed on the screen
            int displayOrderHelper = fieldIdentification.Equals(documentForm.AttachmentProperty)
                                     ? 0
                                     : documentForm.StandardProperties.Contains(fieldIdentification)
                                         ? 1000
                                         : documentForm.ReadonlyProperties.ContainsValue(fieldIdentification)
                                             ? 2000
                                             : 3000;

            // Compute height helper: sub group gets number between 0 (not -1) and 999
            int heightHelper = fieldIdentification.Equals(documentForm.AttachmentProperty) ? 0 : -1;
            // -1 marks "not yet placed", so each later list is searched only if earlier ones
            // missed; with standard ["a","b","c"], field "b" gets 1 and DisplayOrder 1001.
            heightHelper = heightHelper == -1 ? documentForm.StandardProperties.IndexOf(fieldIdentification) : heightHelper;
            // Readonly position follows the dictionary's value enumeration order; a value at
            // position 2 gives DisplayOrder 2002.
            heightHelper = heightHelper == -1 ? documentForm.ReadonlyProperties.Select(i => i.Value).ToList().IndexOf(fieldIdentification) : heightHelper;
            // Fields found in no list sort at 3000 + 0, and the attachment at 0 + 0.
            heightHelper = heightHelper == -1 ? 0 : heightHelper;

            // IsRequired combines the flag with visibility, so hidden fields are never required; a
            // missing "compose_required" throws, while a missing "compose_multiple" reads as
            // false.
            return new FieldTypeEntity
            {
                CoreJson = fieldJToken.ToString(),
                GlobalID = BasicQueryHelper.GetHrefForRel(fieldJToken, "self", "links"),
                Name = fieldJToken["name"].ToString(),
                NamesTranslated = fieldJToken["names_translated"].ToString(),
                Type = fieldJToken["type"].ToString(),
                ValueType = fieldJToken["value_type"].ToString(),
                SequenceNumber = indexInDocumentForm,
                MaxTextLength = ReadMaxTextLength(fieldJToken),
                Identification = fieldIdentification,
                IsReadOnly = documentForm.ReadonlyProperties.ContainsValue(fieldIdentification),
                IsVisible = isVisible,
                IsRequired = (fieldJToken["compose_required"].ToString().ToLower() == "true") & isVisible,
                ComposeMultiple = fieldJToken["compose_multiple"]?.ToString().ToLower() == "true",
                DisplayOrder = displayOrderHelper + heightHelper,
                DependencyKey = fieldJToken["name"].ToString(),
            };
        }
        
        /// <summary>
        /// No integrity rules are checked for this template kind.
        /// </summary>
        public void ValidateFieldTypeIntegrity(List<FieldTypeEntity> fieldTypes)
        {
        }

        /// <summary>
        /// No sections are read; callers always get an empty dictionary.
        /// </summary>
        public Dictionary<string, string> ReadSections(JToken auxiliaryTemplate)
        {
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// The screen configuration and start screen buttons are ignored and an empty mapping is
        /// returned.
        /// </summary>
        public Dictionary<string, List<string>> ReadScreenConfiguration(JToken auxiliaryTemplate, TemplateComposerFactory.ScreenConfiguration sc, List<string> startScreenButtons)
        {
            return new Dictionary<string, List<string>>();
        }

        /// <summary>
        /// Returns null when the key is absent or empty, or when the text does not parse as an int,
        /// such as "12a" or a value beyond int range; "250" gives 250.
        /// </summary>
        private static int? ReadMaxTextLength(JToken fieldJToken)
        {
            int? length;
            if (string.IsNullOrEmpty(fieldJToken["input_maximum_text_length"]?.ToString()))
            {
                return null;
            }
            
            try
            {
                length = int.Parse(fieldJToken["input_maximum_text_length"]?.ToString());
            }
            catch (Exception e)
            {
                length = null;
            }

            return length;
        }

        /// <summary>
        /// No pin properties are read; the result is always empty.
        /// </summary>
        public Dictionary<string, string> ReadPinProperties(JToken auxiliaryTemplate)
        {
            return new Dictionary<string, string>();
        }

        public List<string> ReadStartscreenButtonVisibility(List<string> configuration)
        {
            return new List<string>();
        }

        /// <summary>
        /// Status configuration is accepted without any validation.
        /// </summary>
        public void ValidateStatusConfiguration(string statusConfiguration, List<string> startscreenButtonVisibility, Dictionary<string, string> checkProperties)
        {
        }

        /// <summary>
        /// Completes at once without checking member roles.
        /// </summary>
        public Task CrossValidateDocumentFormMemberRoles(IEnumerable<DocumentFormEntity> docformEntitiesToCheck, string user)
        {
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The constructor sets StatusStructs to an empty list, so it is non-null until a caller
    /// assigns it.
    /// </summary>
    public class StatusConfigurationRoleAndStatuses
    {
        public string RoleId { get; set; }

        public List<StatusStruct> StatusStructs { get; set; }

        public StatusConfigurationRoleAndStatuses()
        {
            StatusStructs = new List<StatusStruct>();
        }
    }

    /// <summary>
    /// None of these lists are initialised, so each is null until set.
    /// </summary>
    public class StatusStruct
    {
        public List<string> StatusField { get; set; }
        public List<string> NewCreated { get; set; }
        public List<string> CheckOk { get; set; }
        public List<string> CheckNotOk { get; set; }
    }
}
