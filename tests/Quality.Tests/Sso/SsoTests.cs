using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.BusinnessLogic;
using CoreServices.Controllers;
using CoreServices.Interfaces;
using CoreServices.Interfaces.Exception;
using CoreServices.PersistentSettings;
using CoreServices.Utils;
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Browser;
using LocalServices.VMs.Pages;
using Newtonsoft.Json.Linq;
using Quality.Services;
using Quality.Tests.LocalServices;
using VelvoNia.BioAuthenticationPage.Abstractions;
using Xunit;

namespace Quality.Tests.Sso
{
    /// <summary>The phone's browser as a user drives it: signs in on the provider's form (or is cancelled) and follows the end-session redirect.</summary>
    public class TestBrowser : IBrowser
    {
        private readonly HttpClient _http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false });
        public bool Cancel;

        public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
        {
            if (Cancel)
                return new BrowserResult { ResultType = BrowserResultType.UserCancel };
            var response = await _http.GetAsync(options.StartUrl);
            if (response.Headers.Location == null)
            {
                var action = Regex.Match(await response.Content.ReadAsStringAsync(), "action=\"([^\"]*)\"").Groups[1].Value;
                var form = new Dictionary<string, string> { ["username"] = "tom.keller", ["password"] = "sso956" };
                response = await _http.PostAsync(new Uri(new Uri(options.StartUrl), WebUtility.HtmlDecode(action)), new FormUrlEncodedContent(form));
            }
            var location = response.Headers.Location?.OriginalString ?? "";
            return location.StartsWith(options.EndUrl) ? new BrowserResult { ResultType = BrowserResultType.Success, Response = location }
                : new BrowserResult { ResultType = BrowserResultType.HttpError, Error = response.StatusCode.ToString() };
        }
    }

    /// <summary>A biometric lock that is never on.</summary>
    public class NoBioAuth : DispatchProxy
    {
        protected override object Invoke(MethodInfo method, object[] args) => method.ReturnType == typeof(Task) ? Task.CompletedTask : null;
    }

    /// <summary>The local session switched to the single sign-on server 957, with the app's SsoAuthorization on the stand-in's provider.</summary>
    public class SsoSession : LocalSession
    {
        public TestBrowser Browser { get; } = new TestBrowser();
        public SsoAuthorization Sso { get; } = new SsoAuthorization();
        public BusinessLogic SsoLogic { get; private set; }
        public ISecureStorageService Storage => IoC.Get<ISecureStorageService>();

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            Environment.SetEnvironmentVariable(SsoAuthorization.AuthorityVariable, Url + "/sso");
            IoC.RegisterConstant<IBrowser>(Browser);
            IoC.RegisterConstant<ISSoAuthorization>(Sso);
            IoC.RegisterConstant(DispatchProxy.Create<IBiometricAuthenticationService, NoBioAuth>());
            var server = JArray.Parse(await Settings.Get(SettingsDefinitions.remote_servers_json)).First(s => (string)s["instance"] == "957");
            await Settings.Set(SettingsDefinitions.current_server, server.ToString());
            SsoLogic = new BusinessLogic(this, this, Sso, false);
            SsoLogic.InitSettingsBackend();
            await SsoLogic.Initialize();
            BaseController.BusinessLogic = SsoLogic;
            IoC.RegisterConstant<IBusinessLogic>(SsoLogic);
            BaseController.ShowProgressBarPageAsync = (_, _) => Recorder.ShowProgressBarPage("");
            BaseController.HideProgressBarPageAsync = Recorder.HideProgressBarPage;
            BaseController.ShowProjectsPageAsync = _ => Recorder.GoToPickProjectAsync(PageType.WithHamburgerButton);
            BaseController.ShowStartPageAsync = (_, _) => Recorder.GoToStartPage();
            BaseController.RestartUI = () => Recorder.Calls.Add("RestartUI");
        }

        /// <summary>What the login page does with a sign-in at the provider.</summary>
        public async Task<LoginResult> SignInAsync()
        {
            await Settings.DeleteSetting(SettingsDefinitions.previous_username);
            var login = await Sso.AuthorizeAsync();
            SsoLogic.SetUserCredentials("", login.AccessToken);
            await Storage.SetAsync(SecureStorageKeys.refreshToken, login.RefreshToken);
            await Settings.Set(SettingsDefinitions.authorization_type, AuthorizationType.Sso.ToString());
            await Settings.Set(SettingsDefinitions.current_username, "tom.keller");
            return login;
        }
    }

    [Collection("Environment")]
    public class SsoTests : IClassFixture<SsoSession>
    {
        private readonly SsoSession _s;

        public SsoTests(SsoSession session)
        {
            _s = session;
            _s.Recorder.Calls.Clear();
            _s.Browser.Cancel = false;
        }

        private async Task<LoginPageViewModel> LoginAsync()
        {
            await _s.Storage.RemoveAllAsync();
            var page = new LoginPageViewModel(_s.Pack, _s.Sso, _s.Storage, new LoginPageController(_s.Recorder));
            page.OnAppearing();
            await LocalSession.Run(page.LoginCommand);
            return page;
        }

        [Fact]
        public async Task TheLoginPageSignsInAtTheProviderAndKeepsTheUserAndTheRefreshToken()
        {
            await Settings.DeleteSetting(SettingsDefinitions.previous_username);
            await LoginAsync();

            Assert.Equal("Keller, Tom", (await _s.SsoLogic.GetSessionInfo()).session.member.title);
            Assert.Equal("tom.keller", await Settings.Get(SettingsDefinitions.current_username));
            Assert.Equal(AuthorizationType.Sso.ToString(), await Settings.Get(SettingsDefinitions.authorization_type));
            Assert.NotEmpty(await _s.Storage.GetAsync(SecureStorageKeys.refreshToken));
            Assert.Contains("GoToPickProject WithHamburgerButton", _s.Recorder.Calls);
        }

        [Fact]
        public async Task ACancelledSignInLeavesTheLoginPageWithAnError()
        {
            _s.Browser.Cancel = true;
            var page = await LoginAsync();

            Assert.Equal(new TranslationService().Localize("loginFailed"), page.InfoMessage);
            Assert.Null(await _s.Storage.GetAsync(SecureStorageKeys.refreshToken));
            Assert.Empty(_s.Recorder.Calls);
        }

        [Fact]
        public async Task ASignInWhoseUserCannotBeFetchedLeavesTheLoginButtonEnabledToRetry()
        {
            var server = await Settings.Get(SettingsDefinitions.current_server);
            await Settings.Set(SettingsDefinitions.current_server, server.Replace(_s.Url, "http://127.0.0.1:" + VelvoNia.LocalServer.FreePort()));
            await _s.SsoLogic.ServerInstanceChanged();
            var shown = new List<bool>();
            var page = new LoginPageViewModel(_s.Pack, _s.Sso, _s.Storage, new LoginPageController(_s.Recorder));
            page.OnAppearing();
            page.PropertyChanged += (_, e) => { if (e.PropertyName == nameof(page.IsLoginButtonEnabled)) shown.Add(page.IsLoginButtonEnabled); };
            try
            {
                await LocalSession.Run(page.LoginCommand);
            }
            finally
            {
                await Settings.Set(SettingsDefinitions.current_server, server);
                await _s.SsoLogic.ServerInstanceChanged();
            }

            Assert.Equal(new TranslationService().Localize("serverFetchErrorCantProceed"), page.InfoMessage);
            Assert.Equal(new[] { false, true }, shown);
        }

        [Fact]
        public async Task AnExpiredAccessTokenIsRenewedWithTheStoredRefreshToken()
        {
            Environment.SetEnvironmentVariable("QUALITY_SSO_TOKEN_SECONDS", "2");
            try
            {
                var login = await _s.SignInAsync();
                await Task.Delay(2100);

                Assert.Equal("Keller, Tom", (await _s.SsoLogic.GetSessionInfo()).session.member.title);
                Assert.Equal(login.RefreshToken, await _s.Storage.GetAsync(SecureStorageKeys.refreshToken));
            }
            finally
            {
                Environment.SetEnvironmentVariable("QUALITY_SSO_TOKEN_SECONDS", null);
            }
        }

        [Fact]
        public async Task TheSideMenusLogoutEndsTheProviderSessionAndTheSameUserResumesAfterSigningInAgain()
        {
            var login = await _s.SignInAsync();
            await _s.SsoLogic.FirstRunInitLocalCache();
            var project = (await _s.SsoLogic.GetAllProjectsAsync()).Single(p => p.Acronym == "BRN");
            await _s.SsoLogic.FetchProjectsDocumentForms(project);
            var form = (await _s.SsoLogic.GetDocumentFormDefForProject(project)).Single(f => f.Identification == "QTY_quality");
            await _s.SsoLogic.FullyDownloadDocumentForms(project, new List<string> { form.GlobalID });
            await Settings.Set(SettingsDefinitions.current_project, project.GlobalID);
            await Settings.Set(SettingsDefinitions.current_documentform, form.GlobalID);
            var menu = new MasterPageViewModel(_s.Pack, _s.Sso, _s.Storage);
            await menu.Initialization;

            await LocalSession.Run(menu.LogOutCommand);

            Assert.Equal("StartUIFlow", _s.Recorder.Calls.Last());
            Assert.Null(await _s.Storage.GetAsync(SecureStorageKeys.refreshToken));
            await Assert.ThrowsAsync<SSOAuthorizationException>(() => _s.Sso.TryReauthorize(login.RefreshToken));

            await LoginAsync();
            Assert.Equal("GoToStartPage", _s.Recorder.Calls.Last());
            Assert.Equal(UserState.LoggedIn, await new MainController(_s.Recorder).StartUIFlow());
        }

        [Fact]
        public async Task ARefusedRefreshEndsTheDownloadAfterSignInAndLeadsBackToTheLoginPage()
        {
            await _s.SignInAsync();
            Assert.Equal(BrowserResultType.Success, await _s.Sso.LogoutAsync());
            _s.SsoLogic.SetUserCredentials("", "expired");

            await Assert.ThrowsAsync<UnauthorizedException>(() => _s.SsoLogic.GetSessionInfo());
            await new LoginPageController(_s.Recorder).LoginLogic();

            Assert.Contains("RestartUI", _s.Recorder.Calls);
            Assert.StartsWith("Alert errorDownloadFailed", _s.Recorder.Calls.Single(c => c.StartsWith("Alert")));
            Assert.Equal(UserState.New, await new MainController(_s.Recorder).StartUIFlow());
        }
    }
}
