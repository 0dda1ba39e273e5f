/*
 * Upload outcome holding the uploaded ids, the ids with a new version and the upload details.
 */
using System.Collections.Generic;
using System.Linq;
using CoreServices.Interfaces.Exception;

namespace CoreServices.QueryManager.Models
{
	public class UploadResult
	{
		public IEnumerable<int> UploadedDocumentsIDs { get; set; }

		public IEnumerable<int> DownloadedDocumentsWithNewVersion { get; set; }

		/// <summary>
		/// Count() runs over the sequence on every read, and a null sequence counts as 0.
		/// </summary>
		public int UploadedCount => UploadedDocumentsIDs?.Count() ?? 0;

		public int NewDocumentCount => DownloadedDocumentsWithNewVersion?.Count() ?? 0;

		public UploadDetailsStructure UploadDetailsStructure { get; set; }
	}
}
