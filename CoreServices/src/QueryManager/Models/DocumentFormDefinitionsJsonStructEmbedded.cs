/*
 * Models for paged JSON listings of document form definitions and of field definitions. Each
 * listing carries links and MetaJson paging data. Field definitions are kept as raw JToken values,
 * so readers can handle entries of differing shape.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CoreServices.QueryManager.Models
{
    public class DocumentFormDefinitionsJsonStructEmbedded
    {
        public List<LinkJson> links { get; set; }
        public MetaJson meta { get; set; }

        [JsonProperty("document_form_definitions")]
        public List<ProjDocFieldTypeJsonEmbedded> documentFormDefinitions { get; set; }
    }

    public class FieldDefinitionJTokenEmbedded
    {
        [JsonProperty("field_definitions")]
        public List<Newtonsoft.Json.Linq.JToken> fieldDefinitions { get; set; }

        public List<LinkJson> links { get; set; }

        public MetaJson meta { get; set; }
    }

    public class MetaJson
    {
        public string description { get; set; }

        /// <summary>
        /// The JSON key is hyphenated, unlike the underscored keys beside it.
        /// </summary>
        [JsonProperty("query-template")]
        public string queryTemplate { get; set; }

        public int total { get; set; }

        /// <summary>
        /// Together with page_offset and page_size, this flag tells a reader whether further pages
        /// remain.
        /// </summary>
        [JsonProperty("last_page")]
        public bool lastPage { get; set; }

        [JsonProperty("page_offset")]
        public int pageOffset { get; set; }

        [JsonProperty("page_size")]
        public int pageSize { get; set; }
    }
}
