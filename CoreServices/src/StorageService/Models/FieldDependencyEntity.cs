using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace CoreServices.StorageService.Models
{
    /// <summary>
    /// One dependency rule of a document form: when RootField holds RootValue, TargetField is
    /// limited to the target values.
    /// </summary>
    public class FieldDependencyEntity : Entity
    {
        /// <summary>
        /// Gibt das auslösende Feld an oder legt es fest.
        /// </summary>
        public string RootField { get; set; }

        /// <summary>
        /// Gibt das abhängige Zielfeld an oder legt es fest.
        /// </summary>
        public string TargetField { get; set; }

        /// <summary>
        /// Gibt Root Field Value zurück oder legt diesen fest.
        /// </summary>
        public string RootValue { get; set; }

        /// <summary>
        /// Gibt Target Field Value zurück oder legt diesen fest.
        /// </summary>
        public string TargetValues { get; set; }

        /// <summary>
        /// Gibt die Target Field Values als Liste zurück oder legt diese fest.
        /// </summary>
        [NotMapped]
        public List<string> TargetValues2
        {
            get
            {
                // Stored JSON takes precedence; only when the blob is null or empty is the legacy
                // TargetValues text split by hand. Each get builds a new list, so changes to it
                // are lost unless assigned back.
                return !string.IsNullOrEmpty(TargetValues2Blobbed) ? JsonConvert.DeserializeObject<List<string>>(TargetValues2Blobbed) : TryParseTargetValues();
            }

            set
            {
                // Assigning null stores the JSON text "null", which reads back as a null list, not
                // an empty one.
                TargetValues2Blobbed = JsonConvert.SerializeObject(value);
            }
        }
        public string TargetValues2Blobbed { get; set; }

        public int DocumentFormId { get; set; }

        public DocumentFormEntity DocumentForm { get; set; }

        private List<string> TryParseTargetValues()
        {
            try
            {
                // Strips outer brackets and spaces, then splits on commas: "[a, b ,c]" gives
                // ["a","b","c"]. A null TargetValues throws and is caught, so the result is an
                // empty list.
                var test = TargetValues.TrimStart('[', ' ').TrimEnd(' ', ']').Split(',').ToList().Select(t => t.Trim()).ToList();
                return test;
            }
            catch (Exception)
            {
                return new List<string>();
            }
        }
    }
}
