/*
 * Bundles the settings for an upload. It carries the form, the documents and the uploaded ones, a
 * cancellation source, and callbacks for cancellation, draft validation and progress text.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CoreServices.StorageService.Models;

namespace CoreServices.QueryManager.Models
{
	public class UploadParams
	{
		/// <summary>
		/// Defaults to 10 when a caller does not set it.
		/// </summary>
		public int DocumentsInOneUpload { get; set; } = 10;

		public DocumentFormEntity DocumentForm { get; set; }

		public List<DocumentEntity> RealUploadedDocs { get; set; }

		public List<DocumentEntity> Documents { get; set; }

		public CancellationTokenSource CancellationToken { get; set; }

		public Action<bool> CanceledActionHandler { get; set; }
		/// <summary>
		/// Receives a list of key-value pairs, each keyed by an int-and-string tuple, with a tuple
		/// of three strings as its value.
		/// </summary>
		public Action<List<KeyValuePair<Tuple<int, string>, Tuple<string, string, string>>>> DraftValidationDict { get; set; }

		public Action<double, string> ProgressUpdateHandler { get; set; }

		public string UploadSubject { get; set; }

		public string ProgressDescription { get; set; }

		public string ProgressCounterText { get; set; }

		public string ProgressCounterTemplate { get; set; }

		public IProgress ProgressBar { get; set; }
	}
}
