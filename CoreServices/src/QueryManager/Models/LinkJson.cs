/*
 * A hypermedia link as it appears in the JSON responses these models read.
 */
namespace CoreServices.QueryManager.Models
{
	public class LinkJson
	{
		public string about { get; set; }

		public string href { get; set; }

		public string method { get; set; }

		public string rel { get; set; }

		public string title { get; set; }

		public string type { get; set; }
	}
}
