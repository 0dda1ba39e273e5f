/*
 * Backs the side menu: a toolbar title with the logged-in name, a version label, fixed menu
 * buttons, and a grouped list of favourite projects and their downloaded favourite document forms.
 * The constructor calls Initialize, subscribes to the RefreshSideBar message and starts
 * InitializeViewModel, exposing that first load as Initialization. InitializeViewModel reads
 * settings and business logic, rebuilds ProjectList and MenuButtons, then, under a static
 * semaphore, adds a manage-projects button when any project has downloaded content. The refresh,
 * form, drawing and log-out commands update settings, navigate, and often send RefreshSideBar so
 * the same rebuild runs again.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using IdentityModel.OidcClient.Browser;
using LocalServices.Strategies;
using CoreServices;
using CoreServices.Base;
using CoreServices.Base.Components.ToolBar;
using CoreServices.Interfaces;
using CoreServices.Interfaces.Exception;
using CoreServices.PersistentSettings;
using CoreServices.RestServices;
using CoreServices.StorageService.Models;
using CoreServices.Strategies;
using CoreServices.Utils;
using CoreServices.VMs.DocumentContent;
using VelvoNia.BioAuthenticationPage.Abstractions;
using Logger = VelvoNia.Common.Logger;

namespace LocalServices.VMs.Pages
{
    /// <summary>
    /// Implements IAsyncInitialization by handing out the task started in the constructor, so
    /// callers can await the first sidebar load.
    /// </summary>
    public class MasterPageViewModel : BasePageViewModel, IAsyncInitialization
    {
        private readonly IDeviceService _deviceService;

        /// <summary>
        /// SSO client whose LogoutAsync is raced against a timeout in the Sso branch of
        /// LogOutAsync.
        /// </summary>
        private readonly ISSoAuthorization _ssoAuthorization;
        /// <summary>
        /// Holds the refresh token and user password; LogOutAsync removes them on the paths that
        /// complete a logout.
        /// </summary>
        private readonly ISecureStorageService _secureStorageService;
        /// <summary>
        /// Taken from IoC rather than the constructor; the SSO logout postpones biometric prompts
        /// while logging out and re-enables them if logout does not succeed.
        /// </summary>
        private readonly IBiometricAuthenticationService _biometricAuthenticationService;

        /// <summary>
        /// Replaced with a new instance, not mutated, when the owner name changes, so the
        /// navigation bar is rebuilt to hold the new object.
        /// </summary>
        public ToolBarItemViewModel UserNameTitleButton
        {
            get { return GetValue<ToolBarItemViewModel>(nameof(UserNameTitleButton)); }
            set { SetValue(value, nameof(UserNameTitleButton)); }
        }
        /// <summary>
        /// Recomputed on every rebuild as the localised "version" label, ": " and the release
        /// version.
        /// </summary>
        public string AppVersion { get { return GetValue<string>(nameof(AppVersion)); } set { SetValue(value, nameof(AppVersion)); } }
        
        //needed for UI change on adding / deleting project
        public bool ProjectsDownloaded => ProjectList?.Items?.Any() ?? false;

        public ICommand ManageProjectCommand { get; protected set; }
        public ICommand SettingsCommand { get; protected set; }
        public ICommand AboutCommand { get; protected set; }
        public ICommand LogOutCommand { get; protected set; }
        public ICommand RefreshCommand { get; protected set; }
        public ICommand ChangeDocumentFormCommand { get; protected set; }
        public ICommand OpenDrawingCommand { get; protected set; }
        /// <summary>
        /// Each group's Id is a project GlobalID and each item's Id a document form GlobalID;
        /// FillList replaces the whole object.
        /// </summary>
        public PickListViewModel<GroupedViewModel<IconPickerViewModel>> ProjectList { get; protected set; }
        /// <summary>
        /// Rebuilt from scratch by PopulateMenuItems on every InitializeViewModel; the
        /// manage-projects entry may then be inserted at index 0.
        /// </summary>
        public PickListViewModel<IconPickerViewModel> MenuButtons { get; protected set; }

        public Task Initialization { get; }

        /// <summary>
        /// Constant false; FillList logs its own failures instead of reporting them here.
        /// </summary>
        public bool InitializationError => false;
        
        /// <summary>
        /// Static, so all instances share it; it serialises the check-then-insert of the
        /// manage-projects button when rebuilds overlap, such as the constructor load and a
        /// RefreshSideBar message.
        /// </summary>
        private static readonly SemaphoreSlim SidebarUpdateLock = new SemaphoreSlim(1, 1);

        public MasterPageViewModel(IServicePack servicePack, ISSoAuthorization ssoAuthorization, ISecureStorageService secureStorageService) : base(servicePack)
        {
            _deviceService = servicePack.Device;
            _ssoAuthorization = ssoAuthorization;
            _secureStorageService = secureStorageService;
            _biometricAuthenticationService = IoC.Get<IBiometricAuthenticationService>();

            // Starts with an empty title, so the first rebuild replaces it only when a non-empty
            // owner name is stored.
            UserNameTitleButton = new ToolBarItemViewModel
                {
                    Title = string.Empty
                };

            Initialize();

            // Every RefreshSideBar message reruns the full rebuild: owner title, version, project
            // list and menu buttons.
            MessageService.Subscribe(
                IoCMessageCodes.RefreshSideBar,
                async () => { await InitializeViewModel(); }
            );

            // Not awaited in the constructor; awaiting Initialization observes when the first load
            // finishes.
            Initialization = InitializeViewModel();
        }

        
        /// <summary>
        /// Drops the RefreshSideBar subscription when the instance is collected.
        /// </summary>
        ~MasterPageViewModel()
        {
            MessageService.Unsubscribe(IoCMessageCodes.RefreshSideBar);
        }
        
        /// <summary>
        /// The commands are captured by the menu and list entries built later, so they must exist
        /// before PopulateMenuItems and FillList run; handlers that take a parameter ignore any
        /// argument of an unexpected type.
        /// </summary>
        protected override void InitializeCommands()
        {
            ManageProjectCommand = new SequentialCommand(HandleManageProjectNavigation, name: "Manage projects button");
            SettingsCommand = new SequentialCommand(NavigationService.GoToSettingsPageAsync, name: "Settings button");
            AboutCommand = new SequentialCommand(NavigationService.GoToAboutPageAsync, name: "About button");
            LogOutCommand = new SequentialCommand(LogOutAsync, name: "Log out button");
            RefreshCommand = new SequentialCommand(RefreshProjectClickAsync, name: "Refresh project button");
            ChangeDocumentFormCommand = new SequentialCommand(ChangeDocumentFormAsync, name: "Document form selected");
            OpenDrawingCommand = new SequentialCommand(OpenDrawing, name: "Drawing form selected");
        }

        protected override void InitializeNavigationBar()
        {
            // The left toolbar captures the current UserNameTitleButton instance, which is why
            // InitializeViewModel calls this method again after replacing that button.
            NavigationBar = new NavigationBarViewModel
            {
                LeftToolBar = new ToolBarViewModel
                {
                    Items = new System.Collections.ObjectModel.ObservableCollection<ToolBarItemViewModel>(new[]
                    {
                        UserNameTitleButton
                    })
                }
            };

            NavigationBar.Show();

            // Raised explicitly so bindings pick up the newly built bar.
            OnPropertyChanged("NavigationBar");
        }

        /// <summary>
        /// These toolbar overrides add nothing for this page.
        /// </summary>
        protected override void InitializeUpperToolBar()
        {
        }

        protected override void InitializeBottomToolBar()
        {
        }

        private async Task InitializeViewModel()
        {
            // If logged user has changed, update the toolbar button
            var title = await GetCurrentOwnerNameAsync();
            // Example: the stored name is empty and the title is still empty, so the button and
            // bar stay as they are; after another user logs in, the title differs and both are
            // rebuilt.
            if (UserNameTitleButton.Title.IsNot(title))
            {
                UserNameTitleButton = new ToolBarItemViewModel
                {
                    Title = title
                };

                InitializeNavigationBar();
            }

            AppVersion = this.TranslationService.Localize("version") + ": " + AppDetailService.GetReleaseVersion();

            // ConfigureAwait(true) resumes on the captured context, so the later menu changes run
            // there.
            await FillList().ConfigureAwait(true);

            // Always yields the About, Settings and Log out entries in that order; the
            // manage-projects check below sees whatever list MenuButtons holds once the lock is
            // taken.
            PopulateMenuItems();

            try
            {
                await SidebarUpdateLock.WaitAsync();
                // Add button "Manage Projects" only if any projects are downloaded and the button is not already there (when saving changes)
                if (!MenuButtons.Items.Any(item => item.DisplayName.Is(TranslationService.Localize("projectsManager"))))
                {
                    // Uses ContentDownloaded on any project, a different test from FillList's
                    // favourite and fully-downloaded filter, so the button can appear while
                    // ProjectList has no groups.
                    if (await UserHasDownloadedProjects().ConfigureAwait(true))
                    {
                        // Index 0 places the entry above About.
                        MenuButtons.Items.Insert(0, new IconPickerViewModel(
                            ViewCellType.NormalIconPicker,
                            new FontAwesomeIcon("\uF303", FontAwesomeStyle.Solid),
                            "",
                            this.TranslationService.Localize("projectsManager"),
                            ManageProjectCommand
                        ));
                    }
                }
            }
            finally
            {
                SidebarUpdateLock.Release();
            }
        }

        /// <summary>
        /// Replaces MenuButtons with a new object each time, then raises the change itself.
        /// </summary>
        private void PopulateMenuItems()
        {
            MenuButtons = new PickListViewModel<IconPickerViewModel>(CollectionMode.Normal)
            {
                Items = new System.Collections.ObjectModel.ObservableCollection<IconPickerViewModel>
                {
                    new IconPickerViewModel(
                        ViewCellType.NormalIconPicker,
                        new FontAwesomeIcon("\uF059", FontAwesomeStyle.Regular),
                        "",
                        this.TranslationService.Localize("about"),
                        AboutCommand
                    ),
                    new IconPickerViewModel(
                        ViewCellType.NormalIconPicker,
                        new FontAwesomeIcon("\uF013", FontAwesomeStyle.Solid),
                        "",
                        this.TranslationService.Localize("settings"),
                        SettingsCommand
                    ),
                    new IconPickerViewModel(
                        ViewCellType.NormalIconPicker,
                        new FontAwesomeIcon("\uF2F5", FontAwesomeStyle.Solid),
                        "",
                        this.TranslationService.Localize("logOut"),
                        LogOutCommand
                    )
                }
            };

            OnPropertyChanged("MenuButtons");
        }


        /// <summary>
        /// Returns the stored logged-in name, or an empty string when it is missing, empty, or
        /// reading it throws, so callers never receive null.
        /// </summary>
        public async Task<string> GetCurrentOwnerNameAsync()
        {
            try
            {
                var loggedName = await Settings.Get(SettingsDefinitions.current_logged_name);

                return loggedName.IsNullOrEmpty() ? string.Empty : loggedName;
            }
            catch (Exception e)
            {
                Logger.Error("GetCurrentOwnerName", e);
            }

            return string.Empty;
        }

        /// <summary>
        /// Fills the list. CALL UI CHANGES ON Device.BeginInvokeOnMainThread();
        /// </summary>
        private async Task FillList()
        {
            // Builds into a local list and publishes it only at the end, so if any step throws,
            // ProjectList keeps its previous value.
            try
            {
                var projectList = new PickListViewModel<GroupedViewModel<IconPickerViewModel>>(CollectionMode.Groups);
                var projects = await BusinessLogic.GetAllProjectsAsync();
                var fontService = IoC.Get<IFontService>();
                // Form and project GlobalIDs from settings, used to mark the chosen entry and to
                // order the groups.
                var currentDocumentForm = await Settings.Get(SettingsDefinitions.current_documentform);
                var currentProject = await Settings.Get(SettingsDefinitions.current_project);

                foreach (var project in projects)
                {
                    this.TranslationService.FillNonPersistentProperties(project);

                    var docFormDefinitions = await BusinessLogic.GetDocumentFormDefForProject(project);

                    // A project gets a group only if it is a favourite and has at least one fully
                    // downloaded favourite form that is not the drawing form; a drawing form alone
                    // does not qualify.
                    if (project.FavoriteProject && docFormDefinitions.Any(form => form.FullyDownloaded && form.FavoriteDocumentType && !form.IsDrawingForm()))
                    {
                        var group = new GroupedViewModel<IconPickerViewModel>(Theme.Dark)
                        {
                            Header = project.DisplayName,
                            Id = project.GlobalID,
                            ButtonText = "\uF2F1",
                            ButtonFontFamily = fontService.GetFontName(FontAwesomeStyle.Solid),
                            TapOnButtonCommand = RefreshCommand
                        };

                        // Unlike the check above, this keeps the drawing form among the entries.
                        var documentForms = docFormDefinitions.Where(form => form.FullyDownloaded && form.FavoriteDocumentType).ToList();
                        var drawingForm = documentForms.FirstOrDefault(form => form.IsDrawingForm());

                        // Places the drawing form first; for example [A, Drawing, B] becomes
                        // [Drawing, A, B].
                        var sortedDocumentForms = documentForms.MoveToFirstIndex(drawingForm).ToList();
                        // Finds the current form only among this project's forms, so for other
                        // projects currentDoc is null.
                        var currentDoc = documentForms.FirstOrDefault(doc => doc.GlobalID.Is(currentDocumentForm));

                        // The drawing entry is dropped only when the current form belongs to this
                        // project and has no drawings; other groups keep it.
                        if (currentDoc != null && !currentDoc.HasDrawings)
                        {
                            sortedDocumentForms.Remove(drawingForm);
                        }

                        foreach (var dfe in sortedDocumentForms)
                        {
                            this.TranslationService.FillNonPersistentProperties(dfe);
                            
                            var isDrawingForm = dfe.IsDrawingForm();
                            var selectedIcon = isDrawingForm
                                ? new FontAwesomeIcon("\uF3C5", FontAwesomeStyle.Solid)
                                : new FontAwesomeIcon("\uF138", FontAwesomeStyle.Solid);
                            var displayName = isDrawingForm
                                ? this.TranslationService.Localize("DrawingLocalisation")
                                : dfe.DisplayName;
                            // Drawing entries open the drawing page; others switch the current
                            // document form.
                            var formCommand = isDrawingForm ? OpenDrawingCommand : ChangeDocumentFormCommand;
                            var choose = dfe.GlobalID.Is(currentDocumentForm);

                            // Choose marks only the current form, while Payload is true for the
                            // current form and for every drawing entry.
                            group.Add(new IconPickerViewModel(
                                ViewCellType.NormalIconPicker,
                                selectedIcon,
                                new FontAwesomeIcon("\uF368", FontAwesomeStyle.Brands),
                                dfe.GlobalID,
                                displayName,
                                formCommand
                            ) { Choose = choose, Payload = isDrawingForm || choose });
                        }

                        projectList.Items.Add(group);
                    }
                }

                // Sorts groups by header, then moves the current project to the top: [B, A, C]
                // with C current becomes [A, B, C], then [C, A, B].
                projectList.Items.Sort(key => key.Header);

                // If a project is current, move it to the top of the list
                var selectedProject = projectList.Items.FirstOrDefault(project => project.Id.Is(currentProject));
                projectList.Items.MoveToFirstIndex(selectedProject);

                ProjectList = projectList;
                OnPropertyChanged("ProjectList");
                // ProjectsDownloaded is computed from ProjectList, so it is raised together with
                // it.
                OnPropertyChanged("ProjectsDownloaded");
            }
            catch (Exception ex)
            {
                Logger.Error($"Error occurred while filling list: ", ex);
            }
        }

        public async Task<bool> UserHasDownloadedProjects()
        {
            var projects = await BusinessLogic.GetAllProjectsAsync();
            return projects.Any(proj => proj.ContentDownloaded);
        }

        /// <summary>
        /// Toggles: if the manage-projects page is already on top, it just hides the menu;
        /// otherwise it navigates there.
        /// </summary>
        private void HandleManageProjectNavigation()
        {
            if (NavigationService.IsManageProjectPageOnTop())
            {
                NavigationService.HideMasterDetailPage();
            }
            else
            {
                NavigationService.GoToManageProjectsAsync();
            }
        }

        /// <summary>
        /// The sender is the tapped group; its Id is the project GlobalID used to load the project.
        /// </summary>
        private async Task RefreshProjectClickAsync(object sender)
        {
            if (sender is GroupedViewModel<IconPickerViewModel> project)
            {
                var clickedProj = await BusinessLogic.GetProject(project.Id);

                // Nothing runs, not even the navigation below, if any document would be affected
                // by the refresh.
                if (await ProjectRefreshIsPossibleAsync(clickedProj))
                {
                    try
                    {
                        var downloaded = await RefreshProject(clickedProj);
                        var message = downloaded ? "refreshOkBody" : "refreshFailedBody";
                        var title = downloaded ? "alert" : "refreshFailedTitle";
                        // A power-button cancellation overrides only the message: a failed,
                        // cancelled refresh shows title "refreshFailedTitle" with body
                        // "projectRefreshCanceled".
                        if (_deviceService.DevicePowerButtonCancellationTokenSource.IsCancellationRequested)
                        {
                            message = "projectRefreshCanceled";
                            _deviceService.RefreshCancellationTokens();
                        }
                        await AlertService.ShowLocalisedInfoAlert(title, message, "ok");
                    }
                    catch (OperationCanceledException)
                    {
                        Logger.Info("Operation was Canceled");
                    }
                    catch (Exception e)
                    {
                        Logger.Error("Unexpected error during project refresh.", e);
                        await HandleException(e);
                    }

                    // Runs after success, failure, cancellation or error: back to the start page,
                    // caches cleared, and fresh cancellation tokens, so the next request does not
                    // start already cancelled.
                    await NavigationService.PopPageToRootAsync();
                    await NavigationService.GoToStartPage();
                    CachingService.ClearAll();
                    RestService.CancellationTokenSource = new CancellationTokenSource();
                    _deviceService.RefreshCancellationTokens();
                }
            }
        }

        /// <summary>
        /// Checks both document lists of every form; the first match shows one alert and returns
        /// false, and a project without forms returns true.
        /// </summary>
        private async Task<bool> ProjectRefreshIsPossibleAsync(ProjectEntity project)
        {
            foreach (var docForm in project.DocumentFormEntityList)
            {
                var corruptedDocuments = docForm.DocumentEntityList
                    .Any(doc => doc.IsAffectedByRefresh);
                var corruptedDownloadedDocuments = docForm.DownloadedDocumentEntityList
                    .Any(doc => doc.IsAffectedByRefresh);

                if (corruptedDocuments || corruptedDownloadedDocuments)
                {
                    await AlertService.ShowLocalisedInfoAlert("alert", "pleaseFixDocuments", "ok");

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A null project returns false without showing the progress page.
        /// </summary>
        private async Task<bool> RefreshProject(ProjectEntity project)
        {
            var ret = false;

            if (project != null)
            {
                var strategy = new RefreshProjectStrategy(project, BusinessLogic, IoC.Device);
                // The progress page runs the strategy; awaiting its DownloadTask yields whether
                // the download succeeded.
                await NavigationService.ShowProgressBarPage(strategy);
                ret = await strategy.DownloadTask;
            }

            if (ret)
            {
                // After success the project is reloaded through GetCurrentProjectWithChildrenAsync
                // instead of reusing the parameter.
                project = await BusinessLogic.GetCurrentProjectWithChildrenAsync();

                TranslationService.FillNonPersistentProperties(project);

                // Prefers the first favourite form, else the first form; with no forms nothing is
                // stored and only a warning is logged.
                var documentForm = project.DocumentFormEntityList.FirstOrDefault(form => form.FavoriteDocumentType) ??
                                   project.DocumentFormEntityList.FirstOrDefault();

                if (documentForm != null)
                {
                    await Settings.Set(SettingsDefinitions.current_project_name, project.DisplayName);
                    await Settings.Set(SettingsDefinitions.current_documentform_name, documentForm.Name);
                    await Settings.Set(SettingsDefinitions.current_documentform, documentForm.GlobalID);
                    await Settings.Set(SettingsDefinitions.current_project, project.GlobalID);
                    // Settings are written before the message so the rebuild reads the new current
                    // project and form.
                    MessageService.Send(IoCMessageCodes.RefreshSideBar);
                }
                else
                {
                    Logger.Warning("No document form found!");
                }
            }

            return ret;
        }

        /// <summary>
        /// Tapping the form that is already current does nothing.
        /// </summary>
        private async Task ChangeDocumentFormAsync(object documentForm)
        {
            if (documentForm is IconPickerViewModel clickedForm)
            {
                var currentDocumentForm = await Settings.Get(SettingsDefinitions.current_documentform);

                if (clickedForm.Id.IsNot(currentDocumentForm))
                {
                    // Stores the new form and its project before navigating, so the start page and
                    // sidebar rebuild read the new selection.
                    await Settings.SetCurrentDocumentFormAndProject(clickedForm.Id, BusinessLogic, TranslationService);

                    await NavigationService.PopPageToRootAsync();
                    await NavigationService.GoToStartPage();
                    MessageService.Send(IoCMessageCodes.RefreshSideBar);

                    // The progress page covers the filter recommender's update for the changed
                    // form.
                    await NavigationService.ShowProgressBarPage("");
                    await BusinessLogic.GetFilterCriteriaRecommender().NotifyDocumentFormChanged();
                    await NavigationService.HideProgressBarPage();
                }
            }
        }

        private async Task OpenDrawing(object drawing)
        {
            if (drawing is IconPickerViewModel clickedDrawing)
            {
                // The tapped entry's Id is the drawing form GlobalID.
                await NavigationService.GoToDrawingFilterPage(clickedDrawing.Id, new PreviewDrawingStrategy(), new GoBackDrawingStrategy(), null);
            }
        }

        private async Task LogOutAsync()
        {
            try
            {
                NavigationService.OpenMasterDetailPage();
                await NavigationService.PopPageToRootAsync();

                var cachingService = IoC.Get<ICachingService>();
                cachingService?.ClearAll();
                
                // A missing setting means Enterprise; an unrecognised string makes Enum.Parse
                // throw, which the catch below handles by navigating back.
                var authTypeValue = await Settings.Get(SettingsDefinitions.authorization_type);
                var authType =
                    authTypeValue == null ? AuthorizationType.Enterprise : (AuthorizationType)Enum.Parse(
                        typeof(AuthorizationType), authTypeValue);
                switch (authType)
                {
                    // Enterprise logout also calls BusinessLogic.Logout, clears both secure keys
                    // and restarts the UI flow.
                    case AuthorizationType.Enterprise:
                        //message service has to be unsubscribed for preventing issue "Push or Modal bug" of naviagating
                        MessageService.UnsubscribeAll();
                        // open Welcome Page and remove all pages from Navigation Stack
                        await SetupLogoutSettings(); 
                        await BusinessLogic.Logout();
                        await _secureStorageService.RemoveAsync(SecureStorageKeys.refreshToken);
                        await _secureStorageService.RemoveAsync(SecureStorageKeys.userPassword);
                        await NavigationService.StartUIFlowAsync();
                        break;
                    case AuthorizationType.Sso:
                        // With a stored refresh token the SSO logout is attempted; without one
                        // only local logout runs.
                        if ((await _secureStorageService.GetAsync(SecureStorageKeys.refreshToken)).IsNotNullOrEmpty())
                        {
                            _biometricAuthenticationService.PostponeAuthentication();

                            var cancellationToken = new CancellationTokenSource();
                            // After 15000 ms this yields UserCancel; cancelling the token once
                            // WhenAny returns discards the pending timeout continuation if logout
                            // finished first.
                            var cancellationTask = Task.Delay(15000).ContinueWith(continuation => BrowserResultType.UserCancel, cancellationToken.Token);

                            var firstCompleted = await Task.WhenAny(_ssoAuthorization.LogoutAsync(), cancellationTask);
                            cancellationToken.Cancel();

                            // If LogoutAsync itself faulted, reading Result throws and the outer
                            // catch handles it.
                            var result = firstCompleted.Result;
                            switch (result)
                            {
                                // Success clears settings and both secure keys and restarts the UI
                                // flow, without calling BusinessLogic.Logout.
                                case BrowserResultType.Success:
                                    MessageService.UnsubscribeAll();
                                    await SetupLogoutSettings();
                                    await _secureStorageService.RemoveAsync(SecureStorageKeys.refreshToken);
                                    await _secureStorageService.RemoveAsync(SecureStorageKeys.userPassword);
                                    await NavigationService.StartUIFlowAsync();
                                    break;
                                // Any other result, including the timeout, keeps the session: back
                                // to project picking or the start page, with biometrics
                                // re-enabled.
                                default:
                                    if (ProjectList.Items.IsEmpty())
                                    {
                                        await NavigationService.GoToPickProjectAsync(PageType.WithHamburgerButton);
                                    }
                                    else
                                    {
                                        await NavigationService.GoToStartPage();
                                    }
                                    _biometricAuthenticationService.ReenableAuthentication();
                                    break;
                            }
                        }
                        else
                        {
                            // Local-only logout: removes the password; no refresh token is stored
                            // on this path.
                            MessageService.UnsubscribeAll();
                            await SetupLogoutSettings();
                            await BusinessLogic.Logout();
                            await _secureStorageService.RemoveAsync(SecureStorageKeys.userPassword);
                            await NavigationService.StartUIFlowAsync();
                        }
                        break;
                    default:
                        // Any other enum value throws into the catch below, which returns to a
                        // usable page.
                        throw new AuthorizationTypeNotSpecifiedException();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine (ex.Message+ex.StackTrace.ToString());
                await Logger.SendSingleLogToDatadogAsync(ex.ToString());

                // Failure leaves the user logged in and sends them to project picking if the list
                // is empty, else to the start page.
                if (ProjectList.Items.IsEmpty())
                {
                    await NavigationService.GoToPickProjectAsync(PageType.WithHamburgerButton);
                }
                else
                {
                    await NavigationService.GoToStartPage();
                }
            }
        }

        /// <summary>
        /// Sets the wasLogOut flag and copies the current username and server into their previous
        /// keys; every logout path calls it before restarting the UI flow.
        /// </summary>
        private async Task SetupLogoutSettings()
        {
            await Settings.Set(SettingsDefinitions.wasLogOut, "true");
            var user = await Settings.Get(SettingsDefinitions.current_username);
            await Settings.Set(SettingsDefinitions.previous_username, user);
            var server = await Settings.Get(SettingsDefinitions.current_server);
            await Settings.Set(SettingsDefinitions.previous_server, server);
        }
    }
}
