using System.Collections.Generic;

namespace CoreServices.StorageService.Models
{
    /// <summary>
    /// One allowed code of a field. Property names are lower-case and snake-case to match the keys
    /// of the stored JSON, so renaming them breaks reading existing data.
    /// </summary>
    public class CodesClass
    {
        /// <summary>
        /// Gibt an ob der Eintrag eingeschränkt ist bzw. legt diesen fest.
        /// </summary>
        public bool isRestricted { get; set; }

        /// <summary>
        /// Gibt einen Kommentar an
        /// </summary>
        public string comment { get; set; }

        /// <summary>
        /// Gibt die Identifizierung an
        /// </summary>
        public string identification { get; set; }

        /// <summary>
        /// Gibt Beschreibungen des Codes in verschiedenen Sprachen an.
        /// </summary>
        public List<LanguageJsonStruct> descriptions_translated { get; set; }
    }
}
