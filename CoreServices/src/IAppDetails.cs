namespace CoreServices
{
    /// <summary>
    /// Reports app build data and whether a UI test run is active.
    /// </summary>
    public interface IAppDetails
    {
        /// <summary>
        /// Check whether its running UITest
        /// </summary>
        /// <returns>True or False</returns>
        bool IsUiTestRun();

        /// <summary>
        /// Gets the version.
        /// </summary>
        string GetVersion();

        /// <summary>
        /// Kept apart from GetVersion so a release label and a build version can differ.
        /// </summary>
        string GetReleaseVersion();
    }
}
