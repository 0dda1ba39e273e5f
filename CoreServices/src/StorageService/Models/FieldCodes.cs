using System.Collections.Generic;

namespace CoreServices.StorageService.Models
{
    /// <summary>
    /// JSON shape of the code list stored in FieldTypeEntity; the lower-case property name must
    /// match the stored JSON keys.
    /// </summary>
    public class FieldCodes
    {
        /// <summary>
        /// die Liste von Codes.
        /// </summary>
        public List<CodesClass> codes { get; set; }

        /// <summary>
        /// Konstruktor der FieldCodes Klasse
        /// </summary>
        public FieldCodes()
        {
            // Starts empty so a freshly created instance never exposes a null list.
            codes = new List<CodesClass>();
        }
    }
}
