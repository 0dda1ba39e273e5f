using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace CoreServices.StorageService.Models
{
    /// <summary>
    /// One field of a document form; list and code values are kept as JSON text columns with
    /// NotMapped typed views over them.
    /// </summary>
    public class FieldTypeEntity : Entity
    {
        /// <summary>
        /// Gibt Typ des Feldes zurück bzw. legt diesen fest.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Gibt den Value Type des Feldes zurück bzw. legt diesen fest.
        /// </summary>
        public string ValueType { get; set; }

        /// <summary>
        /// Gibt den JSON-Kern des Feldes zurück bzw. legt diesen fest.
        /// </summary>
        public string CoreJson { get; set; }

        /// <summary>
        /// Gibt die Identifikation des Feldes zurück bzw. legt diese fest.
        /// </summary>
        public string Identification { get; set; }

        /// <summary>
        /// Gibt an ob das Feld im Document Processor sichtbar ist.
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// Gibt an für wen das Senden erlaubt ist bzw. legt dies fest.
        /// </summary>
        [NotMapped]
        public IEnumerable<string> SendingAllowedFor
        {
            // Every read deserializes afresh, so adding to the returned sequence changes nothing
            // stored; assign a new sequence instead.
            get
            {
                // A missing blob yields an empty list, never null; a stored "null" still
                // deserializes to null.
                if(SendingAllowedForBlobbed.IsNullOrEmpty()) { return new List<string>(); }
                return JsonConvert.DeserializeObject<List<string>>(SendingAllowedForBlobbed);
            }

            set
            {
                // The enumerable is serialized at assignment time, so a lazy sequence is evaluated
                // here once.
                SendingAllowedForBlobbed =  JsonConvert.SerializeObject(value);
            }
        }
        public string SendingAllowedForBlobbed { get; set; }

        /// <summary>
        /// Gibt an in welchen Global IDs das Feld sichtbar ist bzw. legt diese fest.
        /// </summary>
        [NotMapped]
        public IEnumerable<string> DisplayAllowedFor
        {
            get
            {
                // Same rule as SendingAllowedFor: a missing blob gives an empty list, never null.
                if (DisplayAllowedForBlobbed.IsNullOrEmpty()) { return new List<string>(); }
                return JsonConvert.DeserializeObject<List<string>>(DisplayAllowedForBlobbed);
            }

            set
            {
                DisplayAllowedForBlobbed = JsonConvert.SerializeObject(value);
            }
        }
        public string DisplayAllowedForBlobbed { get; set; }

        /// <summary>
        /// Gibt an ob das Feld nur in Preview Ansicht sichtbar sein soll.
        /// </summary>
        public bool? VisibleOnlyPreview { get; set; }

        /// <summary>
        /// Gibt an ob das Feld erforderlich ist zurück oder legt dieses fest.
        /// </summary>
        public bool IsRequired { get; set; }

        /// <summary>
        /// Gibt an ob das Feld mehrere KeyValuePairs haben darf zurück oder legt dieses fest.
        /// </summary>
        public bool ComposeMultiple { get; set; }

        /// <summary>
        /// Gibt den SequenceNumber des Feldes zurück oder legt diesen fest.
        /// </summary>
        public int SequenceNumber { get; set; }

        /// <summary>
        /// Gibt die maximale Anzahl an Zeichen des Feldes zurück oder legt diese fest.
        /// </summary>
        public int? MaxTextLength { get; set; }

        /// <summary>
        /// Gibt an ob das Entity nur lesbar ist bzw. legt dieses fest.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gibt die Auftragung des Documentfields in der UI an bzw. legt diese fest.
        /// </summary>
        public int DisplayOrder { get; set; }

        /// <summary>
        /// Gibt den Key des Felds bzw. legt diesen fest.
        /// </summary>
        public string DependencyKey { get; set; }

        /// <summary>
        /// Gibt Default Wert für Felder vom Typ 'Compose' zurück bzw. legt diesen fest.
        /// </summary>
        public string ComposeDefault { get; set; }

        /// <summary>
        /// Gibt die Anzahl der Ziffern im Feld vom Typ 'Option' zurück bzw. legt diese fest.
        /// </summary>
        public int OptionDigits { get; set; }

        /// <summary>
        /// Gibt Composition Specification für Felder vom Typ 'Option' zurück bzw. legt diese fest.
        /// </summary>
        public string OptionCompspec { get; set; }

        /// <summary>
        /// Gibt an ob der Key zum Namen des Values hinzugefügt wird bzw. legt diesen fest.
        /// </summary>
        public bool? AddKeyToName { get; set; }

        /// <summary>
        /// Gibt den Index des Feldes zurück bzw. legt diesen fest.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Gibt die Codes des Feldes in diesem speziellen Projekt an oder legt diese fest.
        /// </summary>
        [NotMapped]
        public FieldCodes FieldCodesList
        {
            get
            {
                // A missing blob yields a FieldCodes with an empty codes list; edits to the
                // returned object persist only when it is assigned back.
                if (FieldCodesListBlobbed.IsNullOrEmpty()) { return new FieldCodes(); }
                return JsonConvert.DeserializeObject<FieldCodes>(FieldCodesListBlobbed);
            }

            set
            {
                // Only FieldCodesListBlobbed is mapped to the database; this property is just a
                // JSON view of it.
                FieldCodesListBlobbed = JsonConvert.SerializeObject(value);
            }
        }
        public string FieldCodesListBlobbed { get; set; }

        /// <summary>
        /// Gibt die Id der zugehörigen Documentform an bzw. legt diese fest.
        /// </summary>
        public int DocumentFormId { get; set; }

        /// <summary>
        /// Gibt die zugehörige Documentform an bzw. legt diese fest.
        /// </summary>
        public DocumentFormEntity DocumentForm { get; set; }

        /// <summary>
        /// Gibt den ParentSectionIdentifier zurück bzw. legt diesen fest.
        /// </summary>
        public string ParentSectionIdentifier { get; set; }
    }
}
