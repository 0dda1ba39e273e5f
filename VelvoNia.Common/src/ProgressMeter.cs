/*
 * Provides ProgressMeter.None, an IProgress whose methods do nothing.
 */
namespace VelvoNia.Common
{
    public struct ProgressMeter
    {
        private struct DoNothingProgress : IProgress
        {
            public void ProgressOneStep() { }
            public void ProgressXSteps(int numberOfSteps) { }
            public void DisableCancelButton() { }
            public void EnableCancelButton() { }
        }
        /// <summary>
        /// Converting the struct to IProgress boxes a new copy on each access.
        /// </summary>
        public static IProgress None => default(DoNothingProgress);
    }
}
