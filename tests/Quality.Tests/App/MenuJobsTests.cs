using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using CoreServices;
using Plugin.Fingerprint.Abstractions;
using Quality.Host;
using Quality.Services;
using Serilog.Events;
using VelvoNia.BioAuthenticationPage;
using VelvoNia.BioAuthenticationPage.Abstractions;
using VelvoNia.Common;
using Xunit;

namespace Quality.Tests.App
{
    /// <summary>
    /// Privacy consent, biometric unlock, about and error reports through the app as the host starts it;
    /// the test is the app's log (Logger) and, for biometric unlock, its clock.
    /// </summary>
    [Collection("Environment")]
    public class MenuJobsTests : AppSession, Serilog.ILogger, IGetSystemTicks
    {
        private readonly ConcurrentQueue<string> _log = new ConcurrentQueue<string>();
        private readonly ConcurrentQueue<string> _clipboard = new ConcurrentQueue<string>();

        public int TickCount { get; private set; }

        public void Write(LogEvent logEvent) => _log.Enqueue(logEvent.MessageTemplate.Text);

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            Logger.LoggerInstance = this;
        }

        public override Task DisposeAsync()
        {
            StopPhone();
            Logger.LoggerInstance = null;
            AppCenterUtils.Disable();
            return base.DisposeAsync();
        }

        /// <summary>A start as a new process has it: the statistics are off until the start turns them on.</summary>
        protected override string Start()
        {
            StopPhone();
            AppCenterUtils.Disable();
            _log.Clear();
            return StartPhone(() => Program.CreateApp(_clipboard.Enqueue));
        }

        private bool Tracked(string name) => _log.Any(line => line.Contains("Analytics event \"" + name + "\""));

        [Fact]
        public void AgreeingTurnsTheStatisticsOnAtEveryStartAndDisagreeingLeavesThemOff_ALogOutAfterARestartDeletesTheTokenTheServiceHolds()
        {
            SignInAndDownload();
            Do("tap menu", "tap Settings", "tap Agree");
            Start();
            Do("wait Check", "tap menu", "tap Log out");
            Assert.True(Tracked("Logout"));
            SignIn();
            Assert.True(Tracked("Login"));

            Do("wait Check", "tap menu", "tap Settings", "tap Disagree");
            Start();
            Do("wait Check", "tap menu", "tap Log out");
            SignIn();
            Assert.Contains("#CheckButtonCommand", Do("wait Check"));
            Assert.False(Tracked("Login"));
        }

        private string Away(int milliseconds)
        {
            Do("sleep");
            TickCount += milliseconds;
            return Do("resume");
        }

        [Fact]
        public void AfterTheActivationTimeInTheBackgroundTheBiometricPageWantsAGoodFingerAndNotBefore()
        {
            SignInAndDownload();
            Do("tap menu", "tap Settings", "tap After 1 minute", "back");
            var essentials = (BiometricEssentials)IoC.Get<IBiometricAuthenticationEssentials>();
            IoC.RegisterConstant<IBiometricAuthenticationService>(new BiometricAuthenticationService(IoC.Get<IFingerprint>(), essentials, essentials, this, IoC.Get<ISecureStorage>()));

            Assert.Contains("== Quality · StartPage", Away(59000));
            Assert.Contains("== BioAuthPage", Away(61000));
            Assert.Contains("== BioAuthPage", Do("finger fail", "tap Tap to unlock", "tap menu", "tap Settings"));
            Assert.Contains("#CreateButtonCommand", Do("finger ok", "tap Tap to unlock", "wait CreateButtonCommand"));
        }

        [Fact]
        public void WithUnlockOnTheLockPageShowsAtTheNextStart()
        {
            SignInAndDownload();
            Do("tap menu", "tap Settings", "tap Immediately");
            Start();
            Assert.Contains("== BioAuthPage", Do("wait Tap to unlock"));
            Assert.Contains("#CreateButtonCommand", Do("finger ok", "tap Tap to unlock", "wait CreateButtonCommand"));
        }

        [Fact]
        public void AboutLeadsThroughTheAcknowledgementsToALicencesFacts()
        {
            SignInAndDownload();
            Assert.Contains("#Version: Version: ", Do("tap menu", "tap About"));
            Assert.Contains("- Plugin.Fingerprint | Sven-Michael Stübe", Do("tap Acknowledgements"));
            Assert.Contains("SIL Open Font License 1.1\nSPDX identifier: OFL-1.1", Do("tap Font Awesome").Replace("\r", ""));
        }

        [Fact]
        public void AServerErrorsReportIsCopiedToTheClipboard()
        {
            var url = FreeUrl();
            Environment.SetEnvironmentVariable("QUALITY_INSTANCE_SERVER_URL", url + "/");
            Assert.Contains("alert: Server list: The server cannot be reached.", Start());
            Do("answer copy");
            Assert.Contains(_clipboard, text => text.StartsWith("(clipboard: ErrorAdmin: ") && text.Contains(url.Substring(7)));
        }
    }
}
