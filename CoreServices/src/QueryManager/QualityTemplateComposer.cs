/*
 * Turns the JSON of a document form's fields and auxiliary template into entities, and checks that
 * template's settings, throwing AuxiliaryTemplateException or ServerConfigurationException with an
 * error code when a rule fails. ComposeField builds one FieldTypeEntity per field token. It
 * derives visibility, read-only and required flags and a display order from the form's sections.
 * ReadSections extracts those sections as raw JSON, and they are parsed into sectionList on the
 * first ComposeField call and reused by later calls on the same instance. The start-screen button
 * list, returned unchanged by ReadStartscreenButtonVisibility, decides which status and
 * home-screen entries ValidateStatusConfiguration and ReadScreenConfiguration demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreServices.Interfaces.Exception;
using CoreServices.StorageService.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CoreServices.QueryManager
{
    /// <summary>
    /// Holds per-instance state in sectionList, so one instance carries the section lists of the
    /// first form it composes fields for.
    /// </summary>
    public class QualityTemplateComposer : IJsonTemplateComposer
    {
        /// <summary>
        /// Maps each section name to its field identifications in listed order. It is null until
        /// the first ComposeField call, and no code in this class rebuilds it afterwards.
        /// </summary>
        private Dictionary<string, List<string>> sectionList;

        /// <summary>
        /// Base weight of each supported section; a field inside a section gets weight plus 1000 as
        /// its base display order, e.g. costs_properties gives 8000. ReadSections copies only these
        /// keys, so the weight lookup in ComposeField finds every section read that way.
        /// </summary>
        private readonly Dictionary<string, int> supportedSectionOrder = new Dictionary<string, int>
        {
            {"numbering_properties", 100},
            {"status_properties", 2000},
            {"description_properties", 3000},
            {"responsibility_properties", 4000},
            {"location_properties", 5000},
            {"classification_properties", 6000},
            {"costs_properties", 7000},
            {"readonly_properties", 8000},
            {"history_properties", 9000}
        };
        
/************************************************************************************
*                       Document form template composing                            *
*************************************************************************************/

        public FieldTypeEntity ComposeField(JToken fieldJToken, int indexInDocumentForm, List<string> sendingRights, DocumentFormEntity documentForm)
        {
            if (sectionList == null)
            {
                // Built from the first form passed in. Later forms must use the same section keys,
                // since sectionList is indexed by the current form's keys on the next lines.
                ParseSections(documentForm.Sections);
            }

            // The identification, name, names_translated, type, value_type and compose_required
            // properties must be present in the token, because each is read with ToString and no
            // null check.
            var identification = fieldJToken["identification"].ToString();
            // The first section whose parsed list holds the identification becomes the parent; it
            // is null when no section lists it.
            var parentSection = documentForm.Sections.Keys.FirstOrDefault(section => sectionList[section].Contains(identification));

            // overwrite parentIfNull if field is in reaonlyProperties
            if (documentForm.ReadonlyProperties.ContainsValue(identification))
            {
                // Read-only wins over any earlier section match, so the field's position is later
                // looked up in the readonly_properties section list.
                parentSection = "readonly_properties";
            }

            // Visible when the field is the attachment property or has a parent section, which
            // read-only fields always have by this point.
            var show = identification.Equals(documentForm.AttachmentProperty) || parentSection != null || documentForm.ReadonlyProperties.ContainsValue(identification);
            // True only when the numbering properties name this field under noneditable_number; it
            // does not depend on show.
            var visibleOnlyPreview = (documentForm.NumberingProperties.ContainsKey("noneditable_number") && documentForm.NumberingProperties["noneditable_number"] == identification);
            // Base order is 0 for the attachment field, weight plus 1000 for a field in a section
            // (e.g. 3000 for status_properties), and 11000 for any other field. Read-only fields
            // already have a parent here, so they take 8000 + 1000 = 9000.
            var baseDisplayOrder = identification.Equals(documentForm.AttachmentProperty) ? 0 : (parentSection != null ? supportedSectionOrder[parentSection] + 1000 : (documentForm.ReadonlyProperties.ContainsValue(identification) ? 10000 : 11000));
            // The attachment field keeps tie-breaker 0. Every other field starts at -1, which
            // marks a position not yet found in the chain below.
            var displayOrderTieBreaker = identification.Equals(documentForm.AttachmentProperty) ? 0 : -1;

            // A hidden field keeps -1, so e.g. a field listed nowhere ends at 11000 - 1 = 10999.
            if (show)
            {
                // Position within the parent section's list, e.g. the third entry gives 2, so a
                // third description_properties field ends at 4000 + 2 = 4002.
                var sectionLocation = parentSection != null ? sectionList[parentSection].IndexOf(identification) : -1;
                displayOrderTieBreaker = displayOrderTieBreaker == -1 ? sectionLocation : displayOrderTieBreaker;
                // If the section list does not hold the field, fall back to its position among the
                // read-only values, then to 0, so a visible field never adds -1.
                displayOrderTieBreaker = displayOrderTieBreaker == -1 ? documentForm.ReadonlyProperties.Select(i => i.Value).ToList().IndexOf(identification) : displayOrderTieBreaker;
                displayOrderTieBreaker = displayOrderTieBreaker == -1 ? 0 : displayOrderTieBreaker;
            }

            // An empty identification hides the field and forces display order -1 + -1 = -2,
            // whatever the steps above decided.
            if (string.IsNullOrEmpty(identification))
            {
                show = false;
                baseDisplayOrder = -1;
                displayOrderTieBreaker = -1;
            }

            // IsReadOnly also covers every status_properties field. IsRequired combines with show
            // through the non-short-circuit &, so a hidden field is never required even when
            // compose_required is true. Absent options default to 0, empty text or null, and
            // DisplayOrder is base plus tie-breaker.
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
                Identification = identification,
                IsReadOnly = documentForm.ReadonlyProperties.ContainsValue(identification) || parentSection == "status_properties",
                SendingAllowedFor = sendingRights,
                IsVisible = show,
                VisibleOnlyPreview = visibleOnlyPreview,

                IsRequired = fieldJToken["compose_required"].ToString().ToLower() == "true" & show,
                ComposeMultiple = fieldJToken["compose_multiple"]?.ToString().ToLower() == "true",
                ComposeDefault = fieldJToken["compose_default"]?.ToString(),
                OptionDigits = string.IsNullOrEmpty(fieldJToken["option_digits"]?.ToString()) ? 0 : fieldJToken["option_digits"].Value<int>(),
                OptionCompspec = string.IsNullOrEmpty(fieldJToken["option_compspec"]?.ToString()) ? "" : fieldJToken["option_compspec"].Value<string>(),
                AddKeyToName = fieldJToken["option_addkey"]?.Value<bool>(),
                Index = string.IsNullOrEmpty(fieldJToken["index"]?.ToString()) ? 0 : fieldJToken["index"].Value<int>(),
                DependencyKey = fieldJToken["name"].ToString(),
                DisplayOrder = baseDisplayOrder + displayOrderTieBreaker,
                ParentSectionIdentifier = parentSection,
            };
        }

        /// <summary>
        /// Throws on the second occurrence of any non-empty identification and names it in the
        /// exception; null or empty identifications may repeat. HashSet&lt;string&gt; uses default
        /// string equality, so the comparison is ordinal and case-sensitive.
        /// </summary>
        public void ValidateFieldTypeIntegrity(List<FieldTypeEntity> fieldTypes)
        {
            HashSet<string> identificationCheckHash = new HashSet<string>();
            foreach (var field in fieldTypes)
            {
                if (!field.Identification.IsNullOrEmpty())
                {
                    if (identificationCheckHash.Contains(field.Identification))
                    {
                        throw new ServerConfigurationException()
                        {
                            ErrorCode = ServerConfigurationException.ErrorCodeEnum.DuplicateIdentificationInFieldTypes,
                            AdditionalInfo1 = field.Identification
                        };
                    }

                    identificationCheckHash.Add(field.Identification);
                }
            }
        }

        /// <summary>
        /// Replaces sectionList with a fresh map. Each section value is JSON text, and its string
        /// values are kept in listed order, which ComposeField uses as the tie-breaker; e.g. a
        /// section holding an array of a and b maps to a, b.
        /// </summary>
        private void ParseSections(Dictionary<string, string> sections)
        {
            sectionList = new Dictionary<string, List<string>>();
            foreach (string key in sections.Keys)
            {
                List<string> parsedList = JToken.Parse(sections[key]).Values().Select(x => x.Value<string>()).ToList();
                sectionList.Add(key, parsedList);
            }
        }

        /// <summary>
        /// Walks supportedSectionOrder's keys and copies the raw JSON text of each one present in
        /// the template. Unknown keys are dropped, and absent sections are left out rather than
        /// stored as empty.
        /// </summary>
        public Dictionary<string, string> ReadSections(JToken auxiliaryTemplate)
        {
            Dictionary<string, string> sections = new Dictionary<string, string>();

            foreach (var key in supportedSectionOrder.Keys)
            {
                if (auxiliaryTemplate[key] != null)
                {
                    string tmpVal = auxiliaryTemplate[key].ToString();
                    sections.Add(key, tmpVal);
                }
            }

            return sections;
        }

        /************************************************************************************
        *                       Start Screen Config and Startscreen Buttons                 *
        *************************************************************************************/

        public void ValidateStatusConfiguration(string statusConfiguration, List<string> startscreenButtonVisibility, Dictionary<string, string> checkProperties)
        {
            Dictionary<string, JToken> statusConfigurationParsed = null; 
            try
            {
                // The top level must be an object mapping role ids to entries. Any parse error,
                // including null input text, is reported as MalformedStatusConfiguration.
                statusConfigurationParsed = JsonConvert.DeserializeObject<Dictionary<string, JToken>>(statusConfiguration);
            }
            catch
            {
                throw new AuxiliaryTemplateException { ErrorCode = AuxiliaryTemplateException.ErrorCodes.MalformedStatusConfiguration };
            }
            
            // When the check button is shown, checkProperties must hold both the attachments and
            // the comments keys, whatever their values.
            if (startscreenButtonVisibility.Contains("check"))
            {
                if (checkProperties.IsNullOrEmpty() || !checkProperties.ContainsKey("attachments") || !checkProperties.ContainsKey("comments"))
                {
                    throw new AuxiliaryTemplateException { ErrorCode = AuxiliaryTemplateException.ErrorCodes.MissingEntryInConfig, AdditionalInfo2 = "attachments or comments" };
                }
            }

            var statusConfigurationStructuesParsed = new List<StatusConfigurationRoleAndStatuses>();
            foreach (var item in statusConfigurationParsed)
            {
                // Each role's value is walked as a list of entry objects. Any exception raised
                // inside this block, including the TooManyEntries thrown by the helper, is
                // rethrown as MalformedStatusConfiguration.
                try
                {
                    StatusConfigurationRoleAndStatuses structToBeAdded = new StatusConfigurationRoleAndStatuses();
                    structToBeAdded.RoleId = item.Key;
                    foreach (JToken val in item.Value)
                    {
                        TooManyValidationHelper(val, item.Key, "check_ok");
                        TooManyValidationHelper(val, item.Key, "check_not_ok");
                        TooManyValidationHelper(val, item.Key, "new_created");
                        TooManyValidationHelper(val, item.Key, "status_field");

                        // Each of the four properties becomes null when absent, a one-item list
                        // for a single string, or the strings of an array.
                        StatusStruct statusField = new StatusStruct
                        {
                            NewCreated = FillStatusStructPropertiesHelper(val, "new_created"),
                            StatusField = FillStatusStructPropertiesHelper(val, "status_field"),
                            CheckOk = FillStatusStructPropertiesHelper(val, "check_ok"),
                            CheckNotOk = FillStatusStructPropertiesHelper(val, "check_not_ok")
                        };

                        structToBeAdded.StatusStructs.Add(statusField);
                    }

                    statusConfigurationStructuesParsed.Add(structToBeAdded);
                }
                catch (Exception)
                {
                    throw new AuxiliaryTemplateException
                    {
                        ErrorCode = AuxiliaryTemplateException.ErrorCodes.MalformedStatusConfiguration
                    };
                }
            }

            // The role rules run only after every role has parsed, so a parse failure in any role
            // is reported before a rule failure in an earlier role.
            foreach (var role in statusConfigurationStructuesParsed)
            {
                MissingStatusFieldInConfigurationHelper(startscreenButtonVisibility, role, "create");
                // Each role is checked, in order, for status_field whenever create or check is
                // a start button, and for new_created only when create is the sole start button.
                if (startscreenButtonVisibility.Count == 1 && startscreenButtonVisibility.Contains("create"))
                {
                    if (!role.StatusStructs.All(x => x.NewCreated != null && x.NewCreated.Count > 0))
                    {
                        throw new AuxiliaryTemplateException
                        {
                            ErrorCode = AuxiliaryTemplateException.ErrorCodes.MissingEntryInConfig,
                            AdditionalInfo1 = role.RoleId,
                            AdditionalInfo2 = "new_created"
                        };
                    }
                }

                MissingStatusFieldInConfigurationHelper(startscreenButtonVisibility, role, "check");
                // The first entry's first status_field is used in the messages below. A role with
                // no entries, or whose first entry has no status_field, throws a plain exception
                // here rather than an AuxiliaryTemplateException.
                var fieldIdentification = role.StatusStructs.First().StatusField.First();

                // Counts the entries whose first status_field equals the first entry's; e.g. A, B,
                // A gives a count of 2 and throws DuplicateStatusFieldValueInRole.
                if (role.StatusStructs.Count(x => string.CompareOrdinal(x.StatusField.First(), fieldIdentification) == 0) > 1)
                {
                    throw new AuxiliaryTemplateException
                    {
                        ErrorCode = AuxiliaryTemplateException.ErrorCodes.DuplicateStatusFieldValueInRole,
                        AdditionalInfo1 = role.RoleId + " : " + fieldIdentification
                    };
                }

                // A role may give a non-empty check_ok to at most one entry, e.g. two entries with
                // check_ok throw TooManyEntries; the next check applies the same rule to
                // check_not_ok.
                if (role.StatusStructs.Count(x => x.CheckOk != null && x.CheckOk.Count > 0) > 1)
                {
                    throw new AuxiliaryTemplateException
                    {
                        ErrorCode = AuxiliaryTemplateException.ErrorCodes.TooManyEntries,
                        AdditionalInfo1 = role.RoleId + " : " + fieldIdentification,
                        AdditionalInfo2 = "check_ok"
                    };
                }

                if (role.StatusStructs.Count(x => x.CheckNotOk != null && x.CheckNotOk.Count > 0) > 1)
                {
                    throw new AuxiliaryTemplateException
                    {
                        ErrorCode = AuxiliaryTemplateException.ErrorCodes.TooManyEntries,
                        AdditionalInfo1 = role.RoleId + " : " + fieldIdentification,
                        AdditionalInfo2 = "check_not_ok"
                    };
                }

                // Within one entry the values must be distinct; e.g. a check_ok of ok, ok has 2
                // items but 1 distinct value and throws.
                foreach (var item in role.StatusStructs)
                {
                    if (item.CheckOk != null && item.CheckOk.Count != item.CheckOk.Distinct().Count())
                    {
                        throw new AuxiliaryTemplateException
                        {
                            ErrorCode = AuxiliaryTemplateException.ErrorCodes.DuplicateCheckOkValueInRole,
                            AdditionalInfo1 = role.RoleId + " : " + fieldIdentification
                        };
                    }

                    if (item.CheckNotOk != null && item.CheckNotOk.Count != item.CheckNotOk.Distinct().Count())
                    {
                        throw new AuxiliaryTemplateException
                        {
                            ErrorCode = AuxiliaryTemplateException.ErrorCodes.DuplicateCheckNotOkValueInRole,
                            AdditionalInfo1 = role.RoleId + " : " + fieldIdentification
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Converts the entry to a dictionary and counts its keys that match the property name
        /// ordinally, throwing TooManyEntries for the role when the count exceeds one.
        /// </summary>
        private void TooManyValidationHelper(JToken val, string itemKey, string fieldPropertyName)
        {
            if (val.ToObject<Dictionary<string, JToken>>().Keys.Count(s => string.CompareOrdinal(fieldPropertyName, s) == 0) > 1)
            {
                throw GetTooManyExceptionForField(fieldPropertyName, itemKey);
            }
        }

        /// <summary>
        /// Builds the TooManyEntries exception, naming the role and the property, and returns it
        /// for the caller to throw.
        /// </summary>
        private AuxiliaryTemplateException GetTooManyExceptionForField(string fieldName, string itemKey)
        {
            return new AuxiliaryTemplateException
            {
                ErrorCode = AuxiliaryTemplateException.ErrorCodes.TooManyEntries,
                AdditionalInfo1 = itemKey,
                AdditionalInfo2 = fieldName
            };
        }

        /// <summary>
        /// Returns null when the key is missing or its value is null. A scalar becomes a one-item
        /// list, e.g. status_field state gives [state]; an array gives its items as strings.
        /// </summary>
        private List<string> FillStatusStructPropertiesHelper(JToken val, string fieldPropertyName)
        {
            Dictionary<string, JToken> valObj = val.ToObject<Dictionary<string, JToken>>();
            if (valObj.Keys.Count(s => string.CompareOrdinal(fieldPropertyName, s) == 0) == 0 || valObj[fieldPropertyName] == null)
            {
                return null;
            }

            if (valObj[fieldPropertyName].Type != JTokenType.Array)
            {
                return new List<string>() { valObj[fieldPropertyName].ToObject<string>() };
            }

            return valObj[fieldPropertyName].ToObject<List<string>>();
        }

        /// <summary>
        /// Acts only when the named button is shown: then every entry of the role must have a
        /// non-empty status_field, otherwise MissingEntryInConfig names the role.
        /// </summary>
        private void MissingStatusFieldInConfigurationHelper(List<string> startscreenButtonVisibility, StatusConfigurationRoleAndStatuses role, string section)
        {
            if (startscreenButtonVisibility.Contains(section))
            {
                if (!role.StatusStructs.All(x => x.StatusField != null && x.StatusField.Count > 0))
                {
                    throw new AuxiliaryTemplateException
                    {
                        ErrorCode = AuxiliaryTemplateException.ErrorCodes.MissingEntryInConfig,
                        AdditionalInfo1 = role.RoleId,
                        AdditionalInfo2 = "status_field"
                    };
                }
            }
        }

        /// <summary>
        /// Picks create_homescreen_configuration or check_homescreen_configuration from the
        /// requested screen and the shown buttons, then parses it. Returns null when the requested
        /// screen's button is missing but the other one is shown, e.g. Check with buttons [create].
        /// With null or empty buttons, or buttons matching no case, the create key is used for
        /// either screen.
        /// </summary>
        public Dictionary<string, List<string>> ReadScreenConfiguration(JToken auxiliaryTemplate, TemplateComposerFactory.ScreenConfiguration sc, List<string> startScreenButtons)
        {
            Dictionary<string, List<string>> screenConfigurationParsed = new Dictionary<string, List<string>>();
            string key = "create_homescreen_configuration";

            if (startScreenButtons != null && startScreenButtons.IsNotEmpty())
            {
                if (sc == TemplateComposerFactory.ScreenConfiguration.Create && startScreenButtons.Contains("create"))
                {
                    key = "create_homescreen_configuration";
                }
                else if (sc == TemplateComposerFactory.ScreenConfiguration.Check && startScreenButtons.Contains("check"))
                {
                    key = "check_homescreen_configuration";
                }
                else if (sc == TemplateComposerFactory.ScreenConfiguration.Create && !startScreenButtons.Contains("create") && startScreenButtons.Contains("check"))
                {
                    return null;
                }
                else if (sc == TemplateComposerFactory.ScreenConfiguration.Check && !startScreenButtons.Contains("check") && startScreenButtons.Contains("create"))
                {
                    return null;
                }
            }
            
            try
            {
                // A missing key gives a null result. A NullReferenceException also turns into a
                // null result. That includes the null startScreenButtons in the checks below.
                if (auxiliaryTemplate[key] == null)
                {
                    return null;
                }

                screenConfigurationParsed = ParseScreenConfigurationEntry(auxiliaryTemplate[key], sc);
                // An empty parsed map is an error only for the check screen with its button shown;
                // in other cases it falls through to the next check or is returned as is.
                if (screenConfigurationParsed.Keys.Count == 0 || screenConfigurationParsed.Values.Count == 0)
                {
                    if (sc == TemplateComposerFactory.ScreenConfiguration.Check && startScreenButtons.Contains("check"))
                    {
                        throw new AuxiliaryTemplateException
                        {
                            ErrorCode = AuxiliaryTemplateException.ErrorCodes.MissingEntryInConfig,
                            AdditionalInfo2 = "check_properties"
                        };
                    }
                }

                // Same rule for the create screen and its button.
                if (screenConfigurationParsed.Keys.Count == 0 || screenConfigurationParsed.Values.Count == 0)
                {
                    if (sc == TemplateComposerFactory.ScreenConfiguration.Create && startScreenButtons.Contains("create"))
                    {
                        throw new AuxiliaryTemplateException
                        {
                            ErrorCode = AuxiliaryTemplateException.ErrorCodes.MissingEntryInConfig,
                            AdditionalInfo2 = "create_properties"
                        };
                    }
                }
            }
            catch (NullReferenceException)
            {
                return null;
            }

            return screenConfigurationParsed;
        }

        /// <summary>
        /// Requires at least one of create or check, and hands the same list back unchanged, other
        /// entries included.
        /// </summary>
        public List<string> ReadStartscreenButtonVisibility(List<string> configuration)
        {
            if (configuration.IsNullOrEmpty() || (!configuration.Contains("create") && !configuration.Contains("check")))
            {
                throw new AuxiliaryTemplateException { ErrorCode = AuxiliaryTemplateException.ErrorCodes.MissingStartButtons };
            }

            return configuration;
        }

        /// <summary>
        /// The entry must be a JSON object mapping row names to one item or an array of items, with
        /// at most four rows; e.g. five keys throw HomescreenToomanyRows. Both errors name the
        /// create or check configuration key according to the requested screen.
        /// </summary>
        public Dictionary<string, List<string>> ParseScreenConfigurationEntry(JToken screenConfigEntry, TemplateComposerFactory.ScreenConfiguration sc)
        {
            Dictionary<string, JToken> mapSplitToSectionList;
            Dictionary<string, List<string>> parsedScreenConfig = new Dictionary<string, List<string>>();

            try
            {
                mapSplitToSectionList = JsonConvert.DeserializeObject<Dictionary<string, JToken>>(screenConfigEntry.ToString());
            }
            catch (Exception)
            {
                throw new AuxiliaryTemplateException
                {
                    ErrorCode = AuxiliaryTemplateException.ErrorCodes.MalformedHomescreenConfiguration,
                    AdditionalInfo1 = sc == TemplateComposerFactory.ScreenConfiguration.Create ? "create_homescreen_configuration" : "check_homescreen_configuration"
                };
            }

            if (mapSplitToSectionList.Keys.Count > 4)
            {
                throw new AuxiliaryTemplateException
                {
                    ErrorCode = AuxiliaryTemplateException.ErrorCodes.HomescreenToomanyRows,
                    AdditionalInfo1 = sc == TemplateComposerFactory.ScreenConfiguration.Create ? "create_homescreen_configuration" : "check_homescreen_configuration"
                };
            }

            foreach (var item in mapSplitToSectionList)
            {
                // A row given as one string becomes a one-item list, e.g. a row holding title
                // gives [title].
                List<string> list = getSingleOrArray<string>(item.Value);
                parsedScreenConfig.Add(item.Key, list);
            }

            return parsedScreenConfig;
        }

        /// <summary>
        /// Returns an empty map when the template or its pin_properties entry is absent. Otherwise
        /// each pin value must read as a string, or deserialization throws.
        /// </summary>
        public Dictionary<string, string> ReadPinProperties(JToken auxiliaryTemplate)
        {
            var pinProps = new Dictionary<string, string>();
            if (auxiliaryTemplate != null)
            {
                if (auxiliaryTemplate["pin_properties"] != null)
                {
                    pinProps = JsonConvert.DeserializeObject<Dictionary<string, string>>(auxiliaryTemplate["pin_properties"].ToString());
                }
            }
            return pinProps;
        }

        /// <summary>
        /// Awaits the forms one at a time and stops at the first form where the user has no active
        /// member role, naming it as project identification, colon, form identification.
        /// </summary>
        public async Task CrossValidateDocumentFormMemberRoles(IEnumerable<DocumentFormEntity> docformEntitiesToCheck, string user)
        {
            foreach (var docForm in docformEntitiesToCheck)
            {
                var currentMemberRole = await docForm.GetCurrentMemberActiveRole(user);
                if (currentMemberRole == null)
                {
                    throw new AuxiliaryTemplateException()
                    {
                        ErrorCode = AuxiliaryTemplateException.ErrorCodes.RoleMismatchInTemplate,
                        AdditionalInfo1 = docForm.Project.Identification + ":" + docForm.Identification
                    };
                }
            }
        }
        
        /// <summary>
        /// Tokens with children, such as non-empty arrays, give one item per child; a scalar gives
        /// a one-item list.
        /// </summary>
        private List<T> getSingleOrArray<T>(JToken token)
        {
            if (token.HasValues)
            {
                return token.Select(m => m.ToObject<T>()).ToList();
            }

            return new List<T>() { token.ToObject<T>() };
        }

        /// <summary>
        /// Returns null when input_maximum_text_length is absent, empty or not an integer; e.g. 250
        /// gives 250 and twelve gives null.
        /// </summary>
        private static int? ReadMaxTextLength(JToken fieldJToken)
        {
            if (string.IsNullOrEmpty(fieldJToken["input_maximum_text_length"]?.ToString()))
            {
                return null;
            }
            try
            {
                return int.Parse(fieldJToken["input_maximum_text_length"]?.ToString());
            }
            catch (Exception)
            {
                return null;
            }   
        }
    }
}
