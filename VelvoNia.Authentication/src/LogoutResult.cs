/*
 * Wraps a LogoutStatus together with the configuration flag of the provider involved, and is built
 * only through static factories so that each status is paired with a flag.
 */
using VelvoNia.Common;

namespace VelvoNia.Authentication
{
    /// <summary>
    /// The result of logout process
    /// </summary>
    public sealed class LogoutResult : Result<LogoutStatus>
    {
        /// <summary>
        /// Tells which provider configuration handled, or failed to handle, the logout.
        /// </summary>
        public ServerConfigurationFlag ConfigurationFlag { get; }

        /// <summary>
        /// Private so that callers go through the factories; every factory leaves errorCode at 0
        /// and data at null.
        /// </summary>
        private LogoutResult(ServerConfigurationFlag configurationFlag, LogoutStatus status, int errorCode = 0, string[] data = null) 
            : base(status, errorCode, data)
        {
            ConfigurationFlag = configurationFlag;
        }

        public static LogoutResult Successful(ServerConfigurationFlag configurationFlag) => 
            new LogoutResult(configurationFlag, LogoutStatus.Successful);

        public static LogoutResult Unsuccessful(ServerConfigurationFlag configurationFlag) => 
            new LogoutResult(configurationFlag, LogoutStatus.Unsuccessful);

        public static LogoutResult NoInternet(ServerConfigurationFlag configurationFlag) =>
            new LogoutResult(configurationFlag, LogoutStatus.NoInternet);
        
        public static LogoutResult UserCancel(ServerConfigurationFlag configurationFlag) => 
            new LogoutResult(configurationFlag, LogoutStatus.UserCancel);

        public static LogoutResult Timeout(ServerConfigurationFlag configurationFlag) =>
            new LogoutResult(configurationFlag, LogoutStatus.Timeout);

        public static LogoutResult NoSuitableProvider(ServerConfigurationFlag configurationFlag) =>
            new LogoutResult(configurationFlag, LogoutStatus.NoSuitableProvider);

        public static LogoutResult UnknownError(ServerConfigurationFlag configurationFlag) =>
            new LogoutResult(configurationFlag, LogoutStatus.UnknownError);

        /// <summary>
        /// With no session there is no provider configuration to report, so the flag is fixed to
        /// None, unlike every other factory, which takes the flag from its caller.
        /// </summary>
        public static LogoutResult NoSesionToLogoutFrom() =>
            new LogoutResult(ServerConfigurationFlag.None, LogoutStatus.NoSesionToLogoutFrom);
    }
}
