using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CoreServices;
using CoreServices.BusinnessLogic;
using CoreServices.Controllers;
using CoreServices.FilePicker;
using CoreServices.Interfaces;
using CoreServices.PersistentSettings;
using IdentityModel.OidcClient.Browser;
using Plugin.Fingerprint.Abstractions;
using Quality.Services;
using Splat;
using VelvoNia.BioAuthenticationPage;
using VelvoNia.BioAuthenticationPage.Abstractions;
using VelvoNia.Common;
using VelvoNia.ProjectFetcher;
using Xamarin.Forms;

namespace Quality
{
    /// <summary>
    /// The app: registers the shared services, wires the controllers' delegates, prepares the
    /// database and settings, and starts the UI flow.
    /// </summary>
    public class App : Application
    {
        /// <summary>
        /// What a platform head supplies; each is taken from the first loaded class that implements it.
        /// </summary>
        private static readonly Type[] DeviceServices =
        {
            typeof(ISleepMode), typeof(ICapabilities), typeof(IExifManager), typeof(IPdfScreenshot), typeof(IDocumentScannerService),
            typeof(IFilePickerService), typeof(ICameraService), typeof(IFingerprint), typeof(IBrowser), typeof(IQRCodeScanStrategy),
        };

        private static readonly List<Assembly> PackageAssemblies = new List<Assembly>();

        public static string OSVersion { get; set; }

        public static float DensityScale { get; set; } = 1;

        public static int StatusBarHeight { get; set; }

        public static bool MultitouchEnbled { get; set; }

        public static int EPointerCount { get; set; }

        public App()
        {
            var translation = new TranslationService();
            var device = new DeviceService();
            var messages = new MessageService();
            var appDetails = new AppDetails();
            var alerts = new AlertService(translation);
            var connection = new ConnectionService();
            var secureStorage = new SecureStorage(device);
            var navigation = new NavigationService();
            IoC.RegisterConstant<IFontService>(new FontService());
            IoC.RegisterConstant<IDeviceService>(device);
            IoC.RegisterConstant<ITranslationService>(translation);
            IoC.RegisterConstant<IAlertService>(alerts);
            IoC.RegisterConstant<IMessageService>(messages);
            IoC.RegisterConstant<IAppDetails>(appDetails);
            IoC.RegisterConstant<IViewRefresh>(new ViewRefresh(messages));
            IoC.RegisterConstant<INavigationService>(navigation);
            IoC.RegisterConstant<IServicePack>(new ServicePack());
            IoC.RegisterConstant<IDeviceMetadataService>(new DeviceMetadataService(appDetails));
            IoC.RegisterConstant<IExceptionHandler>(new ExceptionHandler());
            IoC.RegisterConstant<IFieldRightsService>(new FieldRightsService());
            IoC.RegisterConstant<IPdfDocumentService>(new PdfDocumentService());
            IoC.RegisterConstant<ICachingService>(new CoreServices.CachingService.CachingService());
            IoC.RegisterConstant<IClipboard>(new Clipboard());
            IoC.RegisterConstant<IConnectionService>(connection);
            IoC.RegisterConstant<CoreServices.INetworkStatus>(connection);
            IoC.RegisterConstant<VelvoNia.Common.INetworkStatus>(connection);
            IoC.RegisterConstant<ISecureStorageService>(secureStorage);
            IoC.RegisterConstant<ISecureStorage>(secureStorage);
            IoC.RegisterConstant<IProjectConfigurationFetcher>(new ProjectConfigurationFetcher(new CurrentServerInstance(), new ApplicationInfo(appDetails), new NormalHttpClient(), connection));
            RegisterDeviceServices();
            var biometricEssentials = new BiometricEssentials(IoC.ServicePack);
            IoC.RegisterConstant<IBiometricAuthenticationEssentials>(biometricEssentials);
            IoC.RegisterConstant<IBiometricAuthenticationService>(new BiometricAuthenticationService(IoC.Get<IFingerprint>(), biometricEssentials, biometricEssentials, new GetSystemTicks(), secureStorage));
            Resources.MergedDictionaries.Add(new BioAuthResources(new ResourceService()));
            IPhotoService photoService = new PhotoService();
            IoC.RegisterConstant(photoService);
            ISSoAuthorization ssoAuthorization = new SsoAuthorization();
            IoC.RegisterConstant(ssoAuthorization);
            var businessLogic = new BusinessLogic(photoService, connection, ssoAuthorization, false);
            IoC.RegisterConstant<IBusinessLogic>(businessLogic);
            BaseController.BusinessLogic = businessLogic;

            BusinessLogic.AppVersion = appDetails.GetReleaseVersion();
            ConfigurableSettings.SupportedBackend = SupportedBackends.Quality;
            AppCenterUtils.SetupCrashAttachment();

            BaseController.ShowProjectsPageAsync = withBackButton => navigation.GoToPickProjectAsync(withBackButton ? PageType.WithBackButton : PageType.WithHamburgerButton);
            BaseController.ShowStartPageAsync = (formId, _) => navigation.GoToStartPage();
            BaseController.PopPage = () => navigation.PopPageAsync();
            BaseController.RestartUI = () => _ = navigation.StartUIFlowAsync();
            BaseController.ShowYesNoSelector = alerts.ShowYesNoSelector;
            BaseController.ShowInfoAlert = alerts.ShowInfoAlert;
            BaseController.ShowInfoAlertLocalised = alerts.ShowLocalisedInfoAlert;
            BaseController.GetTranslation = translation.Localize;
            BaseController.ShowProgressBarPageAsync = (text, _) => navigation.ShowProgressBarPage(text);
            BaseController.HideProgressBarPageAsync = navigation.HideProgressBarPage;
            BaseController.SidebarVisibility = visible => (visible ? (Action)navigation.EnableMasterDetailPage : navigation.DisableMasterDetailPage)();
            navigation.AssignDocumentDelegates();
            NavigationService.AssignCheckDelegates();

            new MainController(alerts);
            StartAsync(businessLogic, navigation);
        }

        private static async void StartAsync(BusinessLogic businessLogic, NavigationService navigation)
        {
            await businessLogic.PerformMigration();
            await businessLogic.RecoverIfFailedRefresh();
            if (await new PrivacyPolicySettings(new StatisticCenter()).GetStatusAsync() == PrivacyPolicyStatus.Agree)
            {
                new StatisticCenter().Enable();
            }
            await navigation.StartUIFlowAsync();
            await IoC.Get<IBiometricAuthenticationService>().HandleAuthenticationAsync();
        }

        /// <summary>
        /// Keeps the packages' assemblies, where the platform's device services are looked for first.
        /// </summary>
        public static void EnsureAssembliesAreLoaded(List<IPackage> packages)
        {
            PackageAssemblies.AddRange(packages.Select(package => package.GetType().Assembly).Except(PackageAssemblies));
        }

        protected override void OnSleep()
        {
            IoC.Get<IBiometricAuthenticationService>().NotifyAppDidEnterBackgroundAsync();
        }

        protected override void OnResume()
        {
            IoC.Get<IBiometricAuthenticationService>().HandleAuthenticationAsync();
        }

        private static void RegisterDeviceServices()
        {
            var types = PackageAssemblies.Concat(AppDomain.CurrentDomain.GetAssemblies()).Where(assembly => !assembly.IsDynamic).Distinct()
                .SelectMany(assembly => assembly.GetExportedTypes())
                .Where(type => type.IsClass && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                .ToList();
            foreach (var service in DeviceServices)
            {
                var type = types.FirstOrDefault(service.IsAssignableFrom);
                if (type != null)
                {
                    Locator.CurrentMutable.RegisterConstant(Activator.CreateInstance(type), service);
                }
            }
        }
    }
}
