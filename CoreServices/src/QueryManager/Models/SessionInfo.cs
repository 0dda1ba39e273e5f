/*
 * JSON model for session info: links plus a member link reference.
 */
using System.Collections.Generic;

namespace CoreServices.QueryManager.Models
{
	public class SessionMember
	{
		public ProjDocFieldTypeJson member { get; set; }
	}

	public class SessionInfo
	{
		public List<LinkJson> links { get; set; }

		public SessionMember session { get; set; }
	}
}
