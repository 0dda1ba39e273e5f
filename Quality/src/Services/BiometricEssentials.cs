using System.Threading.Tasks;
using CoreServices;
using Plugin.Fingerprint.Abstractions;
using VelvoNia.BioAuthenticationPage;
using VelvoNia.BioAuthenticationPage.Abstractions;
using Xamarin.Forms;

namespace Quality.Services
{
    /// <summary>
    /// What the biometric page (006) and its service ask of the app: their texts from the app's
    /// resources, and the page stack through the navigation service, which shows BioAuthPage over
    /// everything (modal), so that the side menu can't lead past it.
    /// </summary>
    public class BiometricEssentials : IBiometricAuthenticationEssentials, IBiometricAuthenticationServiceEssentials, IBiometricAuthenticationTranslations
    {
        private readonly IServicePack _servicePack;

        public BiometricEssentials(IServicePack servicePack)
        {
            _servicePack = servicePack;
        }

        public IBiometricAuthenticationTranslations Translations => this;

        public string BiometricAuthenticate => Localize(nameof(BiometricAuthenticate));

        public string BiometricAuthenticateReason => Localize(nameof(BiometricAuthenticateReason));

        public string UsePinInstead => Localize(nameof(UsePinInstead));

        public string FingerMovedToFast => Localize(nameof(FingerMovedToFast));

        public string PressToAuthorize => Localize(nameof(PressToAuthorize));

        public string FaceUnlockName => Localize(nameof(FaceUnlockName));

        public string FingerUnlockName => Localize(nameof(FingerUnlockName));

        /// <summary>
        /// The biometric page with the services registered in IoC, for INavigationService.GoToAuthPageAsync to show.
        /// </summary>
        public static Page CreateAuthPage()
        {
            return new BioAuthPage(IoC.ServicePack, IoC.Get<IFingerprint>(), IoC.Get<IBiometricAuthenticationEssentials>(), IoC.Get<IBiometricAuthenticationService>());
        }

        public Task PopPageAsync()
        {
            return Application.Current.MainPage.Navigation.PopModalAsync();
        }

        public string GetBioAuthPageName()
        {
            return nameof(BioAuthPage);
        }

        public string PeekNavigationStack()
        {
            return _servicePack.NavigationService.PeekPageName();
        }

        public Task NavigateToBioAuthPageAsync()
        {
            return _servicePack.NavigationService.GoToAuthPageAsync();
        }

        private string Localize(string key)
        {
            return _servicePack.TranslationService.Localize(key);
        }
    }
}
