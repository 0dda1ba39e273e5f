/*
 * Carries the outcome of a token refresh and the new token, and converts a provider's
 * AuthenticationResult into a refresh outcome implicitly. Failure factories store string.Empty
 * rather than null, so a failed result never has a null Token.
 */
using VelvoNia.Common;

namespace VelvoNia.Authentication
{
    /// <summary>
    /// Represents the result of a Authentication token refresh
    /// </summary>
    public sealed class RefreshResult : Result<RefreshStatus>
    {
        public string Token { get; }

        private RefreshResult(string token, RefreshStatus status, int errorCode = 0, string[] data = null) 
            : base(status, errorCode, data)
        {
            Token = token;
        }

        public static RefreshResult Successful(string token) => 
            new RefreshResult(token, RefreshStatus.Successful);

        public static RefreshResult Unsuccessful() => 
            new RefreshResult(string.Empty, RefreshStatus.Unsuccessful);

        public static RefreshResult Canceled() => 
            new RefreshResult(string.Empty, RefreshStatus.Canceled);

        public static RefreshResult NoInternet() => 
            new RefreshResult(string.Empty, RefreshStatus.NoInternet);

        public static RefreshResult NoSesionToRefresh() => 
            new RefreshResult(string.Empty, RefreshStatus.NoSesionToRefresh);

        public static RefreshResult NoSuitableProvider() => 
            new RefreshResult(string.Empty, RefreshStatus.NoSuitableProvider);

        /// <summary>
        /// Lets an AuthenticationResult from a provider's refresh be returned where a RefreshResult
        /// is expected. Only the token of a successful result is carried over; no error code or
        /// data is passed on.
        /// </summary>
        public static implicit operator RefreshResult(AuthenticationResult authResult)
        {
            switch (authResult.Status)
            {
                case AuthenticationStatus.Successful:
                    return Successful(authResult.Token);

                case AuthenticationStatus.NoInternet:
                    return NoInternet();

                case AuthenticationStatus.UserCancel:
                    return Canceled();

                case AuthenticationStatus.NoSuitableProvider:
                    return NoSuitableProvider();

                // Unsuccessful, WrongCredentials and ForbiddenResult all collapse here: a refresh
                // rejected with WrongCredentials becomes RefreshStatus.Unsuccessful with an empty
                // token. This conversion never produces NoSesionToRefresh.
                default:
                    return Unsuccessful();
            }
        }
    }
}
