/*
 * JSON models for an embedded document form definition and a plain link reference. The definition
 * carries its permission flags, name, acronym, identification, translated names and links. Its
 * JSON keys are mapped to camel-case properties.
 */
using System.Collections.Generic;
using CoreServices.StorageService.Models;
using Newtonsoft.Json;

namespace CoreServices.QueryManager.Models
{
    public class ProjDocFieldTypeJsonEmbedded
    {
        [JsonProperty("allowed_to_forward")]
        public bool allowedToForward { get; set; }

        [JsonProperty("allowed_to_send")]
        public bool allowedToSend { get; set; }

        [JsonProperty("allowed_to_sendas")]
        public bool allowedToSendas { get; set; }

        [JsonProperty("allowed_to_sendnew")]
        public bool allowedToSendnew { get; set; }

        public List<LinkJson> links { get; set; }
        public string name { get; set; }

        [JsonProperty("names_translated")]
        public List<LanguageJsonStruct> namesTranslated { get; set; }
        public string identification { get; set; }
        public string acronym { get; set; }
    }

    /// <summary>
    /// A link-shaped reference with href, rel and title, reused by DraftDocument, DraftField and
    /// SessionMember.
    /// </summary>
    public class ProjDocFieldTypeJson
    {
        public string href { get; set; }
        public string rel { get; set; }
        public string title { get; set; }
    }
}
