using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using VelvoNia.API.Client;
using VelvoNia.Authentication;
using VelvoNia.Common;
using Xunit;

namespace Quality.Tests.VelvoNia
{
    [Collection("Environment")]
    public class AuthenticateServiceTests
    {
        private static readonly Credentials User = new Credentials { Username = "anna", Password = "secret", Rsa = "0" };

        private static async Task<ServerInstance> InstanceAsync(LocalServer server, string number)
        {
            var result = await ServerInstanceFetcherTests.FetchAsync(server.Url);
            return result.Instances.Single(i => i.Instance == number);
        }

        private static LocalServer Backend() => new LocalServer(r =>
            r.Path.StartsWith("/instances/") ? ServerInstanceFetcherTests.Instances(r)
            : r.Headers["Authorization"] == "Bearer token-2" ? (200, "{\"items\":[]}")
            : (401, "{\"error\":\"expired\"}"));

        [Fact]
        public async Task SignIn_Session_Refresh_Logout()
        {
            using var server = Backend();
            var provider = new Provider(ServerConfigurationFlag.Enterprise);
            var storage = new MemoryStorage();
            var instance = await InstanceAsync(server, "956");

            var signIn = await new AuthenticateService(provider, storage).AuthenticateAsync(User, instance, CancellationToken.None);
            Assert.Equal((AuthenticationStatus.Successful, "token-1"), (signIn.Status, signIn.Token));

            // A new service reads the stored session, as after a restart, and its client refreshes on 401.
            var service = new AuthenticateService(new IAuthenticatonProvider[] { provider, new Provider(ServerConfigurationFlag.Sso) }, storage);
            var session = (await service.GetSessionInfoAsync()).Session;
            Assert.Equal(("token-1", "anna", ServerConfigurationFlag.Enterprise, "956", "key-956"), (session.Token, session.Username, session.Configuration, session.Instance.Instance, session.Instance.ApiKey));
            var client = await new ApiClientGetter(new NormalHttpClient(), service).CreateApiClientAsync(CancellationToken.None);
            await client.RequestAsync<JToken>(HttpMethod.Get, new Uri("items", UriKind.Relative), CancellationToken.None);

            Assert.Equal(new[] { "Bearer token-1", "Bearer token-2" }, server.Requests.Skip(1).Select(r => r.Headers["Authorization"]));
            Assert.Equal(("token-1", "secret", "956"), (provider.Refreshed.Result.Token, provider.Refreshed.Credentials.Password, provider.Refreshed.Instance.Instance));
            Assert.Equal("token-2", (await service.GetSessionInfoAsync()).Session.Token);
            // A caller still holding the old token gets the new one without a second refresh.
            Assert.Equal("token-2", (await service.RefreshTokenAsync("token-1", CancellationToken.None)).Token);
            Assert.Equal(1, provider.Calls.Count(c => c == "refresh"));

            Assert.Equal(LogoutStatus.Successful, (await service.LogoutAsync(CancellationToken.None)).Status);
            Assert.Equal("logout token-2", provider.Calls.Last());
            Assert.Empty(storage.Values);
            Assert.Equal(SessionInfoStatus.NoSessionStored, (await service.GetSessionInfoAsync()).Status);
        }

        [Theory]
        [InlineData("7", ServerConfigurationFlag.None, ServerConfigurationFlag.Sso)]
        [InlineData("7", ServerConfigurationFlag.Enterprise, ServerConfigurationFlag.Enterprise)]
        [InlineData("956", ServerConfigurationFlag.Sso, ServerConfigurationFlag.Enterprise)]
        public async Task SignIn_UsesThePreferredProviderOnlyWhereTheInstanceSupportsIt(string number, ServerConfigurationFlag preferred, ServerConfigurationFlag used)
        {
            using var server = Backend();
            var providers = new[] { new Provider(ServerConfigurationFlag.Enterprise), new Provider(ServerConfigurationFlag.Sso) };
            var service = new AuthenticateService(providers, new MemoryStorage());

            var result = await service.AuthenticateAsync(User, await InstanceAsync(server, number), preferred, CancellationToken.None);
            await service.RefreshTokenAsync("token-1", CancellationToken.None);

            Assert.Equal(used, result.Configuration);
            Assert.Equal(new[] { "sign-in", "refresh" }, providers.Single(p => p.ConfigurationFlag == used).Calls);
            Assert.Empty(providers.Single(p => p.ConfigurationFlag != used).Calls);
        }

        [Fact]
        public async Task FailedSignIn_StoresNoSession()
        {
            using var server = Backend();
            var storage = new MemoryStorage();
            var service = new AuthenticateService(new Provider(ServerConfigurationFlag.Enterprise, AuthenticationStatus.WrongCredentials), storage);

            var result = await service.AuthenticateAsync(User, await InstanceAsync(server, "956"), CancellationToken.None);
            var noProvider = await new AuthenticateService(new Provider(ServerConfigurationFlag.Sso), storage).AuthenticateAsync(User, await InstanceAsync(server, "956"), CancellationToken.None);

            Assert.Equal(AuthenticationStatus.WrongCredentials, result.Status);
            Assert.Equal(AuthenticationStatus.NoSuitableProvider, noProvider.Status);
            Assert.Empty(storage.Values);
            Assert.Equal(SessionInfoStatus.NoSessionStored, (await service.GetSessionInfoAsync()).Status);
            Assert.Equal(RefreshStatus.NoSesionToRefresh, (await service.RefreshTokenAsync("token-1", CancellationToken.None)).Status);
            Assert.Equal(LogoutStatus.NoSesionToLogoutFrom, (await service.LogoutAsync(CancellationToken.None)).Status);
        }

        /// <summary>Signs in with token-1 and refreshes to token-2; the Sso kind also hands out a refresh token.</summary>
        private sealed class Provider : IAuthenticatonProvider
        {
            private readonly AuthenticationStatus _signIn;

            public ServerConfigurationFlag ConfigurationFlag { get; }
            public List<string> Calls { get; } = new List<string>();
            public TokenRefreshDetails Refreshed { get; private set; }

            public Provider(ServerConfigurationFlag flag, AuthenticationStatus signIn = AuthenticationStatus.Successful)
            {
                ConfigurationFlag = flag;
                _signIn = signIn;
            }

            private AuthenticationResult Token(string token, Credentials credentials, ServerInstance instance) =>
                ConfigurationFlag == ServerConfigurationFlag.Sso
                    ? AuthenticationResult.Successful(token, "refresh", credentials.Username, instance.Instance)
                    : AuthenticationResult.Successful(token, credentials.Username, instance.Instance);

            public Task<AuthenticationResult> AuthenticateAsync(Credentials credentials, ServerInstance instance, CancellationToken token)
            {
                Calls.Add("sign-in");
                return Task.FromResult(_signIn == AuthenticationStatus.Successful ? Token("token-1", credentials, instance) : AuthenticationResult.WrongCredentials(ConfigurationFlag));
            }

            public Task<AuthenticationResult> RefreshTokenAsync(TokenRefreshDetails details, CancellationToken cancellationToken)
            {
                Calls.Add("refresh");
                Refreshed = details;
                return Task.FromResult(Token("token-2", details.Credentials, details.Instance));
            }

            public Task<LogoutResult> LogoutAsync(string authToken, ServerInstance instance, CancellationToken cancellationToken)
            {
                Calls.Add("logout " + authToken);
                return Task.FromResult(LogoutResult.Successful(ConfigurationFlag));
            }
        }
    }
}
