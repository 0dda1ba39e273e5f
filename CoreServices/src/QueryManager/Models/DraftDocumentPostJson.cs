/*
 * JSON models for a draft document, its form definition reference, last-saved text and fields,
 * each with an invalid flag.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CoreServices.QueryManager.Models
{
    public class DraftDocumentJson
    {
        [JsonProperty("draft_document")]
        public DraftDocument draftDocument { get; set; }

        public List<LinkJson> links { get; set; }
    }

    public class DraftDocument
    {
        public List<DraftField> fields { get; set; }

        [JsonProperty("form_definition")]
        public ProjDocFieldTypeJson formDefinition { get; set; }

        public bool invalid { get; set; }

        public string last_saved { get; set; }
    }

    public class DraftField
    {
        public ProjDocFieldTypeJson definition { get; set; }

        public bool invalid { get; set; }

        /// <summary>
        /// Typed object, so Newtonsoft supplies whatever the JSON holds, such as a primitive or a
        /// JToken.
        /// </summary>
        public object value { get; set; }
    }
}
