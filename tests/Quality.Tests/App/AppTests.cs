using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.BusinnessLogic;
using Microsoft.AspNetCore.Builder;
using Quality.Host;
using Quality.Services;
using Xunit;

namespace Quality.Tests.App
{
    /// <summary>
    /// The app as the host starts it (Program.CreateApp on the phone stand-in) against the backend stand-in
    /// on a port of its own, driven by a user's taps; each test starts from a fresh data folder.
    /// </summary>
    [Collection("Environment")]
    public class AppTests : IAsyncLifetime
    {
        private WebApplication _server;
        private Phone _phone;

        public async Task InitializeAsync()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _server = await global::Quality.StandInServer.StandInServer.StartAsync(url, Path.Combine(AppContext.BaseDirectory, "data"));
            Environment.SetEnvironmentVariable("QUALITY_INSTANCE_SERVER_URL", url + "/");
            Environment.SetEnvironmentVariable("QUALITY_CONFIGURATION_URL", url + "/configurations/documents");
            Environment.SetEnvironmentVariable(DeviceService.DataDirVariable, Directory.CreateTempSubdirectory("quality").FullName);
        }

        public async Task DisposeAsync()
        {
            Stop();
            ConfigurableSettings.SupportedBackend = SupportedBackends.Fieldapp;
            BusinessLogic.AppVersion = "0.0.0";
            await _server.StopAsync();
        }

        /// <summary>Turns the phone off once the app is idle, so that no work stops halfway.</summary>
        private void Stop()
        {
            _phone?.Execute("");
            _phone?.Dispose();
        }

        private string Start()
        {
            Stop();
            _phone = new Phone();
            return _phone.Start(() => Program.CreateApp(_ => { }));
        }

        /// <summary>Runs the commands and returns the last screen.</summary>
        private string Do(params string[] commands)
        {
            var screen = "";
            foreach (var command in commands)
            {
                screen = _phone.Execute(command);
            }
            return screen;
        }

        private string SignIn(string password) => Do("type UserName anna.berger", "type Password " + password, "tap LoginCommand");

        /// <summary>Signs in on 956 and downloads the Quality form of the project.</summary>
        private string SignInAndDownload(string project)
        {
            Start();
            Do("tap PickServerInstanceCommand", "tap Stand-in 956");
            SignIn("quality956");
            return Download(project);
        }

        private string Download(string project) => Do("tap " + project, "tap Quality", "tap DownloadDocumentTypePageTest", "wait Check");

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
            SignInAndDownload("North bridge");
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
            SignInAndDownload("North bridge");
            Do("tap menu", "tap Manage projects", "tap addButtonManageProjectsPageTest");
            Download("West hall");
            Assert.Contains("- Quality\n", Do("tap menu", "tap Manage projects", "tap West hall/Quality").Replace("\r", ""));
            Assert.Contains("alert: Notice: Remove this document type", Do("tap West hall/LongPressingCommand Quality"));
            Assert.Contains("West hall", Do("answer no"));
            Do("tap West hall/LongPressingCommand Quality", "answer yes");

            var start = Do("tap doneButtonManageProjectsPageTest", "wait Check");
            Assert.Contains("#ProjectName: North bridge", start);
            Assert.DoesNotContain("West hall", Do("tap menu"));
        }

        [Fact]
        public void LogOutShowsTheLoginPageAgainAlsoAfterARestart()
        {
            SignInAndDownload("North bridge");
            Assert.Contains("stack: LoginPage", Do("tap menu", "tap Log out"));
            Assert.Contains("stack: LoginPage", Start());
            SignIn("quality956");
            Assert.Contains("#CheckButtonCommand: Check", Do("wait Check"));
        }
    }
}
