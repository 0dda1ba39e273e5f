/*
 * Progress bar contract that extends IDownloadProgress with a mode, a settable value with text,
 * overrides for text and step count, and visibility and cancel-button control. It also exposes a
 * cancellation token source that can be linked to an existing token.
 */
using CoreServices.Base;
using System.Threading;
using CoreServices.BusinnessLogic;

namespace CoreServices
{
    public interface IProgress : IDownloadProgress
    {
        ProgressMode Mode { get; set; }
        bool IsCancellationRequested { get; }
        CancellationTokenSource CancellationTokenSource { get; }
        CancellationToken CancellationToken { get; }

        void LinkCancellationToken(CancellationToken existingToken);
        /// <summary>
        /// The new modifier hides the inherited IDownloadProgress member; a single public method in
        /// an implementation satisfies both.
        /// </summary>
        new void ProgressOneStep();

        new void ProgressXSteps(int numberOfSteps);

        void SetProgress(double progress);

        void UpdateProgress(double progress, string text);

        void ResetProgress();

        void Cancel();

        void OverrideCancelButtonText(string text);

        void OverrideText(string text);

        /// <summary>
        /// resetCurrentProgress chooses whether the current progress restarts when the step count
        /// changes.
        /// </summary>
        void OverrideNumberOfSteps(int numberOfSteps, bool resetCurrentProgress);

        void Hide();

        void DisableCancelButton();

        void EnableCancelButton();
    }
}
