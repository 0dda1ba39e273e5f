using System;
using System.Threading.Tasks;
using System.Windows.Input;
using CoreServices;
using CoreServices.Base;
using CoreServices.Base.Components.ToolBar;
using CoreServices.PersistentSettings;
using VelvoNia.BioAuthenticationPage.Abstractions;

namespace LocalServices.VMs.Pages
{
    /// <summary>
    /// Settings page: biometric unlock off or on after an activation time, and the consent to the
    /// statistics of the privacy policy. A tapped option is stored at once and ticked.
    /// </summary>
    public class SettingsPageVM : BasePageViewModel, IAsyncInitialization
    {
        private const string BioAuthOff = "Off";

        private readonly IBiometricAuthenticationService _biometricAuthenticationService;
        private readonly IPrivacyPolicySettings _privacyPolicySettings = new PrivacyPolicySettings(new StatisticCenter());

        public string BioAuthTitle => TranslationService.Localize("bioAuthSetting");

        public string PrivacyTitle => TranslationService.Localize("privacyPolicy");

        public PickListViewModel<ChoosableViewModel> BioAuthOptions { get; } = new PickListViewModel<ChoosableViewModel>(CollectionMode.Normal);

        public PickListViewModel<ChoosableViewModel> PrivacyOptions { get; } = new PickListViewModel<ChoosableViewModel>(CollectionMode.Normal);

        public ICommand BioAuthTappedCommand { get; private set; }

        public ICommand PrivacyTappedCommand { get; private set; }

        public Task Initialization { get; }

        public bool InitializationError => false;

        public SettingsPageVM(IServicePack servicePack, IBiometricAuthenticationService biometricAuthenticationService) : base(servicePack)
        {
            _biometricAuthenticationService = biometricAuthenticationService;
            Initialize();

            BioAuthOptions.Items.Add(Option("bioAuth", BioAuthOff, BioAuthTappedCommand));
            foreach (AuthActivationTime activationTime in Enum.GetValues(typeof(AuthActivationTime)))
            {
                BioAuthOptions.Items.Add(Option("bioAuth", activationTime.ToString(), BioAuthTappedCommand));
            }
            PrivacyOptions.Items.Add(Option("privacyPolicy", PrivacyPolicyStatus.Agree.ToString(), PrivacyTappedCommand));
            PrivacyOptions.Items.Add(Option("privacyPolicy", PrivacyPolicyStatus.Disagree.ToString(), PrivacyTappedCommand));

            Initialization = LoadAsync();
        }

        protected override void InitializeCommands()
        {
            BioAuthTappedCommand = new SequentialCommand(BioAuthTappedAsync, name: "Biometric unlock option");
            PrivacyTappedCommand = new SequentialCommand(PrivacyTappedAsync, name: "Privacy policy option");
        }

        protected override void InitializeNavigationBar()
        {
            ToolBarViewModel leftToolBar = new ToolBarViewModel().AddIcon(FontAwesomeIcons.far_uniF060,
                                                                          BackButtonPressed,
                                                                          "cancelSettingsButtonTest",
                                                                          FontAwesomeStyle.Solid,
                                                                          TpColors.PrimaryOnDarkColor);

            NavigationBar = new NavigationBarViewModel {Title = TranslationService.Localize("settings"), LeftToolBar = leftToolBar};
            NavigationBar.Show();
        }

        /// <summary>
        /// An option whose text is the resource keyPrefix + id.
        /// </summary>
        private ChoosableViewModel Option(string keyPrefix, string id, ICommand tappedCommand)
        {
            return new ChoosableViewModel(ViewCellType.NormalPicker, id, TranslationService.Localize(keyPrefix + id), tappedCommand);
        }

        private async Task LoadAsync()
        {
            var isBioAuthEnabled = await _biometricAuthenticationService.GetBioAuthStatusAsync() == BioAuthStatus.Enabled;
            Tick(BioAuthOptions, isBioAuthEnabled ? (await _biometricAuthenticationService.GetBioAuthActivationTimeMinutesAsync()).ToString() : BioAuthOff);
            Tick(PrivacyOptions, (await _privacyPolicySettings.GetStatusAsync()).ToString());
        }

        private async Task BioAuthTappedAsync(object item)
        {
            var option = (ChoosableViewModel)item;
            if (Enum.TryParse<AuthActivationTime>(option.Id, out var activationTime))
            {
                await _biometricAuthenticationService.EnableAsync(activationTime);
            }
            else
            {
                await _biometricAuthenticationService.DisableAsync();
            }
            Tick(BioAuthOptions, option.Id);
        }

        private async Task PrivacyTappedAsync(object item)
        {
            var option = (ChoosableViewModel)item;
            if (option.Id == PrivacyPolicyStatus.Agree.ToString())
            {
                await _privacyPolicySettings.AgreeAsync();
            }
            else
            {
                await _privacyPolicySettings.DisagreeAsync();
            }
            Tick(PrivacyOptions, option.Id);
        }

        private static void Tick(PickListViewModel<ChoosableViewModel> options, string id)
        {
            foreach (var option in options.Items)
            {
                option.Choose = option.Id == id;
            }
        }
    }
}
