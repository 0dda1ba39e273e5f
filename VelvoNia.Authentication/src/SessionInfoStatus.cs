namespace VelvoNia.Authentication
{
    /// <summary>
    /// The status of the result.
    /// </summary>
    public enum SessionInfoStatus
    {
        /// <summary>
        /// No session was currently stored.
        /// </summary>
        NoSessionStored,

        /// <summary>
        /// Everything was successful, we got the stored session.
        /// </summary>
        Successful,

        /// <summary>
        /// Something failed, in such a way that the currently stored session could not be fetched.
        /// </summary>
        Unsuccessful

    }
}
