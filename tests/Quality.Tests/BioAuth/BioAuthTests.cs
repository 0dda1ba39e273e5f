using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using VelvoNia.BioAuthenticationPage;
using VelvoNia.BioAuthenticationPage.Abstractions;
using VelvoNia.Common;
using VelvoNia.Xamarin;
using VelvoNia.Xamarin.BaseViews;
using VelvoNia.Xamarin.Services;
using Xamarin.Forms;
using Xunit;

namespace Quality.Tests.BioAuth
{
    [Collection("Environment")]
    public class BioAuthTests
    {
        private readonly Phone _phone = new Phone();
        private readonly FingerprintStandIn _reader = new FingerprintStandIn();

        public BioAuthTests()
        {
            PlatformStandIn.Install();
        }

        private BiometricAuthenticationService Service()
        {
            return new BiometricAuthenticationService(_reader, _phone, _phone, _phone, _phone);
        }

        private BioAuthPageViewModel ViewModel()
        {
            return new BioAuthPageViewModel(_phone, _reader, _phone, Service());
        }

        [Fact]
        public async Task ThePageIsShownWhenTheAppReturnsAfterTheActivationTime()
        {
            var service = Service();
            await service.EnableAsync(AuthActivationTime.Minute);
            _phone.TickCount = 1000;
            await service.NotifyAppDidEnterBackgroundAsync();

            _phone.TickCount += 59000;
            await service.HandleAuthenticationAsync();
            Assert.Equal(0, _phone.Shown);

            _phone.TickCount += 2000;
            await service.HandleAuthenticationAsync();
            Assert.Equal(1, _phone.Shown);
        }

        [Theory]
        [InlineData("disabled")]
        [InlineData("postponed")]
        [InlineData("page on top")]
        [InlineData("no biometrics")]
        public async Task ThePageIsNotShown(string why)
        {
            var service = Service();
            await service.EnableAsync(AuthActivationTime.Immediately);
            await service.NotifyAppDidEnterBackgroundAsync();
            _phone.TickCount = 5000;
            switch (why)
            {
                case "disabled": await service.DisableAsync(); break;
                case "postponed": service.PostponeAuthentication(); break;
                case "page on top": _phone.Top = _phone.GetBioAuthPageName(); break;
                default: _reader.Availability = FingerprintAvailability.Unavailable; break;
            }

            await service.HandleAuthenticationAsync();

            Assert.Equal(0, _phone.Shown);
        }

        [Fact]
        public async Task TheSettingIsKeptInTheSecureStorage()
        {
            await Service().EnableAsync(AuthActivationTime.FifteenMinutes);

            var nextRun = Service();
            Assert.Equal(BioAuthStatus.Enabled, await nextRun.GetBioAuthStatusAsync());
            Assert.Equal(AuthActivationTime.FifteenMinutes, await nextRun.GetBioAuthActivationTimeMinutesAsync());

            await nextRun.DisableAsync();
            Assert.Equal(BioAuthStatus.Disabled, await Service().GetBioAuthStatusAsync());
        }

        [Fact]
        public async Task AcceptedFingerPopsThePageOnceEvenWhenTappedAgain()
        {
            _reader.Accepts = true;
            var viewModel = ViewModel();
            viewModel.AuthorizeCommand.Execute(null);

            await _phone.Popped.Task.WaitAsync(TimeSpan.FromSeconds(5));
            await Task.Delay(1500);

            Assert.Equal(1, _phone.Pops);
            Assert.False(viewModel.IsAuthorizing);
        }

        [Fact]
        public void RejectedFingerStaysAndShowsTheButtonAgain()
        {
            var viewModel = ViewModel();
            var changed = new List<string>();
            viewModel.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            viewModel.AuthorizeCommand.Execute(null);

            Assert.Equal(0, _phone.Pops);
            Assert.True(viewModel.IsAuthButtonVisible);
            Assert.Equal(2, changed.Count(name => name == nameof(viewModel.IsAuthButtonVisible)));
        }

        [Fact]
        public void WithoutBiometricsThePageIsPoppedOnce()
        {
            _reader.Availability = FingerprintAvailability.Unavailable;
            _reader.Accepts = true;

            ViewModel();

            Assert.Equal(1, _phone.Pops);
        }

        [Fact]
        public void ThePageShowsThePromptOnceItsResourcesAreRegistered()
        {
            var app = new Application();
            Application.Current = app;
            Func<BioAuthPage> page = () => new BioAuthPage(_phone, _reader, _phone, Service());
            Assert.Throws<InvalidOperationException>(page);

            app.Resources.MergedDictionaries.Add(new BioAuthResources(_phone));
            var label = ((Grid)page().Content).Children.OfType<Label>().Single();

            Assert.Equal(_phone.PressToAuthorize, label.Text);
            Assert.True(label.IsVisible);
            Assert.Equal(Color.Red, label.TextColor);
        }

        private sealed class Phone : IBasePageServices, IBiometricAuthenticationEssentials, IBiometricAuthenticationServiceEssentials,
            IBiometricAuthenticationTranslations, ISecureStorage, IGetSystemTicks, IResourceService
        {
            private readonly Dictionary<string, string> _store = new Dictionary<string, string>();

            public int Pops { get; private set; }
            public int Shown { get; private set; }
            public string Top { get; set; } = "LoginPage";
            public TaskCompletionSource Popped { get; } = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            public int TickCount { get; set; }

            public IBiometricAuthenticationTranslations Translations => this;
            public string BiometricAuthenticate => "Unlock with {0}";
            public string BiometricAuthenticateReason => "Confirm it is you";
            public string UsePinInstead => "Use PIN";
            public string FingerMovedToFast => "Too fast";
            public string PressToAuthorize => "Press to authorize";
            public string FaceUnlockName => "face";
            public string FingerUnlockName => "finger";

            public Task PopPageAsync()
            {
                Pops++;
                Popped.TrySetResult();
                return Task.CompletedTask;
            }

            public string GetBioAuthPageName() => nameof(BioAuthPage);
            public string PeekNavigationStack() => Top;

            public Task NavigateToBioAuthPageAsync()
            {
                Shown++;
                return Task.CompletedTask;
            }

            public Task<bool> SetAsync(string key, string value)
            {
                _store[key] = value;
                return Task.FromResult(true);
            }

            public Task<string> GetAsync(string key) => Task.FromResult(_store.GetValueOrDefault(key));
            public Task<bool> RemoveAsync(string key) => Task.FromResult(_store.Remove(key));
            public Task<bool> RemoveAllAsync() => throw new NotSupportedException();
            public object GetValue(TpColors color) => Color.Red;
            public object GetValue(TpFontSizes fontSize) => 16.0;
        }
    }
}
