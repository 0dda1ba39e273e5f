/*
 * Deserialization model that keeps only the links array of its JSON object.
 */
using System.Collections.Generic;

namespace CoreServices.QueryManager.Models
{
	public class DocumentFormDefinitionJsonStruct
	{
		public List<LinkJson> links { get; set; }
	}
}
