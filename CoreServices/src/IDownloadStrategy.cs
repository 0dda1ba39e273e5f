/*
 * Runs a download against an IProgress, exposes its progress text and its bool-result task, and
 * raises OnDownloadDone as an async event.
 */
using System;
using System.Threading.Tasks;

namespace CoreServices
{
    public interface IDownloadStrategy
    {
        string ProgressText { get; }

        Task Download(IProgress progressBar);

        Task<bool> DownloadTask { get; }

        event Func<Task> OnDownloadDone;
    }
}
