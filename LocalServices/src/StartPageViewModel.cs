/*
 * Drives a start page that shows create and check buttons with document-count badges for the
 * document form whose id is stored in settings. The constructor starts InitPage, which reads that
 * form id, moves the message subscriptions over to this instance, and then loads the counts,
 * button visibility and permissions. Later count updates arrive through the message service. A
 * static generation counter shared by every instance lets the finalizer tell whether a newer
 * instance now owns the subscriptions. The two button commands check the permission flags set
 * during loading, then either navigate or show a localized alert.
 */
using CoreServices;
using CoreServices.Base;
using CoreServices.Base.Components.ToolBar;
using CoreServices.PersistentSettings;
using CoreServices.StorageService.Models;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace LocalServices
{
    public class StartPageViewModel : BasePageViewModel, IAsyncInitialization
    {
        /// <summary>
        /// Form id read from settings in InitPage and used for the count queries, the Reload
        /// handler and both navigation targets.
        /// </summary>
        private string _parentDocumentFormId;
        private bool   _isCheckAllowed;
        private bool   _savePermission;
        private bool   _editPermission;
        /// <summary>
        /// Incremented each time any instance subscribes. _ownSubscriptionGeneration records the
        /// value this instance took, so equality means no later instance has subscribed since.
        /// </summary>
        private static int _subscriptionGeneration;
        private int    _ownSubscriptionGeneration;

        public int CreateCount
        {
            get => GetValue<int>("CreateCount");
            set
            {
                SetValue(value, "CreateCount");
                // Keeps the badge in step with the count: 0 hides it and any positive value, such
                // as 3, shows it.
                IsCreateBadgeVisible = value > 0;
            }
        }

        public int CheckCount
        {
            get => GetValue<int>("CheckCount");
            set
            {
                SetValue(value, "CheckCount");
                // Same badge rule as CreateCount, applied to the check badge.
                IsCheckBadgeVisible = value > 0;
            }
        }

        public bool IsCheckButtonVisible
        {
            get => GetValue<bool>("IsCheckButtonVisible");
            set => SetValue(value, "IsCheckButtonVisible");
        }

        public bool IsCreateButtonVisible
        {
            get => GetValue<bool>("IsCreateButtonVisible");
            set => SetValue(value, "IsCreateButtonVisible");
        }

        public int CheckRowNumber
        {
            get => GetValue<int>("CheckRowNumber");
            set => SetValue(value, "CheckRowNumber");
        }

        public bool IsCreateBadgeVisible
        {
            get => GetValue<bool>("IsCreateBadgeVisible");
            set => SetValue(value, "IsCreateBadgeVisible");
        }

        public bool IsCheckBadgeVisible
        {
            get => GetValue<bool>("IsCheckBadgeVisible");
            set => SetValue(value, "IsCheckBadgeVisible");
        }

        /// <summary>
        /// Each get reads the setting again, running the async lookup on the thread pool and
        /// blocking the caller until it completes.
        /// </summary>
        public string ProjectName        => Task.Run(async () => await Settings.Get(SettingsDefinitions.current_project_name)).GetAwaiter().GetResult();
        public string DocumentTypeName   => Task.Run(async () => await Settings.Get(SettingsDefinitions.current_documentform_name)).GetAwaiter().GetResult();
        public ICommand ShowMasterDetailCommand { get; protected set; }
        public ICommand CreateButtonCommand     { get; protected set; }
        public ICommand CheckButtonCommand      { get; protected set; }
        public Task     Initialization          { get; }
        public bool     InitializationError     => false;

        public StartPageViewModel(IServicePack servicePack) : base(servicePack)
        {
            BlockBackButtonOnThisPage();
            // InitPage runs synchronously up to its first incomplete await before Initialize is
            // called, so code that needs the loaded counts and flags should await Initialization.
            Initialization = InitPage();
            Initialize();
        }

        /// <summary>
        /// Subscriptions of an earlier instance are removed when a newer instance subscribes; the
        /// finalizer removes them only if no newer instance has subscribed since.
        /// </summary>
        ~StartPageViewModel()
        {
            if (_ownSubscriptionGeneration != _subscriptionGeneration) return;
            UnsubscribeMessages();
        }

        private void UnsubscribeMessages()
        {
            MessageService.Unsubscribe<int>(IoCMessageCodes.UpdateCreateDocumentCount);
            MessageService.Unsubscribe<int>(IoCMessageCodes.UpdateCheckDocumentCount);
            MessageService.Unsubscribe(IoCMessageCodes.Reload);
        }

        private async Task InitPage()
        {
            _parentDocumentFormId = await Settings.Get(SettingsDefinitions.current_documentform);
            InitializeMessages();
            await InitializeDocumentCount();
        }

        private void InitializeMessages()
        {
            // Clears any handlers already registered under these codes, including an earlier
            // instance's, before this instance registers and claims the next generation number.
            UnsubscribeMessages();
            _ownSubscriptionGeneration = ++_subscriptionGeneration;

            MessageService.Subscribe<int>(IoCMessageCodes.UpdateCreateDocumentCount, val =>
                                                                                      {
                                                                                          CreateCount = val;
                                                                                      });

            MessageService.Subscribe<int>(IoCMessageCodes.UpdateCheckDocumentCount, val =>
                                                                                     {
                                                                                         CheckCount = val;
                                                                                     });
            
            MessageService.Subscribe(IoCMessageCodes.Reload, () =>
                    {
                        // The navigation task is not awaited, so the handler returns before
                        // navigation finishes.
                        IoC.NavigationService.GoToHomePageAsync(_parentDocumentFormId);
                    });
        }

        private async Task InitializeDocumentCount()
        {
            int? createCount = 0;
            int? checkCount  = 0;

            DocumentFormEntity documentForm = await BusinessLogic.GetDocumentFormWithChildren(_parentDocumentFormId);

            // If no form is found, the counts stay 0, both buttons stay hidden and all three
            // permission flags stay false, so either command would only show an alert.
            if (documentForm == null) return;

            createCount = (await BusinessLogic.GetDocuments(documentForm)).Count();
            
            checkCount = (await BusinessLogic.GetDownloadedDocuments(documentForm)).Count();

            IsCheckButtonVisible = documentForm.StartscreenButtonVisibility?.Any(b => b.Is("check")) ?? false;
            IsCreateButtonVisible = documentForm.StartscreenButtonVisibility?.Any(b => b.Is("create")) ?? false;
            // Only a shown check button with a hidden create button gets row 1. For example,
            // create hidden and check shown gives 1, while both shown or neither shown gives 2.
            CheckRowNumber        = !(IsCreateButtonVisible || !IsCheckButtonVisible) ? 1 : 2;
            
            // Check navigation needs a non-empty check configuration; without it,
            // NavigateToCheckPage asks for a refresh instead.
            _isCheckAllowed  = documentForm.CheckHomescreenConfiguration.IsNotEmpty();
            // Either send flag grants create access. AllowedToSend also grants check access on the
            // next line.
            _savePermission  = documentForm.AllowedToSend || documentForm.AllowedToSendnew;
            _editPermission  = documentForm.AllowedToSend || documentForm.AllowedToSendas;
            CreateCount      = createCount.GetValueOrDefault();
            CheckCount       = checkCount.GetValueOrDefault();
        }

        protected override void InitializeCommands()
        {
            ShowMasterDetailCommand = new SequentialCommand(() => OpenMasterDetail(),
                                                            CommandMode.RunOneAtTheTime,
                                                            name: "Hamburger on StarPage");

            CreateButtonCommand = new SequentialCommand(NavigateToCreatePage,
                                                        CommandMode.RunOneAtTheTime,
                                                        name: "Create new doc button");

            CheckButtonCommand = new SequentialCommand(NavigateToCheckPage,
                                                       CommandMode.RunOneAtTheTime,
                                                       name: "Check doc button");
        }

        /// <summary>
        /// Wires the hamburger icon to ShowMasterDetailCommand, so InitializeCommands must already
        /// have run.
        /// </summary>
        protected override void InitializeNavigationBar()
        {
            ToolBarViewModel leftToolBar = new ToolBarViewModel().AddIcon(FontAwesomeIcons.fab_uniF0C9,
                                                                          ShowMasterDetailCommand,
                                                                          "hamburgerMenuTest",
                                                                          FontAwesomeStyle.Solid,
                                                                          TpColors.PrimaryOnDarkColor);

            NavigationBar = new NavigationBarViewModel {LeftToolBar = leftToolBar};
            NavigationBar.Show();
        }

        /// <summary>
        /// Left empty: this page adds nothing to the upper or bottom toolbars.
        /// </summary>
        protected override void InitializeUpperToolBar()
        {
        }

        protected override void InitializeBottomToolBar()
        {
        }

        public void OpenMasterDetail()
        {
            NavigationService.OpenMasterDetailPage();
        }

        public async Task NavigateToCreatePage()
        {
            // The flag stays false until InitializeDocumentCount finishes, so an early press shows
            // the no-access alert.
            if (_savePermission)
            {
                await NavigationService.GoToHomePageAsync(_parentDocumentFormId);
            }
            else
            {
                await AlertService.ShowLocalisedInfoAlert("alert", "noAccesToSave", "ok");
            }
        }

        public async Task NavigateToCheckPage()
        {
            // Tested in order: a missing check configuration gives the refresh alert, then missing
            // edit permission gives the no-access alert; otherwise the check home page opens.
            if (_isCheckAllowed)
            {
                if (_editPermission)
                {
                    await NavigationService.GoToHomePageCheckAsync(_parentDocumentFormId);
                }
                else
                {
                    await AlertService.ShowLocalisedInfoAlert("alert", "noAccesToSave", "ok");
                }
            }
            else
            {
                await AlertService.ShowLocalisedInfoAlert("alert", "refreshRequired", "ok");
            }
        }
    }
}
