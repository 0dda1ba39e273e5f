using CoreServices;
using CoreServices.Interfaces;

namespace Quality.Services
{
    /// <summary>
    /// The shared services as registered in IoC when a view model asks for them, so the pack can be
    /// registered before the services it hands on (the business logic comes with the first
    /// controller).
    /// </summary>
    public class ServicePack : IServicePack
    {
        private IDeviceMetadataService _deviceMetadataService;

        public IBusinessLogic BusinessLogic => IoC.BusinessLogic;

        public IAlertService AlertService => IoC.AlertService;

        public ITranslationService TranslationService => IoC.TranslationService;

        public INavigationService NavigationService => IoC.NavigationService;

        public IMessageService MessageService => IoC.MessageService;

        public IAppDetails AppDetails => IoC.AppDetailService;

        public IViewRefresh ViewRefresh => IoC.ViewRefresh;

        public IDeviceService Device => IoC.Device;

        public IDeviceMetadataService DeviceMetadataService
        {
            get => _deviceMetadataService ?? IoC.DeviceMetadataService;
            set => _deviceMetadataService = value;
        }

        public ISleepMode SleepMode => IoC.SleepModeService;

        public IExceptionHandler ExceptionHandler => IoC.ExceptionHandler;

        public ICachingService CachingService => IoC.CachingService;
    }
}
