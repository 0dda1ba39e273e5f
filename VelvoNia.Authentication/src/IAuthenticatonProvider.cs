using System.Threading;
using System.Threading.Tasks;

namespace VelvoNia.Authentication
{
    /// <summary>
    /// Populates a Authentication method with the data needed to import a provider
    /// </summary>
    public interface IAuthenticatonProvider
    {
        /// <summary>
        /// The <see cref="ServerConfigurationFlag"/> of the <b>Authentication</b> provider
        /// </summary>
        ServerConfigurationFlag ConfigurationFlag { get; }

        /// <summary>
        /// Authenticates the user against the specified instance using the <see cref="Credentials"/> provided.
        /// </summary>
        /// <param name="credentials">The Authentication credentials to use to Authenticate.</param>
        /// <param name="instance">The instance the <see cref="Credentials"/> belong to.</param>
        /// <param name="token">A cancellation token that can be used to cancel the operation</param>
        /// <returns>An async operation that when completed, will give an <see cref="AuthenticationResult"/></returns>
        Task<AuthenticationResult> AuthenticateAsync(Credentials credentials, ServerInstance instance, CancellationToken token);

        /// <summary>
        /// Refreshes the <b>Authentication</b> token using the existing <see cref="TokenRefreshDetails"/>
        /// </summary>
        /// <param name="details">The existing details used for the refreshing token</param>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the operation.</param>
        /// <returns>An async operation that when completed gives a <see cref="AuthenticationResult"/></returns>
        Task<AuthenticationResult> RefreshTokenAsync(TokenRefreshDetails details, CancellationToken cancellationToken);

        /// <summary>
        /// Logs out the specified session
        /// </summary>
        /// <param name="authToken">The authentication token to log out of</param>
        /// <param name="instance">The instance this authentication token represents</param>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the operation.</param>
        Task<LogoutResult> LogoutAsync(string authToken, ServerInstance instance, CancellationToken cancellationToken);
    }
}
