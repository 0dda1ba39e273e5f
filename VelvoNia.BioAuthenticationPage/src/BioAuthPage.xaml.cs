/*
 * Builds the biometric sign-in page: the constructor loads the compiled XAML, then passes the
 * injected services and fingerprint helpers to a new BioAuthPageViewModel as its binding context,
 * and the resource check requires BioAuthResources to be registered.
 */
using VelvoNia.BioAuthenticationPage.Abstractions;
using VelvoNia.Xamarin.BaseViews;

using Plugin.Fingerprint.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoNia.BioAuthenticationPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BioAuthPage : BaseContentPage
    {
        public BioAuthPage(IBasePageServices services, IFingerprint fingerprint, IBiometricAuthenticationEssentials biometricAuthenticationEssentials, IBiometricAuthenticationService biometricAuthenticationService) : base(services)
        {
            InitializeComponent();
            // The view model is created after InitializeComponent, so the XAML's bindings pick it
            // up as soon as the context is assigned.
            BindingContext = new BioAuthPageViewModel(services, fingerprint, biometricAuthenticationEssentials, biometricAuthenticationService);
        }

        protected override void AreResourcesAreLoaded()
        {
            ThrowIfResourceIsNotRegistered(typeof(BioAuthResources));
        }
    }
}
