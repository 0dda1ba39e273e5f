/*
 * JSON models for a list of fields, each with name, visible and required flags.
 */
using System.Collections.Generic;

namespace CoreServices.QueryManager.Models
{
	public class OneFieldForTestOnly
	{
		public string name { get; set; }

		public bool visible { get; set; }

		public bool required { get; set; }
	}

	public class JsonStructureForTestOnly
	{
		public List<OneFieldForTestOnly> fields { get; set; }
	}
}
