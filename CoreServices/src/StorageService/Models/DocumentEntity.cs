/*
 * Keeps several structured values as JSON text in mapped string properties and exposes them
 * through unmapped properties that serialize on set and deserialize on get. Field values sit in
 * OutgoingJson as a "fields" array of objects with a "value" key. Attachments are stored as pairs
 * in AttachementLocalFilenameListJson and matched by position with a separate mime type list. Pins
 * are deserialized once from PinListBlobbed into a cached PinList, and each pin change writes the
 * whole list back to the blob so that the text and the cache stay in step.
 */
using CoreServices.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace CoreServices.StorageService.Models {
    public class DocumentEntity : Entity {
        /// <summary>
        /// Cache behind Pins; null means not yet loaded, and ClearAllPdfPins resets it.
        /// </summary>
        PinList _pinList;

        [NotMapped]
        public List<string> FieldValues {
            get {
                // Parses OutgoingJson on every read and returns a new list, so editing the
                // returned list changes nothing until it is assigned back; for example
                // {"fields":[{"value":"a"},{"value":"b"}]} gives ["a","b"].
                var x = JsonConvert.DeserializeObject<JToken>(OutgoingJson)["fields"];
                return x.Select(v => v["value"]).Select(jval => jval.ToString()).ToList();
            }
            set {
                var fsx = value.Select(fv => new Dictionary<string, string>() { { "value", fv } });
                // Replaces the whole of OutgoingJson, so any top-level keys other than "fields"
                // are lost.
                OutgoingJson = " { \"fields\" : " + JsonConvert.SerializeObject(fsx) + " }";
            }
        }

        /// <summary>
        /// Returns false only when newValues is null; any non-null list counts as an update.
        /// </summary>
        public bool UpdateFieldsValues(List<string> newValues) {
            bool ret;

            if (newValues != null) {
                // Zip stops at the shorter list and a null entry keeps the old value; old [a,b,c]
                // with new [null,"x"] becomes [a,x], which drops c.
                var x = FieldValues.Zip(newValues, (oldValue, newValue) => newValue ?? oldValue);
                FieldValues = x.ToList();
                ret = true;
            } else {
                ret = false;
            }

            return ret;
        }

        public string OutgoingJson {
            get;
            set;
        }

        public string ServerCheckAttachments {
            get;
            set;
        }

        public string AttachementLocalFilenameListJson {
            get;
            set;
        }

        [NotMapped]
        public List<string> AttachementMimeTypes {
            get {
                List<string> mtypes = new List<string>();
                // A null or empty blob reads as an empty list rather than null.
                if (!string.IsNullOrEmpty(AttachementMimeTypesBlobbed)) {
                    mtypes = JsonConvert.DeserializeObject<List<string>>(AttachementMimeTypesBlobbed);
                }
                return mtypes;
            }
            set => AttachementMimeTypesBlobbed = JsonConvert.SerializeObject(value);
        }

        public string AttachementMimeTypesBlobbed {
            get;
            set;
        }

        [NotMapped]
        public Dictionary<string, string> RefreshedProperties {
            get {
                Dictionary<string, string> props = new Dictionary<string, string>();
                // A null or empty blob reads as an empty dictionary.
                if (!string.IsNullOrEmpty(RefreshedPropertiesBlobbed)) {
                    props = JsonConvert.DeserializeObject<Dictionary<string, string>>(RefreshedPropertiesBlobbed);
                }
                return props;
            }
            set => RefreshedPropertiesBlobbed = JsonConvert.SerializeObject(value);
        }

        public string RefreshedPropertiesBlobbed {
            get;
            set;
        }

        public bool IsAffectedByRefresh {
            get;
            set;
        }

        public string SentDate {
            get;
            set;
        }

        public DateTime CreateDate {
            get;
            set;
        }

        public DateTime ImportedAt {
            get;
            set;
        }

        public bool Valid {
            get;
            set;
        }

        public bool LastDraftInvalid {
            get;
            set;
        }

        public string LastDraftFieldInvalidJson {
            get;
            set;
        }


        [NotMapped]
        public List<Tuple<string, string>> LastDraftFieldInvalid {
            get {
                // Null JSON reads as null; setting null stores the text "null", which also
                // deserializes back to null.
                return LastDraftFieldInvalidJson is null ? null : JsonConvert.DeserializeObject<List<Tuple<string, string>>>(LastDraftFieldInvalidJson);
            }
            set {
                LastDraftFieldInvalidJson = JsonConvert.SerializeObject(value);
            }
        }

        public int DocumentFormId {
            get;
            set;
        }

        public DocumentFormEntity DocumentFormEntity {
            get;
            set;
        }

        /// <summary>
        /// With no attachments this returns a placeholder struct whose first value is empty and
        /// whose second names a fixed image.
        /// </summary>
        public virtual AttachementStruct FirstAttachmentStruct() => AllAttachmentStructs().FirstOrDefault() ?? new AttachementStruct("", "noimage2.png");
        public IEnumerable<AttachementStruct> AllAttachmentStructs() => AllAttachmentStructsFromJson(AttachementLocalFilenameListJson, AttachementMimeTypes);

        public IEnumerable<AttachementStruct> AllAttachmentStructsFromJson(string jsonString, List<string> mimeTypesString) {
            var ret = Enumerable.Empty<AttachementStruct>();

            // A null or empty string gives an empty sequence. The result is lazy, so the JSON is
            // parsed again on each enumeration.
            if (!string.IsNullOrEmpty(jsonString)) {
                var x = JsonConvert.DeserializeObject<List<Tuple<string, string>>>(jsonString);
                if (!mimeTypesString.IsNullOrEmpty()) {
                    // Pairs attachments with mime types by position; with 3 attachments and 2 mime
                    // types, only 2 structs come out.
                    ret = x.Zip(mimeTypesString, (p, m) => new AttachementStruct(p.Item1, p.Item2, m));
                } else {
                    ret = x.Select(p => new AttachementStruct(p.Item1, p.Item2));
                }
            }

            return ret;
        }

        public List<string> AllAttachmentPaths() => AllAttachmentStructs().Select(s => s.Path).ToList();
        /// <summary>
        /// Takes the second item of each stored pair.
        /// </summary>
        public List<string> ServerCheckAttachmentPaths() => ServerCheckAtachments().Select(t => t.Item2).ToList();

        public List<Tuple<string, string>> ServerCheckAtachments() {
            var x = new List<Tuple<string, string>>();

            if (!string.IsNullOrEmpty(ServerCheckAttachments)) {
                // A null or empty string gives an empty list instead of null.
                x = JsonConvert.DeserializeObject<List<Tuple<string, string>>>(ServerCheckAttachments);
            }

            return x;
        }

        public void AddPin(Pin pin) {
            Pins.AddPin(pin);
            // Serializes the whole list after each add, because the mapped string is what gets
            // persisted.
            PinListBlobbed = JsonConvert.SerializeObject(Pins);
        }

        public void ClearAllPdfPins() {
            // Clearing both the cache and the blob makes the next read of Pins build a fresh empty
            // PinList.
            _pinList = null;
            PinListBlobbed = null;
        }

        public string InitialLocationBlobbed {
            get;
            set;
        }

        [NotMapped]
        public Dictionary<string, string> InitialLocation {
            get {
                Dictionary<string, string> ret;

                // The literal text "null" is treated like an empty value and gives an empty
                // dictionary.
                if (string.IsNullOrEmpty(InitialLocationBlobbed) || InitialLocationBlobbed.Equals("null")) {
                    ret = new Dictionary<string, string>();
                } else {
                    ret = JsonConvert.DeserializeObject<Dictionary<string, string>>(InitialLocationBlobbed);
                }

                return ret;
            }
            set {
                // A null value stores a null blob, which reads back as an empty dictionary, not
                // null.
                InitialLocationBlobbed = value == null ? null : JsonConvert.SerializeObject(value);
            }
        }





        public void AddPinFromFieldValues(string pinX, string pinY) {
            Pins.AddPinFromFieldValues(pinX, pinY);
            // Same write-back as AddPin, so the blob matches the cache.
            PinListBlobbed = JsonConvert.SerializeObject(Pins);
        }

        [NotMapped]
        [JsonIgnore]
        public PinList Pins {
            get {
                // Deserializes only on first access; later changes to PinListBlobbed are not seen
                // until ClearAllPdfPins resets the cache.
                if (_pinList == null) {
                    if (PinListBlobbed == null) {
                        _pinList = new PinList();
                    } else {
                        _pinList = JsonConvert.DeserializeObject<PinList>(PinListBlobbed);
                    }
                }

                return _pinList;
            }
        }

        public string PinListBlobbed {
            get;
            set;
        }


    }


}
