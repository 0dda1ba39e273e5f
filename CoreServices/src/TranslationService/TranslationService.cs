using System.Collections.Generic;
using System.Linq;

using CoreServices.StorageService.Model;
using CoreServices.StorageService.Models;
using Newtonsoft.Json;


namespace CoreServices.TranslationService
{
    /// <summary>
    /// Section names and structure names are translated.
    /// </summary>
    public static class TranslationService
    {
        /// <summary>
        /// Picks one label per code, in the order: exact language and dialect, main dialect, any
        /// dialect, en_US, de_DE, the first entry, and finally the code's identification. Example:
        /// "fr-CA" gives "fr", "CA" and "fr_FR".
        /// </summary>
        public static IEnumerable<string> NameInCurentLanguage(List<CodesClass> codesList, string selectedLanguage)
        {
            // "-" and "_" separators are both accepted. With no separator, the dialect is "" and
            // Contains("") always matches, so any entry containing the language wins.
            var languageParts = selectedLanguage.Replace("_", "-").Split('-');
            var currentLanguage = languageParts[0];
            var currentLanguageDialect = languageParts.Length > 1 ? languageParts[1] : "";
            var mainCurrentLanguageDialect = languageParts[0] + "_" + languageParts[0].ToUpper();

            var names = codesList
                .Select((code) => // : IEnumerable<CodesClass>
                {
                    // Contains checks are substring tests, so the language and the dialect may
                    // each match anywhere in the code.
                    var translatedNameEntry = code.descriptions_translated.FirstOrDefault((translation) => translation.language.Contains(currentLanguage) && translation.language.Contains(currentLanguageDialect));
                    return translatedNameEntry ??
                    // data with selectedLanguage (e.g 'fr_CA') not available, fallback to the main dialect (e.g. 'fr_FR')
                    code.descriptions_translated.FirstOrDefault((translation) => translation.language.Contains(mainCurrentLanguageDialect)) ??
                    // main dialect not available, fallback to any dialect of the language
                    code.descriptions_translated.FirstOrDefault((translation) => translation.language.Contains(currentLanguage)) ??
                    // selected language not available, fallback to 'EN'
                    code.descriptions_translated.FirstOrDefault((translation) => translation.language.Contains("en_US")) ??
                    //no 'EN' code, fallback to 'DE'
                    code.descriptions_translated.FirstOrDefault((translation) => translation.language.Contains("de_DE")) ??
                    //just any translation
                    code.descriptions_translated.FirstOrDefault() ??
                    //nothing else worked, construct our own thing
                    new LanguageJsonStruct { language = "en_US", text = code.identification };
                })
                .Select((translation) => translation.text);
            // The query is lazy and runs again on every enumeration.
            return names;
        }

        public static IEnumerable<string> NameInCurentLanguage(List<ProjectMember> membersList)
        {
            var names = membersList
                .Select((name) =>
                {
                    return name.NameFormatted;
                });
            return names;
        }

        /// <summary>
        /// Fills DisplayName on each group as a side effect, then returns the names. Groups with
        /// empty NamesTranslated keep their previous DisplayName.
        /// </summary>
        public static IEnumerable<string> NameInCurentLanguage(List<DistributionGroup> gropuList, string selectedLanguage)
        {
            foreach (DistributionGroup entry in gropuList)
            {
                if (string.IsNullOrEmpty(entry.NamesTranslated)) continue;
                var languageParts = selectedLanguage.Replace("_", "-").Split('-');
                var currentLanguage = languageParts[0];
                var currentLanguageDialect = languageParts.Length > 1 ? languageParts[1] : "";
                // Each entry is expected to have "language" and "text" keys; an entry missing
                // "language" throws KeyNotFoundException in GetTranslationForLanguage.
                var tempList = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(entry.NamesTranslated);
                var translatedNameEntry =
                               GetTranslationForLanguage(tempList, currentLanguage, currentLanguageDialect) ??
                               // selected language not available, fallback to 'EN'
                               GetTranslationForLanguage(tempList, "en", "US") ??
                               //no 'EN' code, try now 'DE'
                               GetTranslationForLanguage(tempList, "de", "DE");

                // Stays null when none of the three languages is found.
                entry.DisplayName = translatedNameEntry?["text"];
            }

            var names = gropuList
                .Select((name) =>
                {
                    return name.DisplayName;
                });
            return names;
        }

        public static string TranslateSectionName(string sectionId, string selectedLanguage)
        {
            return sectionId + "_" + selectedLanguage;
        }

        /// <summary>
        /// Returns the entry containing the dialect, with the main dialect (e.g. "de_DE") placed
        /// first; otherwise it returns any entry for the language, again with the main dialect
        /// first. Returns null if the language is absent.
        /// </summary>
        private static Dictionary<string, string> GetTranslationForLanguage(List<Dictionary<string, string>> namesTranslated, string desiredLanguage, string desireLanguageDialect)
        {
            var translations = namesTranslated.Where((translatedEntry) => translatedEntry["language"].Contains(desiredLanguage));
            // sort desired translations so that desire language_Language goes first,
            // cause this is the most preferable option
            // after that it doesn't matter
            var mainDialect = desiredLanguage + "_" + desiredLanguage.ToUpper();
            var desireLanguageJsons = translations
                .Where(entry => entry["language"].Equals(mainDialect));

            var otherDialects = translations
                .Where(entry => !entry["language"].Equals(mainDialect));

            translations = desireLanguageJsons.Concat(otherDialects);

            // data with selectedLanguage (e.g 'fr-dialect') not available, fallback to SameMain but, any other dialect fr_FR
            return translations.Where((translatedEntry) => translatedEntry["language"].Contains(desireLanguageDialect)).FirstOrDefault() ??
                // dialect not available, fallback to the first available translation, wich is now 'fr_FR'
                translations.FirstOrDefault();
        }
    }
}
