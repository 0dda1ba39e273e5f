/*
 * Holds document hrefs in a list that the constructor creates empty.
 */
using System.Collections.Generic;

namespace CoreServices.QueryManager.Models
{
	public class FilteredDocuments
	{
		public FilteredDocuments()
		{
			DocumentHrefs = new List<string>();
		}

		public List<string> DocumentHrefs { get; set; }
	}
}
