/*
 * Stores the configuration of one document form as an entity, with most list and map settings kept
 * as JSON strings in `...Blobbed` columns and exposed through unmapped properties that serialize
 * on set and deserialize on get. The status properties load lazily: the first read of an empty
 * status map calls `GetStatusConfiguration`. That method reads the current user name from settings
 * and resolves the member's role through `GetCurrentMemberActiveRole`. It then splits the role's
 * entry of `StatusConfiguration` into per-field check-ok, check-not-ok and new-created lists.
 * `GetAllVisibleProperties`, `FindStatusField` and `StatusDefaults` build their results from those
 * lists and the blobbed settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CoreServices.Interfaces.Configurations;
using CoreServices.PersistentSettings;
using CoreServices.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VelvoNia.Common;

namespace CoreServices.StorageService.Models
{
    public class DocumentFormEntity : Entity
    {
        #region fields

        [NotMapped]
        public string UserName;
        /// <summary>
        /// Status maps keyed by status field id, and the list of those ids. They stay null until
        /// `GetStatusConfiguration` succeeds, and they remain null if the current member has no
        /// matching role.
        /// </summary>
        private Dictionary<string, List<string>> _StatusCheckNotOk;
        private Dictionary<string, List<string>> _StatusCheckOk;
        private Dictionary<string, List<string>> _StatusNewCreated;
        private List<string> _StatusFieldIds;
        public static DownloadedDocumentEntity DocumentPrototype { get; set; }

        #endregion

        #region properties

        public string DocumentFormDefJson { get; set; }

        #endregion

        #region zeug

        /// <summary>
        /// Creates the navigation lists so that a newly built form never has null collections
        /// before any are loaded or assigned.
        /// </summary>
        public DocumentFormEntity()
        {
            FieldTypeEntityList = new List<FieldTypeEntity>();
            DocumentEntityList = new List<DocumentEntity>();
            DownloadedDocumentEntityList = new List<DownloadedDocumentEntity>();
            DocumentTemplateEntityList = new List<DocumentTemplateEntity>();
            FieldDependencyEntityList = new List<FieldDependencyEntity>();
        }

        /// <summary>
        /// `DocumentPrototype` is static and shared by every form, so it must be set before this is
        /// called. Only `FieldValues` (copied into a new list), `OutgoingJson` and `IsNew` are
        /// carried over from the clone into the new entity.
        /// </summary>
        public static DownloadedDocumentEntity DeepCopy()
        {
            var helper = ObjectExtensions.Clone<SimpleDownloadedDocument>(DocumentPrototype);
            return new DownloadedDocumentEntity
            {
                FieldValues     = new List<string>(helper.FieldValues),
                OutgoingJson    = helper.OutgoingJson,
                IsNew           = helper.IsNew
            };
        }
        #endregion

        public string SectionTranslated(string sectionId, string selectedLanguage)
        {
            return TranslationService.TranslationService.TranslateSectionName(sectionId, selectedLanguage);
        }

        #region besch√§mte Property, der Name MUSS gleich wie im Entity WithReferenceClass sein

        public int ProjectId { get; set; }

        #endregion

        public string Identification { get; set; }
        public ProjectEntity Project { get; set; }
        public virtual List<FieldTypeEntity> FieldTypeEntityList { get; set; }
        public virtual List<DownloadedDocumentEntity> DownloadedDocumentEntityList { get; set; }
        public virtual List<DocumentEntity> DocumentEntityList { get; set; }
        public virtual List<DocumentTemplateEntity> DocumentTemplateEntityList { get; set; }
        public virtual List<FieldDependencyEntity> FieldDependencyEntityList { get; set; }
        public bool AllowedToForward { get; set; }
        public bool AllowedToSend { get; set; }
        public bool AllowedToSendas { get; set; }
        public bool AllowedToSendnew { get; set; }
        public bool FullyDownloaded { get; set; }
        public bool FavoriteDocumentType { get; set; }
        public string AttachmentProperty { get; set; }

        /// <summary>
        /// Gathers the field ids of every configured property group into one set, so an id named by
        /// several groups appears once. For numbering, readonly, check and pin, the dictionary
        /// values are taken, not the keys. `AttachmentProperty` is added as it is, even when null.
        /// Reading `StatusFieldIds` here can trigger the blocking status load.
        /// </summary>
        public HashSet<string> GetAllVisibleProperties()
        {
            var allVisibleProperties = new HashSet<string> {AttachmentProperty};
            allVisibleProperties.AddRange(NumberingProperties.Values.ToList());
            allVisibleProperties.AddRange(ReadonlyProperties.Values.ToList());
            allVisibleProperties.AddRange(CheckProperties.Values.ToList());
            allVisibleProperties.AddRange(PinProperties.Values.ToList());
            allVisibleProperties.AddRange(DescriptionProperties);
            allVisibleProperties.AddRange(ResponsibilityProperties);
            allVisibleProperties.AddRange(ClassificationProperties);
            allVisibleProperties.AddRange(CostsProperties);
            if (!IsDrawingForm())
            {
                allVisibleProperties.AddRange(StatusFieldIds ?? new List<string>()); // drawing forms exclude Status fields
            }
            allVisibleProperties.AddRange(LocationProperties);
            allVisibleProperties.AddRange(HistoryProperties);
            return allVisibleProperties;
        }

        #region Properties

        /// <summary>
        /// Description
        /// </summary>
        [NotMapped]
        public List<string> DescriptionProperties
        {
            // Every get deserializes the blob again and returns a new list. Changing that list in
            // place stores nothing; the changed list has to be assigned back through the setter.
            // The same holds for every blobbed property below.
            get => DescriptionPropertiesBlobbed.IsNullOrEmpty()
                ? new List<string>()
                : JsonConvert.DeserializeObject<List<string>>(DescriptionPropertiesBlobbed);
            set
            {
                // A null assignment is ignored, so the stored value stays unchanged. The same
                // holds for the other guarded setters in this class.
                if (value != null)
                    DescriptionPropertiesBlobbed = JsonConvert.SerializeObject(value);
            }
        }

        public string DescriptionPropertiesBlobbed { get; set; }

        /// <summary>
        /// Verantwortlichkeiten
        /// </summary>
        [NotMapped]
        public List<string> ResponsibilityProperties
        {
            get => ResponsibilityPropertiesBlobbed.IsNullOrEmpty()
                ? new List<string>()
                : JsonConvert.DeserializeObject<List<string>>(ResponsibilityPropertiesBlobbed);
            set
            {
                if (value != null)
                    ResponsibilityPropertiesBlobbed = JsonConvert.SerializeObject(value);
            }
        }

        public string ResponsibilityPropertiesBlobbed { get; set; }

        /// <summary>
        /// Nur Anzeigen
        /// </summary>
        [NotMapped]
        public Dictionary<string, string> ReadonlyProperties
        {
            get => ReadonlyPropertiesBlobbed.IsNullOrEmpty()
                ? new Dictionary<string, string>()
                : JsonConvert.DeserializeObject<Dictionary<string, string>>(ReadonlyPropertiesBlobbed);
            set
            {
                if (value != null)
                    ReadonlyPropertiesBlobbed = JsonConvert.SerializeObject(value);
            }
        }

        public string ReadonlyPropertiesBlobbed { get; set; }

        /// <summary>
        /// Classification
        /// </summary>
        [NotMapped]
        public List<string> ClassificationProperties
        {
            get => ClassificationPropertiesBlobbed.IsNullOrEmpty()
                ? new List<string>()
                : JsonConvert.DeserializeObject<List<string>>(ClassificationPropertiesBlobbed);
            set
            {
                if (value != null)
                    ClassificationPropertiesBlobbed = JsonConvert.SerializeObject(value);
            }
        }

        public string ClassificationPropertiesBlobbed { get; set; }

        /// <summary>
        /// Costs
        /// </summary>
        [NotMapped]
        public List<string> CostsProperties
        {
            get => CostsPropertiesBlobbed.IsNullOrEmpty()
                ? new List<string>()
                : JsonConvert.DeserializeObject<List<string>>(CostsPropertiesBlobbed);
            set
            {
                if (value != null)
                    CostsPropertiesBlobbed = JsonConvert.SerializeObject(value);
            }
        }

        public string CostsPropertiesBlobbed { get; set; }

        /// <summary>
        /// StartscreenButtonVisibility
        /// </summary>
        [NotMapped]
        public List<string> StartscreenButtonVisibility
        {
            get => StartscreenButtonVisibilityBlobbed.IsNullOrEmpty()
                ? new List<string>()
                : JsonConvert.DeserializeObject<List<string>>(StartscreenButtonVisibilityBlobbed);
            set
            {
                if (value != null)
                    StartscreenButtonVisibilityBlobbed = JsonConvert.SerializeObject(value);
            }
            
        }

        public string StartscreenButtonVisibilityBlobbed { get; set; }
        
        /// <summary>
        /// Numbering Properties
        /// </summary>
        [NotMapped]
        public Dictionary<string, string> NumberingProperties
        {
            get => NumberingPropertiesBlobbed.IsNullOrEmpty()
                ? new Dictionary<string, string>()
                : JsonConvert.DeserializeObject<Dictionary<string, string>>(NumberingPropertiesBlobbed);
            set
            {
                if (value != null)
                    NumberingPropertiesBlobbed = JsonConvert.SerializeObject(value);
            }
        }

        public string NumberingPropertiesBlobbed { get; set; }

        /// <summary>
        /// Location Properties
        /// </summary>
        [NotMapped]
        public List<string> LocationProperties
        {
            get => LocationPropertiesBlobbed.IsNullOrEmpty()
                ? new List<string>()
                : JsonConvert.DeserializeObject<List<string>>(LocationPropertiesBlobbed);
            set
            {
                if (value != null)
                    LocationPropertiesBlobbed = JsonConvert.SerializeObject(value);
            }
        }

        public string LocationPropertiesBlobbed { get; set; }

        /// <summary>
        /// Standard Properties
        /// </summary>
        [NotMapped]
        public List<string> StandardProperties
        {
            get => StandardPropertiesBlobbed.IsNullOrEmpty()
                ? new List<string>()
                : JsonConvert.DeserializeObject<List<string>>(StandardPropertiesBlobbed);
            // Unlike the other setters, this one has no null guard: assigning null stores the JSON
            // text "null", and the getter then returns null instead of an empty list.
            set => StandardPropertiesBlobbed = JsonConvert.SerializeObject(value);
        }

        public string StandardPropertiesBlobbed { get; set; }

        /// <summary>
        /// Sections
        /// </summary>
        [NotMapped]
        public Dictionary<string, string> Sections
        {
            get => SectionsBlobbed.IsNullOrEmpty()
                ? new Dictionary<string, string>()
                : JsonConvert.DeserializeObject<Dictionary<string, string>>(SectionsBlobbed);
            set
            {
                if (value != null)
                    SectionsBlobbed = JsonConvert.SerializeObject(value);
            }
        }

        public string SectionsBlobbed { get; set; }

        /// <summary>
        /// Status Configuration
        /// </summary>
        [NotMapped]
        public string StatusConfiguration
        {
            // The value is stored as a JSON-encoded string. The decoded string is itself JSON,
            // which `GetCurrentMemberActiveRole` and `GetStatusConfiguration` parse as a map from
            // role key to that role's status-change entries.
            get => StatusConfigurationBlobbed.IsNullOrEmpty()
                ? null
                : JsonConvert.DeserializeObject<string>(StatusConfigurationBlobbed);
            set
            {
                if (value != null)
                    StatusConfigurationBlobbed = JsonConvert.SerializeObject(value);
            }
        }

        public string StatusConfigurationBlobbed { get; set; }

        /// <summary>
        /// Status Defaults
        /// </summary>
        [NotMapped]
        public Dictionary<string, string> StatusDefaults
        {
            // With no stored defaults, they are derived from the new-created statuses by taking
            // the first entry of each non-empty list. For example, {"s1": ["open","draft"], "s2":
            // []} gives {"s1": "open"}. Fields whose list is empty get no default.
            get => StatusDefaultsBlobbed.IsNullOrEmpty()
                ? (StatusesNewCreated ?? new Dictionary<string, List<string>>()).Where(status => status.Value.Any()).ToDictionary(status => status.Key, status => status.Value.First())
                : JsonConvert.DeserializeObject<Dictionary<string, string>>(StatusDefaultsBlobbed);
            set
            {
                if (value != null)
                    StatusDefaultsBlobbed = JsonConvert.SerializeObject(value);
            }
        }

        public string StatusDefaultsBlobbed { get; set; }

        /// <summary>
        /// DownloadFilterId: is the documentNumber to delete, so it is only used to create custom headers
        /// no relevance for local saving
        /// </summary>
        [NotMapped]
        public string DownloadFilterId
        {
            get => DownloadFilterIdBlobbed.IsNullOrEmpty()
                ? null
                : JsonConvert.DeserializeObject<string>(DownloadFilterIdBlobbed);
            set
            {
                if (value != null)
                    DownloadFilterIdBlobbed = JsonConvert.SerializeObject(value);
            }
        }

        public string DownloadFilterIdBlobbed { get; set; }

        /// <summary>
        /// CreateHomescreenConfiguration
        /// </summary>
        [NotMapped]
        public Dictionary<string, List<string>> CreateHomescreenConfiguration
        {
            get => CreateHomescreenConfigurationBlobbed.IsNullOrEmpty()
                ? new Dictionary<string, List<string>>()
                : JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(
                    CreateHomescreenConfigurationBlobbed);
            set
            {
                if (value != null)
                    CreateHomescreenConfigurationBlobbed = JsonConvert.SerializeObject(value);
            }
        }

        public string CreateHomescreenConfigurationBlobbed { get; set; }

        /// <summary>
        /// CheckHomescreenConfiguration
        /// </summary>
        [NotMapped]
        public Dictionary<string, List<string>> CheckHomescreenConfiguration
        {
            get => CheckHomescreenConfigurationBlobbed.IsNullOrEmpty()
                ? new Dictionary<string, List<string>>()
                : JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(
                    CheckHomescreenConfigurationBlobbed);
            set
            {
                if (value != null)
                    CheckHomescreenConfigurationBlobbed = JsonConvert.SerializeObject(value);
            }
        }

        public string CheckHomescreenConfigurationBlobbed { get; set; }

        /// <summary>
        /// Check Properties
        /// </summary>
        [NotMapped]
        public Dictionary<string, string> CheckProperties
        {
            get => CheckPropertiesBlobbed.IsNullOrEmpty()
                ? new Dictionary<string, string>()
                : JsonConvert.DeserializeObject<Dictionary<string, string>>(CheckPropertiesBlobbed);
            set
            {
                if (value != null)
                    CheckPropertiesBlobbed = JsonConvert.SerializeObject(value);
            }
        }

        public string CheckPropertiesBlobbed { get; set; }

        /// <summary>
        /// History Properties
        /// </summary>
        [NotMapped]
        public List<string> HistoryProperties
        {
            get => HistoryPropertiesBlobbed.IsNullOrEmpty()
                ? new List<string>()
                : JsonConvert.DeserializeObject<List<string>>(HistoryPropertiesBlobbed);
            set
            {
                if (value != null)
                    HistoryPropertiesBlobbed = JsonConvert.SerializeObject(value);
            }
        }

        public string HistoryPropertiesBlobbed { get; set; }
        public bool HasDrawings { get; set; }

        /// <summary>
        /// PinProperties
        /// </summary>
        [NotMapped]
        public Dictionary<string, string> PinProperties
        {
            get => PinPropertiesBlobbed.IsNullOrEmpty()
                ? new Dictionary<string, string>()
                : JsonConvert.DeserializeObject<Dictionary<string, string>>(PinPropertiesBlobbed);
            set
            {
                if (value != null)
                    PinPropertiesBlobbed = JsonConvert.SerializeObject(value);
            }
        }

        public string PinPropertiesBlobbed { get; set; }

        public Dictionary<string, List<string>> StatusesCheckNotOk
        {
            // An empty or null map triggers a synchronous load by blocking on
            // `GetStatusConfiguration`. If the member has no role, the load leaves the field null,
            // and this returns null. The other three status getters work the same way.
            get
            {
                if (_StatusCheckNotOk.IsNullOrEmpty())
                    Task.Run(async () => await GetStatusConfiguration()).GetAwaiter().GetResult();
                return _StatusCheckNotOk;
            }
        }

        public Dictionary<string, List<string>> StatusesCheckOk
        {
            get
            {
                if (_StatusCheckOk.IsNullOrEmpty())
                    Task.Run(async () => await GetStatusConfiguration()).GetAwaiter().GetResult();
                return _StatusCheckOk;
            }
        }

        public Dictionary<string, List<string>> StatusesNewCreated
        {
            get
            {
                if (_StatusNewCreated.IsNullOrEmpty())
                    Task.Run(async () => await GetStatusConfiguration()).GetAwaiter().GetResult();
                return _StatusNewCreated;
            }
        }

        public List<string> StatusFieldIds
        {
            get
            {
                if (_StatusFieldIds.IsNullOrEmpty())
                    Task.Run(async () => await GetStatusConfiguration()).GetAwaiter().GetResult();
                return _StatusFieldIds;
            }
        }

        /// <summary>
        /// -1 marks "not yet computed". Once set, the value is kept and never recomputed, even if
        /// `FieldTypeEntityList` changes later.
        /// </summary>
        private int _documentNumerPropertyIndex = -1;

        public int DocumentNumberPropertyIndex
        {
            get
            {
                if (_documentNumerPropertyIndex != -1)
                    return _documentNumerPropertyIndex;
                // Both the numbering settings and the field list must be filled, otherwise this
                // throws before any lookup is done.
                if (NumberingProperties.IsNullOrEmpty())
                    throw new NullReferenceException("NumberingProperties was not initialized");
                if (FieldTypeEntityList.IsNullOrEmpty())
                    throw new NullReferenceException("FieldTypeEntityList was not initialized");
                var documentNumberProperty = FieldTypeEntityList.FirstOrDefault(fieldId =>
                    fieldId.Identification.Is("basis_number"));
                if (documentNumberProperty == null)
                    throw new MissingFieldException(Identification + " -> basis_number");
                // The index is the field's `SequenceNumber`, not its position in
                // `FieldTypeEntityList`.
                _documentNumerPropertyIndex = documentNumberProperty.SequenceNumber;
                return _documentNumerPropertyIndex;
            }
        }

        #endregion

        /// <summary>
        /// Returns <see cref="ProjectMember.RolesId"/> role for <see cref="FieldTypeEntity.StatusConfig"/>
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        public async Task<string> GetCurrentMemberActiveRole(string user)
        {
            // The project with its member list must be loaded first. Otherwise this logs a warning
            // and throws `ArgumentException`.
            if (Project?.ProjectMemberList == null)
            {
                Logger.Warning("Project Members are not filled! Fill Project info!");
                throw new ArgumentException("ProjectMemberList");
            }

            if (UserName.IsNullOrEmpty())
                UserName = user;

            // `StatusConfiguration` is parsed only for its top-level keys, which are the role
            // keys.
            var statusConfig =
                JsonConvert.DeserializeObject<Dictionary<string, JToken>>(StatusConfiguration);
            // The member is matched by name with `IsIgnoreCase`. `SingleOrDefault` throws if more
            // than one member matches. `RolesId` is split at commas, and the first role that has
            // an entry in the status configuration is returned. For example, "viewer,editor" with
            // only "editor" configured gives "editor". If no member matches or no role is
            // configured, the result is null.
            return Project.ProjectMemberList.SingleOrDefault(m => m.Username.IsIgnoreCase(UserName))?.RolesId
                ?.Split(',')
                .FirstOrDefault(statusConfig.ContainsKey);
        }

        /// <summary>
        /// Determines <see cref="StatusesCheckOk"/>, <see cref="StatusesCheckNotOk"/> and <see cref="StatusesNewCreated"/> depending on
        /// the chosen <see cref="Project.ActiveRole"/> based on the <see cref="StatusConfiguration"/>
        /// </summary>
        /// <exception cref="NullReferenceException">Throws, when no value for username was found -> error in logins</exception>
        private async Task GetStatusConfiguration()
        {
            // The user name comes from the persisted setting `current_username` and is used only
            // if `UserName` is still empty.
            var user = await Settings.Get(SettingsDefinitions.current_username, StorageType.Databse);
            var statusRoleKey = await GetCurrentMemberActiveRole(user); // current role of this member

            if (statusRoleKey == null) // member has no role
            {
                Logger.Warning("current member don't have role");
                return;
            }

            // The maps are created only after a role was found, so a member without a role leaves
            // them null. A successful load replaces earlier contents.
            _StatusCheckOk = new Dictionary<string, List<string>>();
            _StatusCheckNotOk = new Dictionary<string, List<string>>();
            _StatusNewCreated = new Dictionary<string, List<string>>();
            _StatusFieldIds = new List<string>();

            // Each element of the role's entry must have a `status_field` value. `Add` throws if
            // two elements name the same status field.
            var config = JsonConvert.DeserializeObject<Dictionary<string, JToken>>(StatusConfiguration)[statusRoleKey];
            foreach (var statusChange in config)
            {
                var statusField = statusChange["status_field"].Value<string>();
                var checkOk = GetStringOrList(statusChange, "check_ok");
                _StatusCheckOk.Add(statusField, checkOk);
                var checkNotOk = GetStringOrList(statusChange, "check_not_ok");
                _StatusCheckNotOk.Add(statusField, checkNotOk);
                var newCreated = GetStringOrList(statusChange, "new_created");
                _StatusNewCreated.Add(statusField, newCreated);
                _StatusFieldIds.Add(statusField);
            }
        }

        /// <summary>
        /// Accepts either a JSON array or a single string. `ToObject&lt;List&lt;string&gt;&gt;`
        /// fails with `JsonSerializationException` on a plain string, and the catch then wraps that
        /// string in a one-item list. For example, "x" and ["x"] both give ["x"]. A missing element
        /// gives an empty list.
        /// </summary>
        private static List<string> GetStringOrList(JToken config, string element)
        {
            List<string> result;
            try // if list
            {
                result = config[element]?.ToObject<List<string>>();
            }
            catch (JsonSerializationException) // if single string
            {
                result = new List<string>
                {
                    config[element]?.Value<string>()
                };
            }

            return result ?? new List<string>();
        }

        /// <summary>
        /// By status configuration get the field id for the 
        /// </summary>
        /// <returns></returns>
        public string FindStatusField()
        {
            // Returns the one status field whose check-ok list and check-not-ok list are both
            // non-empty. With none it returns the empty string, and with two or more it throws
            // `InvalidOperationException`.
            var statusField = string.Empty;
            foreach (var id in StatusFieldIds ?? new List<string>())
            {
                if (!StatusesCheckOk[id].IsNotNullOrEmpty() || !StatusesCheckNotOk[id].IsNotNullOrEmpty())
                    continue;
                if (statusField.IsNotNullOrEmpty())
                    throw new InvalidOperationException(
                        "Only one status field can have CheckOk and CheckNotOk fields!");
                statusField = id;
            }

            return statusField;
        }

        /// <summary>
        /// `index` is a position in `FieldTypeEntityList`; an index outside the list throws.
        /// </summary>
        public string GetFieldIdentification(int index)
        {
            return FieldTypeEntityList[index].Identification;
        }

        /// <summary>
        /// Only this exact identification, compared case-sensitively, marks a drawing form.
        /// `GetAllVisibleProperties` leaves status fields out for it.
        /// </summary>
        public bool IsDrawingForm()
        {
            return Identification == "QTY_drawings";
        }

        [NotMapped]
        public CreateScreenConfiguration CreateScreenConfigurationClass
        {
            // With no stored blob, this returns a new default `CreateScreenConfiguration`, so
            // callers never get null from the getter.
            get => CreateScreenConfigurationClassBlobbed.IsNullOrEmpty()
                ? new CreateScreenConfiguration()
                : JsonConvert.DeserializeObject<CreateScreenConfiguration>(
                    CreateScreenConfigurationClassBlobbed);
            set
            {
                if (value != null)
                    CreateScreenConfigurationClassBlobbed = JsonConvert.SerializeObject(value);
            }
        }

        public string CreateScreenConfigurationClassBlobbed { get; set; }
    }
}
