namespace VelvoNia.Authentication
{
    /// <summary>
    /// Mutable bag handed to a provider's RefreshTokenAsync; all three properties are settable and
    /// may be null until filled.
    /// </summary>
    public sealed class TokenRefreshDetails
    {
        /// <summary>
        /// The current Authentication credentials
        /// </summary>
        public Credentials Credentials { get; set; }

        /// <summary>
        /// The current instance the token was created against
        /// </summary>
        public ServerInstance Instance { get; set; }

        /// <summary>
        /// The current authentication result
        /// </summary>
        public AuthenticationResult Result { get; set; }
    }

}
