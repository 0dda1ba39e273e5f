using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.Base;
using CoreServices.Interfaces;
using CoreServices.PersistentSettings;
using CoreServices.StorageService.Data;
using LocalServices.VMs.Pages;
using Plugin.Fingerprint;
using Quality.Services;
using Quality.Tests.LocalServices;
using VelvoNia.BioAuthenticationPage;
using VelvoNia.BioAuthenticationPage.Abstractions;
using VelvoNia.Common;
using Xunit;

namespace Quality.Tests.App
{
    [Collection("Environment")]
    public class SettingsTests
    {
        private readonly ServicePack _pack = new ServicePack();

        public SettingsTests()
        {
            BioAuth.PlatformStandIn.Install();
            Environment.SetEnvironmentVariable(DeviceService.DataDirVariable, Directory.CreateTempSubdirectory("quality").FullName);
            IoC.RegisterConstant<IDeviceService>(new DeviceService());
            IoC.RegisterConstant<ITranslationService>(new TranslationService());
            IoC.RegisterConstant<IFontService>(new FontService());
            Settings.Init(new QualityDbContext());
        }

        /// <summary>The settings page on a fresh start: a new biometric service over the app's secure storage.</summary>
        private async Task<SettingsPageVM> OpenAsync()
        {
            var essentials = new BiometricEssentials(_pack);
            var service = new BiometricAuthenticationService(new FingerprintStandIn(), essentials, essentials, new GetSystemTicks(), new SecureStorage(IoC.Device));
            var page = new SettingsPageVM(_pack, service);
            await page.Initialization;
            return page;
        }

        private static string[] Ticked(PickListViewModel<ChoosableViewModel> options) => options.Items.Where(o => o.Choose).Select(o => o.Id).ToArray();

        private static Task TapAsync(PickListViewModel<ChoosableViewModel> options, string id)
        {
            var option = options.Items.Single(o => o.Id == id);
            return LocalSession.Run(option.TappedCommand, option);
        }

        [Fact]
        public async Task BiometricUnlockWithItsTimeAndThePrivacyConsentAreStoredAndShownAgainAfterARestart()
        {
            var page = await OpenAsync();
            Assert.Equal(new[] { "Off" }, Ticked(page.BioAuthOptions));
            Assert.Empty(Ticked(page.PrivacyOptions));
            Assert.Equal("After 1 minute", page.BioAuthOptions.Items.Single(o => o.Id == "Minute").DisplayName);

            await TapAsync(page.BioAuthOptions, "Minute");
            await TapAsync(page.PrivacyOptions, "Agree");
            Assert.Equal(new[] { "Minute" }, Ticked(page.BioAuthOptions));

            page = await OpenAsync();
            Assert.Equal(new[] { "Minute" }, Ticked(page.BioAuthOptions));
            Assert.Equal(new[] { "Agree" }, Ticked(page.PrivacyOptions));
            Assert.Equal(PrivacyPolicyStatus.Agree, await new PrivacyPolicySettings(new StatisticCenter()).GetStatusAsync());

            await TapAsync(page.BioAuthOptions, "Off");
            await TapAsync(page.PrivacyOptions, "Disagree");

            page = await OpenAsync();
            Assert.Equal(new[] { "Off" }, Ticked(page.BioAuthOptions));
            Assert.Equal(new[] { "Disagree" }, Ticked(page.PrivacyOptions));
        }

        [Fact]
        public void EachLicenceTheAcknowledgementsNameShipsWithItsFacts()
        {
            var ids = new AcknowledgementsPageVM(_pack).LibrariesList.Select(l => l.ResourceId).Where(id => id != null).Distinct().ToList();
            Assert.Equal(6, ids.Count);
            foreach (var id in ids)
            {
                Assert.Matches("^.+\nSPDX identifier: [A-Za-z0-9.-]+\nFull text: https://", LicenseResources.Read(id));
            }
            Assert.StartsWith("Microsoft Public License\nSPDX identifier: MS-PL", LicenseResources.Read("fingerprint.license"));
        }
    }
}
