using System;
using System.Threading.Tasks;
using System.Windows.Input;
using CoreServices.Interfaces;
using VelvoNia.Common;

namespace CoreServices.Base
{
    /// <summary>
    /// The page view-model base of CoreServices: VelvoNia.Xamarin's BasePageViewModel with the app's
    /// services (from the IServicePack) and its page components (navigation bar, activity indicator,
    /// progress bar, bottom toolbar, dialog).
    /// </summary>
    public abstract class BasePageViewModel : VelvoNia.Xamarin.BaseViewModels.BasePageViewModel
    {
        protected BasePageViewModel(IServicePack servicePack) : base(servicePack)
        {
            BusinessLogic = servicePack.BusinessLogic;
            AlertService = servicePack.AlertService;
            TranslationService = servicePack.TranslationService;
            NavigationService = servicePack.NavigationService;
            MessageService = servicePack.MessageService;
            AppDetailService = servicePack.AppDetails;
            CachingService = servicePack.CachingService;
            ViewRefresh = servicePack.ViewRefresh;
            ThreadService = servicePack.Device;
            ActivityIndicator = new ActivityIndicatorViewModel(TranslationService);
            ProgressBar = new ProgressBarViewModel(TranslationService);
            BackButtonPressed = new SequentialCommand(() => NavigationService.PopPageAsync(true), name: "Back button");
        }

        protected IBusinessLogic BusinessLogic { get; }

        protected IAlertService AlertService { get; }

        protected ITranslationService TranslationService { get; }

        protected INavigationService NavigationService { get; }

        protected IMessageService MessageService { get; }

        protected IAppDetails AppDetailService { get; }

        protected ICachingService CachingService { get; }

        protected IViewRefresh ViewRefresh { get; }

        protected IDeviceService ThreadService { get; }

        public NavigationBarViewModel NavigationBar
        {
            get => GetValue<NavigationBarViewModel>();
            set => SetValue(value);
        }

        public ActivityIndicatorViewModel ActivityIndicator
        {
            get => GetValue<ActivityIndicatorViewModel>();
            set => SetValue(value);
        }

        public ProgressBarViewModel ProgressBar
        {
            get => GetValue<ProgressBarViewModel>();
            set => SetValue(value);
        }

        public BaseComponentViewModel BottomToolBar
        {
            get => GetValue<BaseComponentViewModel>();
            set => SetValue(value);
        }

        public DialogViewModel Dialog
        {
            get => GetValue<DialogViewModel>();
            set => SetValue(value);
        }

        public ICommand BackButtonPressed
        {
            get => GetValue<ICommand>();
            set => SetValue(value);
        }

        /// <summary>
        /// Given whether the base already handles the hardware back press; returns whether the page
        /// handles it (true: the page stays).
        /// </summary>
        public Func<bool, Task<bool>> OnHardwareButtonPressedAsync { get; set; }

        public override void Initialize()
        {
            base.Initialize();
            InitializeBottomDialog();
        }

        protected virtual void InitializeBottomDialog()
        {
        }

        public virtual void OnAppearing()
        {
        }

        public virtual async Task<bool> OnHardwareBackButtonPressedAsync()
        {
            var handled = OnBackButtonPressed();
            return OnHardwareButtonPressedAsync == null ? handled : await OnHardwareButtonPressedAsync(handled);
        }

        public async Task HandleException(Exception exception)
        {
            Logger.Error("Page error", exception);
            ActivityIndicator?.HideIfVisible();
            await AlertService.ShowClipboardSelectorLocalised("error", "clipboardMessage", exception.Message + exception.StackTrace);
        }
    }
}
