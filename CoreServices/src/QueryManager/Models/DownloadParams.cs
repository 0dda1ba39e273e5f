/*
 * Bundles the inputs for a download: the form, the document hrefs, image MIME types, and delegates
 * for progress, labels, step count and cancellation.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CoreServices.StorageService.Models;

namespace CoreServices.QueryManager.Models
{
	public class DownloadParams
	{
		public Func<CancellationToken> CancellationToken;
		public DocumentFormEntity DocumentFormEntity;
		public IEnumerable<string> DocumentHrefsToDownload;
		public Action<int> OverrideStepCount;
		public Action ProgressOneStep;
		public Action<string> OverrideLabel;
		public Func<bool> IsCancelReq;
		public string ProcessingDocumentsMessage;
		public List<string> SupportedImageMimeTypes;
	}
}
