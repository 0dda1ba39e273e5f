/*
 * Puts a static facade over the Splat service locator. Register stores a factory that Splat calls
 * to produce the service, while RegisterConstant stores one object under typeof(T). Get resolves
 * from Locator.Current. Any exception is logged and rethrown as ServiceNotInitializedException, so
 * callers handle one exception type. The named properties are shortcuts that call Get on every
 * access.
 */
using System;
using CoreServices.Base.IoC.Interfaces;
using CoreServices.Interfaces;
using Splat;
using VelvoNia.Common;

namespace CoreServices
{
    /// <summary>
    /// Inverse of control framework.
    /// Using this method we can register singleton and instance objects in whole app.
    /// </summary>
    public static class IoC
    {
        /// <summary>
        /// Nothing is cached in this class, so a service registered with a factory may yield a new
        /// object on each property read.
        /// </summary>
        public static ISleepMode SleepModeService => Get<ISleepMode>();

        public static IAlertService AlertService => Get<IAlertService>();

        public static INavigationService NavigationService => Get<INavigationService>();

        public static ITranslationService TranslationService => Get<ITranslationService>();

        public static IBusinessLogic BusinessLogic => Get<IBusinessLogic>();

        public static IMessageService MessageService => Get<IMessageService>();

        public static IAppDetails AppDetailService => Get<IAppDetails>();

        public static IViewRefresh ViewRefresh => Get<IViewRefresh>();

        public static IServicePack ServicePack => Get<IServicePack>();

        public static IDeviceService Device => Get<IDeviceService>();

        public static IDeviceMetadataService DeviceMetadataService => Get<IDeviceMetadataService>();

        public static IStorageService StorageService => Get<IStorageService>();

        public static IExceptionHandler ExceptionHandler => Get<IExceptionHandler>();

        public static IPhotoService PhotoService => Get<IPhotoService>();

        public static IPdfDocumentService PdfDocumentService => Get<IPdfDocumentService>();

        public static IFieldRightsService FieldRightsService { get => Get<IFieldRightsService>(); }

        public static ICachingService CachingService { get => Get<ICachingService>(); }

        public static void Register<T>(Func<T> factoryMethod)
        {
            Locator.CurrentMutable.Register(factoryMethod);
        }

        public static void RegisterConstant<T>(T obj)
        {
            Locator.CurrentMutable.RegisterConstant(obj, typeof(T));
        }

        public static T Get<T>()
        {
            try
            {
                return Locator.Current.GetService<T>();
            }
            catch(Exception e)
            {
                // The original exception becomes the inner exception of the rethrown one, so its
                // details stay available to callers.
                Logger.Error($"Error while resolving service for: '{typeof(T).Name}'", e);
                //this is important to not go further, logger won't survive but its not crucial for app to start (eg. analytics)
                throw new ServiceNotInitializedException($"Error while resolving service for: '{typeof(T).Name}'", e);
            }

        }
    }
}
