/*
 * Single sign-on through IdentityModel OidcClient: interactive authorization, re-authorization
 * from a refresh token that returns a string, and logout.
 */
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Browser;
using System.Threading.Tasks;

namespace CoreServices.Interfaces
{
    public interface ISSoAuthorization
    {
        Task<string> TryReauthorize(string refreshToken);

        Task<LoginResult> AuthorizeAsync();

        Task<BrowserResultType> LogoutAsync();
    }
}
