/*
 * JSON model for a field definition's identification and translated names.
 */
using System.Collections.Generic;
using CoreServices.StorageService.Models;
using Newtonsoft.Json;

namespace CoreServices.QueryManager.Models
{
	public class OneDocumentFieldDefinition
	{
		public string identification { get; set; }

		[JsonProperty("names_translated")]
		public List<LanguageJsonStruct> namesTranslated { get; set; }
	}
}
