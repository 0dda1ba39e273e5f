/*
 * Picks a field's display name in the current language, falling back to en-US and then to de-DE.
 */
using CoreServices.QueryManager.Models;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CoreServices.Controllers
{
    public class RemoteDocumentHandlerController : BaseController
    {
        public string GetTranslationName(FieldDefinitionJsonStruct field)
        {
            // For example, "de_AT" becomes language "de" and region "AT", while "fr" gives an
            // empty region.
            string[] cultureData = CurrentLanguage.Replace("_", "-").Split('-');
            string currentCultureLanguage = cultureData[0];
            string currentCultureRegion = cultureData.Length > 1 ? cultureData[1] : "";
            // The serialise and deserialise round trip turns namesTranslated into a list of string
            // dictionaries.
            List<Dictionary<string, string>> namesTranslations = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(JsonConvert.SerializeObject(field.documentFieldDefinition.namesTranslated));
            Dictionary<string, string> found = GetTranslationForLanguage(namesTranslations, currentCultureLanguage, currentCultureRegion) ??
                            GetTranslationForLanguage(namesTranslations, "en", "US") ??
                            GetTranslationForLanguage(namesTranslations, "de", "DE");
            return found?["text"];
        }
    }
}
