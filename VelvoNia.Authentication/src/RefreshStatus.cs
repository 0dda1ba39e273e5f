namespace VelvoNia.Authentication
{
    /// <summary>
    /// Values Canceled, NoInternet and NoSuitableProvider are produced from matching
    /// AuthenticationStatus values by the RefreshResult conversion.
    /// </summary>
    public enum RefreshStatus
    {
        /// <summary>
        /// Refresh successful
        /// </summary>
        Successful,

        /// <summary>
        /// Refresh failed for a unknown reason
        /// </summary>
        Unsuccessful,

        /// <summary>
        /// User canceled the refresh request. 
        /// </summary>
        Canceled,

        /// <summary>
        /// Offline device. Refresh failed because the device had no network connection.
        /// </summary>
        NoInternet,

        /// <summary>
        /// Refresh failed due to manual user logout.
        /// </summary>
        NoSesionToRefresh,

        /// <summary>
        /// Refresh failed because no authenitcation provider could be found.
        /// </summary>
        NoSuitableProvider
    }
}
