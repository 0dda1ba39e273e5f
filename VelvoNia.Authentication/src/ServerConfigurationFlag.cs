using System;

namespace VelvoNia.Authentication
{
    /// <summary>
    /// Flags to determine the configuration or the server.
    /// </summary>
    [Flags]
    public enum ServerConfigurationFlag
    {
        /// <summary>
        /// No flags are supported
        /// </summary>
        None = 0,

        /// <summary>
        /// Support for Enterprise configurations
        /// </summary>
        Enterprise = 1,

        /// <summary>
        /// Support for Sso configurations
        /// </summary>
        Sso = 1 << 1,
    }
}
