/*
 * Deserialization model that keeps only the links array of a project.
 */
using System.Collections.Generic;

namespace CoreServices.QueryManager.Models
{
	public class ProjectJsonStruct
	{
		public List<LinkJson> links { get; set; }
	}
}
