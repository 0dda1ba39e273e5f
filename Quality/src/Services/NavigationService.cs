using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.Base;
using CoreServices.Controllers;
using CoreServices.Interfaces;
using CoreServices.Interfaces.Exception;
using CoreServices.StorageService.Models;
using CoreServices.Utils;
using LocalServices.VMs.Pages;
using VelvoNia.BioAuthenticationPage.Abstractions;
using Xamarin.Forms;

namespace Quality.Services
{
    /// <summary>
    /// The side menu (a FlyoutPage) and the page stack of its detail. A view model's page is found by
    /// name: XxxViewModel, XxxVM, XxxPageViewModel or XxxPageVM is shown by Quality.Views.XxxPage(object vm).
    /// </summary>
    public partial class NavigationService : INavigationService
    {
        private static readonly string[] ViewModelSuffixes = { "PageViewModel", "PageVM", "ViewModel", "VM" };
        private MessageStrategy _progress;

        private static IServicePack Pack => IoC.ServicePack;

        private static FlyoutPage Flyout => (FlyoutPage)Application.Current.MainPage;

        private static INavigation Navigation => Flyout.Detail.Navigation;

        public bool IsMasterDetailPageVisible => Flyout.IsPresented;

        /// <summary>
        /// The page that shows the view model, by the naming convention.
        /// </summary>
        public static Page CreatePage(object viewModel)
        {
            var name = viewModel.GetType().Name;
            var suffix = ViewModelSuffixes.First(name.EndsWith);
            var pageType = typeof(NavigationService).Assembly.GetType("Quality.Views." + name.Substring(0, name.Length - suffix.Length) + "Page", true);
            return (Page)Activator.CreateInstance(pageType, viewModel);
        }

        public void OpenMasterDetailPage() => Flyout.IsPresented = true;

        public void ShowMasterDetailPage() => Flyout.IsPresented = true;

        public void HideMasterDetailPage() => Flyout.IsPresented = false;

        public void EnableMasterDetailPage() => Flyout.IsGestureEnabled = true;

        public void DisableMasterDetailPage() => Flyout.IsGestureEnabled = false;

        public Task PopPageToRootAsync() => Navigation.PopToRootAsync();

        public Task PopPageAsync(bool animate = true) => Navigation.PopAsync(animate);

        public async Task PopPageAsync(uint numberOfPagesToPop)
        {
            for (var i = 0; i < numberOfPagesToPop; i++)
            {
                await Navigation.PopAsync();
            }
        }


        public Task GoToAcknowledgementsPageAsync() => Push(new AcknowledgementsPageVM(Pack));

        public Task GoToLicensePageAsync(string resourceId) => Push(new LicensePageVM(Pack, LicenseResources.Read(resourceId)));

        public Task GoToPickServerInstance() => Push(new ServerListPageViewModel(Pack));

        public Task GoToStartPage() => SetRoot(new LocalServices.StartPageViewModel(Pack));

        public Task GoToManageProjectsAsync() => Push(new ManageProjectsPageViewModel(Pack));

        public bool IsManageProjectPageOnTop() => Navigation.NavigationStack.LastOrDefault()?.BindingContext is ManageProjectsPageViewModel;

        public Task GoToPickProjectAsync(PageType type)
        {
            var viewModel = new ProjectPageViewModel(type, Pack);
            return type == PageType.WithBackButton ? Push(viewModel) : SetRoot(viewModel);
        }

        public Task GoToPickProjectDocumentTypesAsync(string projectID) => Push(new DocumentTypePageViewModel(projectID, Pack));

        public Task GoToSettingsPageAsync() => Push(new SettingsPageVM(Pack, IoC.Get<IBiometricAuthenticationService>()));

        public Task GoToAuthPageAsync()
        {
            HideMasterDetailPage();
            return Flyout.Navigation.PushModalAsync(BiometricEssentials.CreateAuthPage());
        }

        public string PeekPageName() => (Flyout.Navigation.ModalStack.LastOrDefault() ?? Navigation.NavigationStack.LastOrDefault())?.GetType().Name;

        /// <summary>
        /// A progress page with the text until HideProgressBarPage.
        /// </summary>
        public Task ShowProgressBarPage(string message)
        {
            _progress = new MessageStrategy(message);
            return ShowProgressBarPage(_progress);
        }

        public Task HideProgressBarPage() => _progress.Done();

        public Task ShowProgressBarPage(IDownloadStrategy downloadStrategy) => Push(new ProgressBarPageViewModel(downloadStrategy, Pack));

        /// <summary>
        /// A new side menu and page stack, then the start: the start page when signed in, else the
        /// login page after the server list is fetched.
        /// </summary>
        public async Task StartUIFlowAsync()
        {
            var controller = new MainController(Pack.AlertService);
            if (Application.Current.MainPage is FlyoutPage old)
            {
                // The old side menu's finalizer would unsubscribe the new one from RefreshSideBar.
                GC.SuppressFinalize(old.Flyout.BindingContext);
            }
            Application.Current.MainPage = new FlyoutPage
            {
                Flyout = new Views.MasterPage(new MasterPageViewModel(Pack, IoC.Get<ISSoAuthorization>(), IoC.Get<ISecureStorageService>())) { Title = "Menu" },
                Detail = new NavigationPage(),
            };
            try
            {
                if (await controller.StartUIFlow() == UserState.New)
                {
                    await SetRoot(new LoginPageViewModel(Pack, IoC.Get<ISSoAuthorization>(), IoC.Get<ISecureStorageService>(), new LoginPageController(Pack.AlertService)));
                }
            }
            catch (DownloadApiPointsException)
            {
            }
        }

        public Task GoToAboutPageAsync() => Push(new AboutPageVM(Pack));

        private Task Push(object viewModel)
        {
            HideMasterDetailPage();
            return Navigation.PushAsync(CreatePage(viewModel));
        }

        /// <summary>
        /// Starts the detail's stack anew with the view model's page.
        /// </summary>
        private Task SetRoot(object viewModel)
        {
            HideMasterDetailPage();
            Flyout.IsGestureEnabled = !(viewModel is LoginPageViewModel);
            Flyout.Detail = new NavigationPage(CreatePage(viewModel));
            return Task.CompletedTask;
        }

        private static Task NotAvailable(string page) => Pack.AlertService.ShowInfoAlert(page, "This page is not available in this version.", "OK");

        /// <summary>
        /// The progress page's download for ShowProgressBarPage(message): done when the page is hidden.
        /// </summary>
        private class MessageStrategy : IDownloadStrategy
        {
            private readonly TaskCompletionSource<bool> _done = new TaskCompletionSource<bool>();

            public MessageStrategy(string message)
            {
                ProgressText = message;
            }

            public event Func<Task> OnDownloadDone;

            public string ProgressText { get; }

            public Task<bool> DownloadTask => _done.Task;

            public Task Download(CoreServices.IProgress progressBar) => _done.Task;

            public Task Done()
            {
                _done.TrySetResult(true);
                return OnDownloadDone?.Invoke() ?? Task.CompletedTask;
            }
        }
    }
}
