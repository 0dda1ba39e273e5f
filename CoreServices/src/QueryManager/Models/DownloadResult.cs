/*
 * Immutable outcome of a download, with three counts and a status. Every instance comes from a
 * constructor or from one of the static properties.
 */
using System.Threading;

namespace CoreServices.QueryManager.Models
{
	public class DownloadResult
	{
		/// <summary>
		/// Each static property builds a new instance on every read, with all counts zero.
		/// </summary>
		public static DownloadResult NothingToDownloadResult
		{
			get
			{
				return new DownloadResult(DownloadStatus.NothingToDownload);
			}
		}

		public static DownloadResult DownloadCancelledResult
		{
			get
			{
				return new DownloadResult(DownloadStatus.Cancel);
			}
		}

		public static DownloadResult DownloadFailedResult
		{
			get
			{
				return new DownloadResult(DownloadStatus.Failed);
			}
		}

		private DownloadResult(DownloadStatus status)
		{
			DownloadedCount = default(int);
			NewDocumentCount = default(int);
			DocumentsAlreadyDownloaded = default(int);
			Status = status;
		}

		/// <summary>
		/// Builds a result with the given counts and the status always Ok.
		/// </summary>
		private DownloadResult(int downloadedDocuments, int newDownloadedDocuments, int documentsAlreadyDownloaded)
		{
			DownloadedCount = downloadedDocuments;
			NewDocumentCount = newDownloadedDocuments;
			DocumentsAlreadyDownloaded = documentsAlreadyDownloaded;
			Status = DownloadStatus.Ok;
		}

		/// <summary>
		/// The public parameterless constructor gives zero counts and Failed, so an unfilled result
		/// never reads as a success.
		/// </summary>
		public DownloadResult()
		{
			DownloadedCount = default(int);
			NewDocumentCount = default(int);
			DocumentsAlreadyDownloaded = default(int);
			Status = DownloadStatus.Failed;
		}

		public DownloadResult(int downloadedDocumentCount, int newDownloadedDocumentCount, int documentsAlreadyDownloaded, CancellationToken cancellationToken)
		{
			DownloadedCount = downloadedDocumentCount;
			NewDocumentCount = newDownloadedDocumentCount;
			DocumentsAlreadyDownloaded = documentsAlreadyDownloaded;
			// The token is read once, here, so a cancellation requested later does not change
			// Status. The counts are kept even when the status is Cancel.
			Status = cancellationToken.IsCancellationRequested ? DownloadStatus.Cancel : DownloadStatus.Ok;
		}

		public int DocumentsAlreadyDownloaded { get; }

		public int DownloadedCount { get; }

		public int NewDocumentCount { get; }

		public DownloadStatus Status { get; }
	}
}
