/*
 * Minimal step-based progress sink; IProgress and IProgressBar both extend it and redeclare its
 * two methods with new.
 */
namespace CoreServices.BusinnessLogic
{
    public interface IDownloadProgress
    {
        void ProgressOneStep();

        void ProgressXSteps(int steps);
    }
}
