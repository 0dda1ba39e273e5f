namespace VelvoNia.Authentication
{
    /// <summary>
    /// Status of the logout process
    /// </summary>
    public enum LogoutStatus
    {
        /// <summary>
        /// Explicitly zero so that a default or uninitialized LogoutStatus reads as UnknownError
        /// rather than Successful. Values are fixed numbers; keep them stable if they are stored or
        /// compared numerically.
        /// </summary>
        UnknownError = 0,

        /// <summary>
        /// Logout successful.
        /// </summary>
        Successful = 1,

        /// <summary>
        /// Logout failed.
        /// </summary>
        Unsuccessful = 2,

        /// <summary>
        /// Logout failed, because no internet.
        /// </summary>
        NoInternet = 3,

        /// <summary>
        /// The user canceled the logout 
        /// </summary>
        UserCancel = 4,

        /// <summary>
        /// The Identity Provider took to long to respond.
        /// </summary>
        Timeout = 5,

        /// <summary>
        /// There was no provider to handle the logout.
        /// </summary>
        NoSuitableProvider = 6,

        /// <summary>
        /// Logout failed, due to no session available.
        /// </summary>
        NoSesionToLogoutFrom = 7
    }
}
