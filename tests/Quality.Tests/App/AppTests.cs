using System.Threading.Tasks;
using CoreServices;
using CoreServices.Interfaces;
using CoreServices.Interfaces.Exception;
using Quality.Services;
using Xunit;

namespace Quality.Tests.App
{
    /// <summary>
    /// The app as the host starts it (Program.CreateApp on the phone stand-in) against the backend stand-in
    /// on a port of its own, driven by a user's taps; each test starts from a fresh data folder.
    /// </summary>
    [Collection("Environment")]
    public class AppTests : AppSession
    {
        [Fact]
        public void AFirstStartSignsInOnAFetchedServerDownloadsAFormAndARestartResumesOnItsStartPage()
        {
            Assert.Contains("stack: LoginPage", Start());
            var servers = Do("tap PickServerInstanceCommand");
            Assert.Contains("- Stand-in 956", servers);
            Assert.Contains("- Stand-in 957 (single sign-on)", servers);
            Assert.Contains("#PickServerInstanceCommand: Stand-in 956", Do("tap Stand-in 956"));

            Assert.Contains("Sign-in failed", SignIn("wrong"));
            var projects = SignIn("quality956");
            Assert.Contains("stack: Projects · ProjectPage", projects);
            Assert.Contains("- West hall | HLW", projects);

            var start = Download("North bridge");
            Assert.Contains("stack: Quality · StartPage", start);
            Assert.Contains("#ProjectName: North bridge", start);
            Assert.Contains("#CheckButtonCommand: Check", start);

            Start();
            Assert.Contains("#CreateButtonCommand: Create", Do("wait Create"));
        }

        [Fact]
        public void TheSideMenuChangesTheFormAndRefreshesItsProject()
        {
            SignInAndDownload();
            Do("tap menu", "tap Manage projects", "tap addButtonManageProjectsPageTest");
            Assert.Contains("#ProjectName: West hall", Download("West hall"));

            var menu = Do("tap menu");
            Assert.Contains("- North bridge", menu);
            Assert.Contains("#ProjectName: North bridge", Do("tap North bridge/Quality"));

            Assert.Contains("alert: Notice: Refresh completed.", Do("tap menu", "tap TapOnButtonCommand North bridge"));
            Assert.Contains("stack: Quality · StartPage", Do("answer ok"));
        }

        [Fact]
        public void ManageProjectsTogglesAFavouriteAndDeletesAFormAfterAYes()
        {
            SignInAndDownload();
            Do("tap menu", "tap Manage projects", "tap addButtonManageProjectsPageTest");
            Download("West hall");
            Assert.Contains("- Quality\n", Do("tap menu", "tap Manage projects", "tap North bridge/Quality").Replace("\r", ""));
            Assert.Contains("alert: Notice: Remove this document type", Do("tap North bridge/LongPressingCommand Quality"));
            Assert.Contains("North bridge", Do("answer no"));
            Do("tap North bridge/LongPressingCommand Quality", "answer yes");

            var start = Do("tap doneButtonManageProjectsPageTest", "wait Check");
            Assert.Contains("stack: Quality · StartPage", start);
            Assert.Contains("#ProjectName: West hall", start);
            Assert.DoesNotContain("North bridge", Do("tap menu"));
        }

        [Fact]
        public void LogOutShowsTheLoginPageAgainAlsoAfterARestart()
        {
            SignInAndDownload();
            Assert.Contains("stack: LoginPage", Do("tap menu", "tap Log out"));
            Assert.Contains("stack: LoginPage", Start());
            SignIn("quality956");
            Assert.Contains("#CheckButtonCommand: Check", Do("wait Check"));
        }

        [Fact]
        public async Task SingleSignOnLogOutAfterARestartEndsTheProvidersSession()
        {
            Start();
            Do("tap PickServerInstanceCommand", "tap Stand-in 957 (single sign-on)", "tap LoginCommand", "signin tom.keller sso956", "wait North bridge");
            Download("North bridge");
            Start();
            var refreshToken = await IoC.Get<ISecureStorageService>().GetAsync(SecureStorageKeys.refreshToken);

            Assert.Contains("stack: LoginPage", Do("wait Check", "tap menu", "tap Log out", "wait LoginPage"));
            await Assert.ThrowsAsync<SSOAuthorizationException>(() => new SsoAuthorization().TryReauthorize(refreshToken));
        }
    }
}
