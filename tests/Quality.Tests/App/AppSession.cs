using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.BusinnessLogic;
using Microsoft.AspNetCore.Builder;
using Quality.Host;
using Quality.Services;
using Quality.Tests.VelvoNia;
using Xunit;

namespace Quality.Tests.App
{
    /// <summary>
    /// The app as the host starts it (Program.CreateApp on the phone stand-in) against the backend stand-in
    /// on a port of its own, from a fresh data folder, driven by a user's taps.
    /// </summary>
    public abstract class AppSession : IAsyncLifetime
    {
        protected WebApplication Server { get; private set; }
        protected Phone Phone { get; private set; }
        protected string Url { get; private set; }
        protected string DataFolder { get; private set; }

        /// <summary>An address on this machine that nobody listens on yet.</summary>
        protected static string FreeUrl() => "http://127.0.0.1:" + LocalServer.FreePort();

        public virtual async Task InitializeAsync()
        {
            Url = FreeUrl();
            Server = await global::Quality.StandInServer.StandInServer.StartAsync(Url, Path.Combine(AppContext.BaseDirectory, "data"));
            Environment.SetEnvironmentVariable("QUALITY_INSTANCE_SERVER_URL", Url + "/");
            Environment.SetEnvironmentVariable("QUALITY_CONFIGURATION_URL", Url + "/configurations/documents");
            Environment.SetEnvironmentVariable(SsoAuthorization.AuthorityVariable, Url + "/sso");
            DataFolder = Directory.CreateTempSubdirectory("quality").FullName;
            Environment.SetEnvironmentVariable(DeviceService.DataDirVariable, DataFolder);
        }

        public virtual async Task DisposeAsync()
        {
            StopPhone();
            ConfigurableSettings.SupportedBackend = SupportedBackends.Fieldapp;
            BusinessLogic.AppVersion = "0.0.0";
            await Server.StopAsync();
        }

        /// <summary>Turns the phone off once the app is idle, so that no work stops halfway.</summary>
        protected void StopPhone()
        {
            Phone?.Execute("");
            Phone?.Dispose();
            Phone = null;
        }

        protected string StartPhone(Func<Xamarin.Forms.Application> createApp)
        {
            StopPhone();
            Phone = new Phone();
            return Phone.Start(createApp);
        }

        protected virtual string Start() => StartPhone(() => Program.CreateApp(_ => { }));

        /// <summary>Runs the commands and returns the last screen.</summary>
        protected string Do(params string[] commands) => commands.Aggregate("", (_, command) => Phone.Execute(command));

        protected string SignIn(string password = "quality956") => Do("type UserName anna.berger", "type Password " + password, "tap LoginCommand");

        /// <summary>Starts the app and signs in on 956.</summary>
        protected string StartAndSignIn()
        {
            Start();
            Do("tap PickServerInstanceCommand", "tap Stand-in 956");
            return SignIn();
        }

        protected string Download(string project) => Do("tap " + project, "tap Quality", "tap DownloadDocumentTypePageTest", "wait Check");

        /// <summary>Signs in on 956 and downloads the Quality form of North bridge.</summary>
        protected string SignInAndDownload()
        {
            StartAndSignIn();
            return Download("North bridge");
        }
    }
}
