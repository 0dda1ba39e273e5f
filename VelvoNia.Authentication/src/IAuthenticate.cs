/*
 * Declares the caller-facing authentication contract: signing in against a server instance,
 * optionally with a preferred configuration, and logging out, plus token refresh and session
 * lookup inherited from both base interfaces.
 */
using System.Threading;
using System.Threading.Tasks;

namespace VelvoNia.Authentication
{
    public interface IAuthenticate : IRefreshAuthToken, IGetAuthSession
    {
        Task<AuthenticationResult> AuthenticateAsync(Credentials credentials, ServerInstance instance, CancellationToken token);

        /// <inheritdoc cref="AuthenticateAsync(Credentials, ServerInstance, CancellationToken)" />
        Task<AuthenticationResult> AuthenticateAsync(Credentials credentials, ServerInstance instance, ServerConfigurationFlag preferredConfiguration, CancellationToken token);

        Task<LogoutResult> LogoutAsync(CancellationToken cancellationToken);
    }
}
