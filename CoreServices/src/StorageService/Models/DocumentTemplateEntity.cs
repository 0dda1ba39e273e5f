/*
 * Stores a document template that belongs to one document form. Field values, validity flags and
 * template selection flags are kept as JSON blobs and indexed by field sequence number.
 * `UpdateValue` edits one field and writes both lists back.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using CoreServices.Utils;
using Newtonsoft.Json;

namespace CoreServices.StorageService.Models
{
    public class DocumentTemplateEntity : Entity
    {
        /// <summary>
        /// Each getter returns a fresh deserialized list, so both lists are read, changed and then
        /// assigned back. A null value stores "" with validity false, and any other value stores
        /// the value with true. `fieldSequenceNumber` must already be inside both lists, so a
        /// template with empty blobs throws on its first update.
        /// </summary>
        public void UpdateValue(int fieldSequenceNumber, string newValue)
        {
            var fieldValues = FieldValues;
            var validValues = ValidValues;
            if (newValue != null)
            {
                fieldValues[fieldSequenceNumber] = newValue;
                validValues[fieldSequenceNumber] = true;
            }
            else
            {
                fieldValues[fieldSequenceNumber] = "";
                validValues[fieldSequenceNumber] = false;
            }

            FieldValues = fieldValues;
            ValidValues = validValues;
        }

        public int DocumentFormId { get; set; }
        public DocumentFormEntity DocumentForm { get; set; }

        [NotMapped]
        public List<bool> FieldsSelectedToTemplate
        {
            get => FieldsSelectedToTemplateBlobbed.IsNullOrEmpty()
                ? new List<bool>()
                : JsonConvert.DeserializeObject<List<bool>>(FieldsSelectedToTemplateBlobbed);
            set => FieldsSelectedToTemplateBlobbed = JsonConvert.SerializeObject(value);
        }

        public string FieldsSelectedToTemplateBlobbed { get; set; }

        /// <summary>
        /// Values of the fields, from the document template parent. Mostly the same array as of
        /// the document or downloadedDocument parent.
        /// </summary>
        [NotMapped]
        public List<string> FieldValues
        {
            get => FieldValuesBlobbed.IsNullOrEmpty()
                ? new List<string>()
                : JsonConvert.DeserializeObject<List<string>>(FieldValuesBlobbed);
            set => FieldValuesBlobbed = JsonConvert.SerializeObject(value);
        }

        public string FieldValuesBlobbed { get; set; }
        
        [NotMapped]
        public List<bool> ValidValues
        {
            // Despite the column name, the list holds validity flags, true where a value was set.
            get => ValuesEmptyBlobbed.IsNullOrEmpty()
                ? new List<bool>()
                : JsonConvert.DeserializeObject<List<bool>>(ValuesEmptyBlobbed);
            set => ValuesEmptyBlobbed = JsonConvert.SerializeObject(value);
        }

        public string ValuesEmptyBlobbed { get; set; }

        /// <summary>
        /// `MemberwiseClone` makes a shallow copy that shares the blob strings and the
        /// `DocumentForm` reference. `ID` is reset to 0, the default key value, so the copy does
        /// not carry the source's key.
        /// </summary>
        public DocumentTemplateEntity Clone()
        {
            var clone = (DocumentTemplateEntity) MemberwiseClone();
            clone.ID = 0;
            return clone;
        }
    }
}
