/*
 * Shows a project's document forms as a choosable list and downloads the project for the chosen
 * forms. The constructor starts FillList and exposes it as Initialization; FillList loads the
 * project into _projectEntity and fills Items, and the download command later relies on that
 * entity. Tapping a row toggles its Choose flag; DownloadProjectInformation needs at least one
 * chosen row, downloads, makes the first chosen form current and returns to the start page.
 * Cancellation and errors are reported, then the progress bar, navigation bar and REST
 * cancellation source are reset.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using CoreServices;
using CoreServices.Base;
using CoreServices.Base.Components.ToolBar;
using CoreServices.Interfaces.Exception;
using CoreServices.PersistentSettings;
using CoreServices.QueryManager.Models;
using CoreServices.RestServices;
using CoreServices.StorageService.Models;
using Newtonsoft.Json;
using Logger = VelvoNia.Common.Logger;

namespace LocalServices.VMs.Pages
{
    [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
    public partial class DocumentTypePageViewModel : BasePickListViewModel<IconPickerViewModel>, IAsyncInitialization
    {
        private readonly string _projectID;
        private readonly IDeviceService _deviceServie;
        /// <summary>
        /// Set only by FillList, and read by DownloadProjectInformation when it tracks the project
        /// name, so a download assumes the list loaded without error.
        /// </summary>
        private ProjectEntity _projectEntity;

        public Task Initialization { get; }
        public bool InitializationError { get; } = false;

        public ICommand BackCommand { get; protected set; }
        public ICommand DownloadCommand { get; protected set; }

        public DocumentTypePageViewModel(string projectEntityID, IServicePack servicePack) : base(CollectionMode.Normal, servicePack)
        {
            // Initialize runs before _projectID and _deviceServie are assigned, so anything it
            // triggers cannot use those two fields yet.
            Initialize();

            _projectID = projectEntityID;
            _deviceServie = servicePack.Device;

            OnHardwareButtonPressedAsync += OnHardwareBackButtonPressedAsync;
            ActivityIndicator.ShowLocalised("waitProjectDownloading");
            // FillList is started but not awaited here; callers await Initialization. On failure
            // FillList shows an error and pops the page itself.
            Initialization = FillList();
        }

        protected override void InitializeCommands()
        {
            BackCommand = new SequentialCommand(BackButton, CommandMode.RunOneAtTheTime, name: "Back button");
            DownloadCommand = new SequentialCommand(DownloadProjectInformation, CommandMode.RunOneAtTheTime, name: "Download project info");
            TappedCommand = new SequentialCommand(ItemTapped, CommandMode.RunOneAtTheTime, name: "Document form selected for download");
        }

        protected override void InitializeNavigationBar()
        {
            var backIcon = new ToolBarViewModel().AddIcon(TpIcons.AngleLeft, BackCommand, "BackDocumentTypePageTest", FontAwesomeStyle.Solid, TpColors.Red);
            var downloadIcon = new ToolBarViewModel().AddIcon(TpIcons.Download, DownloadCommand, "DownloadDocumentTypePageTest", FontAwesomeStyle.Solid, TpColors.Red);
            NavigationBar = new NavigationBarViewModel()
            {
                Title = TranslationService.Localize("DocumentTypeList"),
                LeftToolBar = backIcon,
                RightToolBar = downloadIcon
            };
            NavigationBar.Show();
        }

        protected override void InitializeUpperToolBar()
        {
            return;
        }

        protected override void InitializeBottomToolBar()
        {
            return;
        }

        private async Task FillList()
        {
            try
            {
                _projectEntity = await BusinessLogic.GetProject(_projectID);

                // Drawing forms are dropped here, and forms already fully downloaded are dropped
                // in the loop below, so only forms still to be fetched are offered.
                var documentForms = (await BusinessLogic.GetDocumentFormDefForProject(_projectEntity))
                    .Where(df => !df.IsDrawingForm());

                Items.Clear();
                // Rows are sorted by Name, which also decides the current form in
                // DownloadProjectInformation when several rows are chosen.
                foreach (var documentForm in documentForms.Where(form => !form.FullyDownloaded).OrderBy(key => key.Name))
                {
                    TranslationService.FillNonPersistentProperties(documentForm);

                    // Each row gets a chosen icon and an unchosen icon, and it starts chosen when
                    // the form is a favourite document type.
                    Items.Add(new IconPickerViewModel(ViewCellType.NormalIconPicker, new FontAwesomeIcon("\uF14A", FontAwesomeStyle.Regular), new FontAwesomeIcon("\uF0C8", FontAwesomeStyle.Regular), documentForm.GlobalID, documentForm.DisplayName, documentForm.Identification, TappedCommand) { Choose = documentForm.FavoriteDocumentType});
                }

                // An empty list only shows an info alert, and the page stays open.
                if (Items.IsEmpty())
                {
                    await AlertService.ShowLocalisedInfoAlert("auxiliaryTemplateError", "noDocumentFormsToDisplay", "ok");
                }

                ActivityIndicator.Hide();
            }
            catch (AuxiliaryTemplateException panex)
            {
                Logger.Error("Auxiliary Template Error", panex);
                await HandleException(panex);
                
                await NavigationService.PopPageAsync();
            }
            catch (ServerConfigurationException pexNotExists)
            {
                await HandleException(pexNotExists);

                await NavigationService.PopPageAsync();
            }
            catch (Exception ex)
            {
                Logger.Error("Some unexpected error:", ex);

                // UpgradeRequiredException is caught here and given its own message key; any other
                // unexpected error is reported as a misconfigured project.
                var errorMessage = ex is UpgradeRequiredException ? "appUpgradeRequired" : "projectNotProperlyConfigured";
                // The message and stack trace are passed together, so the user can copy the full
                // error text.
                await AlertService.ShowClipboardSelectorLocalised("unexpectedError", errorMessage, ex.Message + ex.StackTrace);
                await BusinessLogic.RecoverIfFailedRefresh();

                await NavigationService.PopPageAsync();
            }
        }

        private void ItemTapped(object viewModel)
        {
            // Arguments that are not a ChoosableViewModel are ignored.
            if (viewModel is ChoosableViewModel item)
            {
                item.Choose = !item.Choose;
            }
        }

        private async Task DownloadProjectInformation()
        {
            // Stops before any download or progress UI when no row is chosen.
            if (Items.NotAny(docType => docType.Choose))
            {
                await AlertService.ShowLocalisedInfoAlert("error", "documentTypeRequired", "ok");
                return;
            }

            var connectionType = IoC.Get<INetworkStatus>().ConnectionType();
            // Logs the connection type before the try, so it is recorded even if the download
            // fails.
            AppCenterUtils.TrackEventWithParameters("Connection", ("Type", connectionType));
            try
            {
                ProgressBar.ShowLocalised("waitProjectDownloading");
                var cancellationTokenSource = _deviceServie.CancellationTokenSource;
                // Ties the progress bar to the device's cancellation token, so cancelling from the
                // progress bar stops the download.
                ProgressBar.LinkCancellationToken(cancellationTokenSource.Token);
                NavigationBar.Hide();

                await DownloadProjectContentDeep();
                // Only the first chosen row in list order becomes the current document form.
                await Settings.SetCurrentDocumentFormAndProject(Items.First(doc => doc.Choose).Id, BusinessLogic, TranslationService);
                
                // The empty progress page covers the recommender update, and is hidden before the
                // navigation stack is popped to the root.
                await NavigationService.ShowProgressBarPage("");
                await BusinessLogic.GetFilterCriteriaRecommender().NotifyDocumentFormChanged();
                await NavigationService.HideProgressBarPage();
                await NavigationService.PopPageToRootAsync();
                await NavigationService.GoToStartPage();

                var oldProjectId = await Settings.Get(SettingsDefinitions.current_project);
                if (_projectEntity.GlobalID.Is(oldProjectId))
                {
                    var projectInformationString = await Settings.Get(SettingsDefinitions.current_server);
                    // current_server holds a JSON Server, and its niceName is sent with the
                    // project event.
                    var projectInformation = JsonConvert.DeserializeObject<Server>(projectInformationString);
                    AppCenterUtils.TrackEventWithParameters("Project", ("Name", _projectEntity.Name), ("Instance", projectInformation.niceName));
                }

                if (oldProjectId.IsNotNullOrEmpty() && _projectEntity.GlobalID.Is(oldProjectId))
                {
                    AppCenterUtils.TrackEvent("Change project");
                }
            }
            catch (OperationCanceledException ocex)
            {
                Logger.Error("Project Download operation was cancelled", ocex);
                // A cancellation shows an alert only when the device power button requested it;
                // other cancellations are just logged.
                if (_deviceServie.DevicePowerButtonCancellationTokenSource.IsCancellationRequested)
                {
                    await HandleCanceledDownload();
                }
            }
            catch (NoInternetException niex)
            {
                Logger.Error("No internet acces during Project download", niex);
                await AlertService.ShowLocalisedInfoAlert("alert", "serverFetchErrorCantProceed", "ok");
            }
            catch (Exception ex)
            {
                Logger.Error("Error during documentForm download", ex);
                // Errors raised while the power button cancellation is pending are treated as a
                // cancelled download, not as failures.
                if (_deviceServie.DevicePowerButtonCancellationTokenSource.IsCancellationRequested)
                {
                    await HandleCanceledDownload();
                }
                else
                {
                    await HandleException(ex);
                }
            }

            // Runs after success or any caught exception, so the REST service gets a new token
            // source and the page's bars come back.
            RestService.CancellationTokenSource = new CancellationTokenSource();
            ProgressBar.Hide();
            NavigationBar.Show();
            MessageService.Send(IoCMessageCodes.RefreshSideBar);
        }

        private async Task HandleCanceledDownload()
        {
            await AlertService.ShowLocalisedInfoAlert("downloadCanceled", "projectDownloadCancel", "ok");
            // New tokens are made after the alert, so the already cancelled power button token
            // does not cancel the next download.
            _deviceServie.RefreshCancellationTokens();
        }
        
        public async Task<bool> OnHardwareBackButtonPressedAsync(bool baseResult)
        {
            // baseResult is false when the base did not handle the press, and the page is then
            // popped. True is returned in both cases, so the press always counts as handled.
            if (!baseResult)
            {
                await BackButton();
            }

            return true;
        }

        private async Task BackButton()
        {
            await NavigationService.PopPageAsync();
        }
    }
}
