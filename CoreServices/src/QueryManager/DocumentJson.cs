using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CoreServices.Interfaces;
using CoreServices.StorageService.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CoreServices.QueryManager
{
    /// <summary>
    /// Turns a server document ({"document":{"fields":[{"definition","value"}]},"links"}) into a local
    /// document of a form and local field values back into server values.
    /// </summary>
    public class DocumentJson
    {
        private readonly List<FieldTypeEntity> _fields;
        private readonly DocumentFormEntity _documentForm;

        public DocumentJson(IEnumerable<FieldTypeEntity> fields, DocumentFormEntity documentForm)
        {
            _fields = fields.OrderBy(f => f.SequenceNumber).ToList();
            _documentForm = documentForm;
        }

        public DownloadedDocumentEntity Parse(JToken json)
        {
            var document = json["document"];
            var remoteFields = document["fields"]?.ToList() ?? new List<JToken>();
            var checkField = _documentForm.CheckProperties?.GetValueOrDefault("attachments");
            var values = new string[_fields.Count == 0 ? 0 : _fields.Max(f => f.SequenceNumber) + 1];
            var attachments = new List<Tuple<string, string>>();
            var mimeTypes = new List<string>();
            var checkAttachments = new List<Tuple<string, string>>();
            var checkMimeTypes = new List<string>();

            foreach (var field in _fields)
            {
                var value = remoteFields.FirstOrDefault(f => f["definition"]?["href"]?.ToString() == field.GlobalID)
                            ?? remoteFields.FirstOrDefault(f => f["definition"]?["title"]?.ToString() == field.Identification);
                var isCheck = field.Identification == checkField;
                values[field.SequenceNumber] = ToLocalValue(field, value?["value"],
                    isCheck ? checkAttachments : attachments, isCheck ? checkMimeTypes : mimeTypes, isCheck);
            }

            var modified = DateTime.TryParse(document["last_modified"]?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out var date) ? date : DateTime.Now;
            return new DownloadedDocumentEntity
            {
                GlobalID = json.GetHrefForRel("self"),
                Name = document["title"]?.ToString() ?? document["number"]?.ToString(),
                FieldValues = values.Select(v => v ?? string.Empty).ToList(),
                AttachementLocalFilenameListJson = JsonConvert.SerializeObject(attachments),
                AttachementMimeTypes = mimeTypes,
                CheckAttachementLocalFilenameListJson = JsonConvert.SerializeObject(checkAttachments),
                CheckAttachementMimeTypes = checkMimeTypes,
                IsNew = true,
                Valid = true,
                Status = DocumentStatus.None,
                CreateDate = modified,
                LastUpdateDate = modified,
                ImportedAt = DateTime.Now
            };
        }

        /// <summary>
        /// The value of the form's noneditable number field, or null.
        /// </summary>
        public string Number(DocumentEntity document)
        {
            var numberField = _documentForm.NumberingProperties?.GetValueOrDefault("noneditable_number");
            var field = _fields.FirstOrDefault(f => f.Identification == numberField);
            var number = field == null ? null : document.FieldValues.ElementAtOrDefault(field.SequenceNumber);
            return string.IsNullOrEmpty(number) ? null : number;
        }

        private static string ToLocalValue(FieldTypeEntity field, JToken value, List<Tuple<string, string>> attachments, List<string> mimeTypes, bool checkAttachment)
        {
            var empty = value == null || value.Type == JTokenType.Null;
            if (ConstSettings.ListTypeConst.Contains(field.Type))
            {
                var items = empty ? new List<JToken>() : value.Type == JTokenType.Array ? value.ToList() : new List<JToken> { value };
                var chosen = items.Select(i => i.Type == JTokenType.Object ? i["href"]?.ToString() : i.ToString()).ToList();
                var options = field.FieldCodesList.codes.Select(code => new PropertyViewModel
                {
                    Id = code.identification,
                    Name = code.descriptions_translated == null ? code.identification : TranslationService.TranslationService.NameInCurentLanguage(new List<CodesClass> { code }, Controllers.BaseController.CurrentLanguage).First(),
                    Choose = chosen.Contains(code.identification)
                }).ToList();
                options.AddRange(chosen.Where(id => options.All(o => o.Id != id)).Select(id => new PropertyViewModel { Id = id, Name = id, Choose = true }));
                return JsonConvert.SerializeObject(options);
            }

            if (field.Type == "document_file_list")
            {
                var paths = new List<string>();
                foreach (var file in empty ? new List<JToken>() : value.ToList())
                {
                    var href = file["document_file"]?["href"]?.ToString();
                    var mime = file["document_file"]?["mime_type"]?.ToString() ?? "application/octet-stream";
                    var name = Path.GetFileName(file["document_file"]?["name"]?.ToString() ?? string.Empty);
                    var path = FileStorageService.AbsolutePath($"{(checkAttachment ? "s_check_" : string.Empty)}{Guid.NewGuid():N}_{paths.Count}_{name}");
                    paths.Add(path);
                    attachments.Add(Tuple.Create(href, path));
                    mimeTypes.Add(mime);
                }
                return JsonConvert.SerializeObject(paths);
            }

            return empty ? string.Empty : value is JValue jValue ? Convert.ToString(jValue.Value, CultureInfo.InvariantCulture) : value.ToString(Formatting.None);
        }

        /// <summary>
        /// The value a draft takes for a local field value; files are named by uploadedFiles (local
        /// path to clipboard file name) or by remoteFiles (local path to the file's href).
        /// </summary>
        public static JToken ToServerValue(FieldTypeEntity field, string localValue, IDictionary<string, string> uploadedFiles, IDictionary<string, string> remoteFiles)
        {
            if (string.IsNullOrEmpty(localValue))
            {
                return JValue.CreateNull();
            }
            if (ConstSettings.ListTypeConst.Contains(field.Type))
            {
                var chosen = JsonConvert.DeserializeObject<List<PropertyViewModel>>(localValue).Where(p => p.Choose).Select(p => p.Id);
                return field.Type == "code_list"
                    ? new JArray(chosen)
                    : new JArray(chosen.Select(id => new JObject { ["href"] = id }));
            }
            if (field.Type == "document_file_list")
            {
                return new JArray(FilePaths(localValue).Select(path => uploadedFiles.TryGetValue(path, out var name)
                    ? new JObject { ["clipboard_file"] = new JObject { ["name"] = name } }
                    : new JObject { ["document_file"] = new JObject { ["href"] = remoteFiles.TryGetValue(path, out var href) ? href : null } }));
            }
            if ((field.Type == "integer" || field.Type == "float") && decimal.TryParse(localValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
            {
                return field.Type == "integer" ? new JValue((long)number) : new JValue(number);
            }
            return new JValue(localValue);
        }

        public static List<string> FilePaths(string localValue)
        {
            return string.IsNullOrEmpty(localValue)
                ? new List<string>()
                : JsonConvert.DeserializeObject<List<string>>(localValue).Where(p => !string.IsNullOrEmpty(p)).Select(p => File.Exists(p) ? p : FileStorageService.AbsolutePath(p)).ToList();
        }
    }
}
