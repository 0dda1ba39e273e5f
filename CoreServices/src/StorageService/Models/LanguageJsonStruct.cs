namespace CoreServices.StorageService.Models
{
    /// <summary>
    /// One translated text of a code. The language is kept as a plain string, so values outside
    /// languageOptions still deserialize.
    /// </summary>
    public class LanguageJsonStruct
    {
        /// <summary>
        /// Codes use an underscore form such as de_DE; nothing in these models checks language
        /// against this list.
        /// </summary>
        public enum languageOptions
        {
            de_DE,
            de_CH,
            en_US,
            fr_FR,
            fr_CH,
            nl_NL,
            it_IT,
            es_ES,
            pt_PT,
            pl_PL,
            tr_TR,
            hu_HU,
            cz_CZ,
            sk_SK,
            ro_RO,
            ru_RU,
            ua_UA,
            ae_AE,
            hr_HR,
            zh_CN,
            da_DK,
            sv_SE
        };

        /// <summary>
        /// Gibt die Sprache an bzw. legt diese fest.
        /// </summary>
        public string language { get; set; }

        /// <summary>
        /// Gibt den Text des Descriptions Translateds an bzw. legt diesen fest.
        /// </summary>
        public string text { get; set; }
    }
}
