using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using VelvoNia.Common.Extensions;

namespace VelvoNia.Common
{
    public static class Translator
    {
        // First try to match country and language eg. de_DE, for fr_FR, for en_US
        // If no translation found try to match language by first part of locale eg. de_CH->de_DE, fr_ca->fr_FR, en_gb->en_US
        // If still no translation en_US or de_DE will be chosen

        public static string Translate(IReadOnlyDictionary<LangCode, string> names)
        {
            var localeName = String.Empty;
            if (names == null || names.Count == 0)
            {
                return localeName;
            }

            // Converts a culture name to enum style, for example "de-CH" becomes "de_CH" with
            // language code "de".
            var cultureName = CultureInfo.CurrentCulture.Name.Replace('-', '_');
            var cultureNameSplit = cultureName.Split('_');
            var languageCode = cultureNameSplit.First();

            if (Enum.TryParse(cultureName, out LangCode langCode))
            {
                localeName = names.GetValueOrDefault(langCode);

                if (localeName.IsNotNullOrEmpty())
                    return localeName;
            }

            var allLanguages = Enum.GetValues(typeof(LangCode)).Cast<LangCode>();

            // This is a substring match on the whole enum name, so a language code can also match
            // inside the region part.
            var similarLanguages = allLanguages.Where((dia) => dia.ToString().Contains(languageCode));

            if (similarLanguages.IsNotEmpty())
            {
                // The preferred fallback is the language doubled, for example "de_de". The
                // comparison uses the lower-cased enum name.
                var defaultLocale = $"{languageCode}_{languageCode}";

                foreach (var language in similarLanguages)
                {
                    // If no default locale is found, the loop leaves the value of the last similar
                    // language, which can be null.
                    localeName = names.GetValueOrDefault(language);

                    if (language.ToString().ToLower().Is(defaultLocale) && localeName.IsNotNullOrEmpty())
                        break;
                }
            }

            if (localeName.IsNotNullOrEmpty())
            {
                return localeName;
            }

            // Falls back to en_US, then de_DE, then the first value in the dictionary's
            // enumeration order.
            return names.GetValueOrDefault(LangCode.en_US) ?? names.GetValueOrDefault(LangCode.de_DE) ?? names.Values.First();
        }
    }
}
