using System;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.Interfaces;
using CoreServices.Interfaces.Exception;
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Browser;

namespace Quality.Services
{
    /// <summary>
    /// Single sign-on at the sign-in provider with IdentityModel.OidcClient: the authorization code
    /// flow with PKCE in the platform's browser (the IBrowser registered in IoC), a new access token
    /// from the stored refresh token, and the end of the provider's session.
    /// </summary>
    public class SsoAuthorization : ISSoAuthorization
    {
        /// <summary>
        /// Points the authority elsewhere, e.g. at a stand-in provider on this machine.
        /// </summary>
        public const string AuthorityVariable = "QUALITY_SSO_AUTHORITY";

        /// <summary>
        /// The code names no authority; this default is the host of the redirect URI.
        /// </summary>
        public static string Authority = "https://id.vendor.example";

        public static string ClientId = "com.example.quality";

        /// <summary>
        /// The callback that MainActivity's intent filter accepts.
        /// </summary>
        public static string RedirectUri = "com.example.quality://id.vendor.example/android/com.example.quality/callback";

        public async Task<LoginResult> AuthorizeAsync()
        {
            var result = await CreateClient().LoginAsync(new LoginRequest());
            await KeepIdentityTokenAsync(result.IdentityToken);
            return result;
        }

        /// <summary>
        /// A refused refresh throws SSOAuthorizationException. A new refresh token, where the
        /// provider rotates them, replaces the stored one.
        /// </summary>
        public async Task<string> TryReauthorize(string refreshToken)
        {
            var result = await CreateClient().RefreshTokenAsync(refreshToken);
            if (result.IsError)
            {
                throw new SSOAuthorizationException(result.Error);
            }
            await KeepIdentityTokenAsync(result.IdentityToken);
            if (!string.IsNullOrEmpty(result.RefreshToken) && result.RefreshToken != refreshToken)
            {
                await Storage.SetAsync(SecureStorageKeys.refreshToken, result.RefreshToken);
            }
            return result.AccessToken;
        }

        public async Task<BrowserResultType> LogoutAsync()
        {
            var result = await CreateClient().LogoutAsync(new LogoutRequest { IdTokenHint = await Storage.GetAsync(SecureStorageKeys.identityToken) });
            if (result.IsError)
            {
                return Enum.TryParse(result.Error, out BrowserResultType type) ? type : BrowserResultType.UnknownError;
            }
            await Storage.RemoveAsync(SecureStorageKeys.identityToken);
            return BrowserResultType.Success;
        }

        private static ISecureStorageService Storage => IoC.Get<ISecureStorageService>();

        private static async Task KeepIdentityTokenAsync(string identityToken)
        {
            if (identityToken != null)
            {
                await Storage.SetAsync(SecureStorageKeys.identityToken, identityToken);
            }
        }

        private static OidcClient CreateClient()
        {
            return new OidcClient(new OidcClientOptions
            {
                Authority = Environment.GetEnvironmentVariable(AuthorityVariable) ?? Authority,
                ClientId = ClientId,
                Scope = "openid profile offline_access",
                RedirectUri = RedirectUri,
                PostLogoutRedirectUri = RedirectUri,
                Browser = IoC.Get<IBrowser>()
            });
        }
    }
}
