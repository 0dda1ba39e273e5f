/*
 * Implements IDownloadProgress with methods that do nothing, so a download can run without
 * reporting progress.
 */
namespace CoreServices.BusinnessLogic
{
    public class InvisibleDownloadProgress : IDownloadProgress
    {
        public void ProgressOneStep()
        {
        }

        public void ProgressXSteps(int steps)
        {
        }
    }
}
