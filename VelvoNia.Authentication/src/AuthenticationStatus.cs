namespace VelvoNia.Authentication
{
    /// <summary>
    /// Order matters: RefreshResult maps Successful, NoInternet, UserCancel and NoSuitableProvider
    /// one to one and everything else to Unsuccessful.
    /// </summary>
    public enum AuthenticationStatus
    {
        /// <summary>
        /// <b>Authentication</b> was successful.
        /// </summary>
        Successful,

        /// <summary>
        /// <b>Authentication</b> has failed and further retries would be unsuccessful.
        /// </summary>
        Unsuccessful,

        /// <summary>
        /// <b>Authentication</b> could not start because no network connection is present.
        /// </summary>
        NoInternet,

        /// <summary>
        /// User cancelled the authentication.
        /// </summary>
        UserCancel,

        /// <summary>
        /// The specified credentials where wrong.
        /// </summary>
        WrongCredentials,

        /// <summary>
        /// Authentication failed, no suitable provider was found.
        /// </summary>
        NoSuitableProvider,

        /// <summary>
        /// The server responded with HTTP Forbidden
        /// </summary>
        ForbiddenResult
    }
}
