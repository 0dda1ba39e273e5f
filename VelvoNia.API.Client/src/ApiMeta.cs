/*
 * Reads a response's "meta" object into a dictionary keyed by MetaType. It returns an empty
 * dictionary when "meta" is missing and skips fields whose names match no enum member.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VelvoNia.API.Client
{
    internal class ApiMeta
    {
        public static Dictionary<MetaType, string> MetaDataFromJToken(JToken token)
        {
            var metaToken = token["meta"];

            var metaDictionary = new Dictionary<MetaType, string>();
            if (metaToken == null)
            {
                return metaDictionary;
            }

            foreach (JProperty p in metaToken.Children<JProperty>())
            {
                // Title-casing and stripping separators maps "last_page" to "LastPage" and
                // "page-offset" to "PageOffset", matching the enum names.
                var fixedName = System.Globalization.CultureInfo.InvariantCulture.TextInfo.ToTitleCase(p.Name).Replace("_", string.Empty).Replace("-", string.Empty);
                if (Enum.TryParse<MetaType>(fixedName, out MetaType metaType))
                {
                    // The indexer is used, so a later property with the same mapped name
                    // overwrites an earlier one.
                    metaDictionary[metaType] = p.Value.ToString();
                }
            }

            return metaDictionary;
        }
    }

    internal enum MetaType
    {
        Description,
        LastPage,
        PageOffset,
        PageSize,
        QueryTemplate,
        Total,
        Urn
    }

}
