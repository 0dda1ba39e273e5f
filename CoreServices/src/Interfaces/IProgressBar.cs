/*
 * Simpler progress bar than IProgress: label text, a step count override, absolute progress and
 * cancellation. It redeclares the two IDownloadProgress step methods with new.
 */
using CoreServices.BusinnessLogic;
using System.Threading;

namespace CoreServices.Interfaces
{
    public interface IProgressBar : IDownloadProgress
    {
        CancellationToken CancellationToken { get; }
        bool IsCancellationRequested { get; }

        new void ProgressXSteps(int x);

        void OverrideLabelText(string text);

        new void ProgressOneStep();

        void Cancel();

        void OverrideStepCount(int newStepCount);

        void SetProgress(double currentProgress);
    }
}
