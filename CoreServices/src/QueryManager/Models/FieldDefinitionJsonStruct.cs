/*
 * JSON model pairing one document field definition with its links.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CoreServices.QueryManager.Models
{
	public class FieldDefinitionJsonStruct
	{
		[JsonProperty("document_field_definition")]
		public OneDocumentFieldDefinition documentFieldDefinition { get; set; }

		public List<LinkJson> links { get; set; }
	}
}
