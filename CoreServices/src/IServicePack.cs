/*
 * Bundles the app's shared services into one object for pages and extends the base page services
 * interface. DeviceMetadataService is the only settable member; every other service is get-only.
 */
using CoreServices.Interfaces;

namespace CoreServices
{
    public interface IServicePack : VelvoNia.Xamarin.BaseViews.IBasePageServices
    {
        IBusinessLogic BusinessLogic { get; }

        IAlertService AlertService { get; }

        ITranslationService TranslationService { get; }

        INavigationService NavigationService { get; }

        IMessageService MessageService { get; }

        IAppDetails AppDetails { get; }

        IViewRefresh ViewRefresh { get; }

        IDeviceService Device { get; }

        IDeviceMetadataService DeviceMetadataService { get; set; }

        ISleepMode SleepMode { get; }

        IExceptionHandler ExceptionHandler { get; }

        ICachingService CachingService { get; }
    }
}
