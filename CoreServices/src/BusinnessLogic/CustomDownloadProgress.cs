/*
 * Adapts two caller-supplied delegates to IDownloadProgress: each progress call is forwarded
 * directly to the matching action, and the class keeps no progress state of its own.
 */
using System;

namespace CoreServices.BusinnessLogic
{
    public class CustomDownloadProgress : IDownloadProgress
    {
        private readonly Action _progressOneStep;
        private readonly Action<int> _progressXSteps;

        public CustomDownloadProgress(Action progressOneStep, Action<int> progressXSteps)
        {
            this._progressOneStep = progressOneStep;
            this._progressXSteps = progressXSteps;
        }

        public void ProgressOneStep()
        {
            _progressOneStep();
        }

        public void ProgressXSteps(int steps)
        {
            _progressXSteps(steps);
        }
    }
}
