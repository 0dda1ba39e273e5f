namespace CoreServices
{
    /// <summary>
    /// Every acquire must be paired with a release or the screen stays on.
    /// </summary>
    public interface ISleepMode
    {
        /// <summary>
        /// Aquire/lock lock so screen dont turn off automatically or app will not be pushed into background.
        /// </summary>
        void AcquireWakeLock();

        /// <summary>
        /// Release lock so screen could turn off and the app may be pushed into background.
        /// </summary>
        void ReleaseWakeLock();
    }
}
