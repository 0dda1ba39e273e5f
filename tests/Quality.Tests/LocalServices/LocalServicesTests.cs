using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.Base;
using CoreServices.Controllers;
using CoreServices.Interfaces;
using CoreServices.PersistentSettings;
using CoreServices.QueryManager.Models;
using CoreServices.StorageService.Models;
using CoreServices.Utils;
using CoreServices.VMs.DocumentContent;
using LocalServices;
using LocalServices.Controlers;
using LocalServices.VMs.Pages;
using Quality.Services;
using Quality.Tests.Server;
using Xunit;
using static Quality.Tests.CoreServices.Seed;

namespace Quality.Tests.LocalServices
{
    /// <summary>
    /// Test stand-in of the app's navigation and alerts (the app implements them later): records each call as "Member arg".
    /// </summary>
    public class Recorder : INavigationService, IAlertService
    {
        public List<string> Calls { get; } = new List<string>();
        private Task Note(string call) { Calls.Add(call); return Task.CompletedTask; }
        public bool IsMasterDetailPageVisible => false;
        public void OpenMasterDetailPage() => Note("OpenMasterDetailPage");
        public void ShowMasterDetailPage() { }
        public void HideMasterDetailPage() { }
        public void EnableMasterDetailPage() { }
        public void DisableMasterDetailPage() { }
        public Task PopPageToRootAsync() => Note("PopPageToRoot");
        public Task PopPageAsync(bool animate = true) => Note("PopPage");
        public Task PopPageAsync(uint numberOfPagesToPop) => Note("PopPage " + numberOfPagesToPop);
        public Task GoToHomePageAsync(string docId) => Note("GoToHomePage " + docId);
        public Task GoToHomePageCheckAsync(string docId) => Note("GoToHomePageCheck " + docId);
        public Task GoToAcknowledgementsPageAsync() => Note("GoToAcknowledgementsPage");
        public Task GoToLicensePageAsync(string resourceId) => Note("GoToLicensePage " + resourceId);
        public Task GoToPickServerInstance() => Note("GoToPickServerInstance");
        public Task GoToStartPage() => Note("GoToStartPage");
        public Task GoToPdfViewerPageAsync(string pdfFileName, PdfViewerMode pdfViewerMode, Pin initialPin = null) => Note("GoToPdfViewerPage " + pdfFileName + (initialPin == null ? "" : " pinned " + initialPin.LocalId));
        public Task GoToManageProjectsAsync() => Note("GoToManageProjects");
        public bool IsManageProjectPageOnTop() => false;
        public Task GoToPickProjectAsync(PageType type) => Note("GoToPickProject " + type);
        public Task GoToPickProjectDocumentTypesAsync(string projectID) => Note("GoToPickProjectDocumentTypes " + projectID);
        public Task GoToSettingsPageAsync() => Note("GoToSettingsPage");
        public Task GoToAuthPageAsync() => Note("GoToAuthPage");
        public string PeekPageName() => null;
        public Task ShowProgressBarPage(string message) => Note("ShowProgressBarPage");
        public Task HideProgressBarPage() => Note("HideProgressBarPage");
        public Task ShowProgressBarPage(IDownloadStrategy downloadStrategy) => Note("ShowProgressBarPage");
        public Task StartUIFlowAsync() => Note("StartUIFlow");
        public Task GoToDrawingFilterPage(string drawingID, IDrawingActionStrategy drawingActionStrategy, IDrawingBackActionStrategy drawingBackActionStrategy, IDictionary<string, List<string>> filter) => Note("GoToDrawingFilterPage " + drawingID);
        public Task<IQRCodeScanStrategy> GoToQRCodeScanPage() => Task.FromResult<IQRCodeScanStrategy>(null);
        public Task GoToExceptionDetailPageAsync(global::CoreServices.QueryManager.Models.UploadResult uploadResult) => Note("GoToExceptionDetailPage");
        public Task GoToAboutPageAsync() => Note("GoToAboutPage");
        public Task ShowLocalisedInfoAlert(string title, string message, string dismiss) => Note("Alert " + message);
        public Task ShowInfoAlert(string title, string message, string dismiss) => Note("Alert " + message);
        public Task<bool> ShowLocalisedYesNoSelector(string title, string message, string accept, string cancel) => Task.FromResult(true);
        public Task<bool> ShowYesNoSelector(string title, string message, string accept, string cancel) => Task.FromResult(true);
        public Task ShowClipboardSelectorLocalised(string title, string message, string adminError) => Note("Alert " + message + " " + adminError);
    }

    /// <summary>The stand-in server, signed in with the projects cached, and the app's services with the recorder in IoC.</summary>
    public class LocalSession : StandIn
    {
        public Recorder Recorder { get; } = new Recorder();
        public IServicePack Pack { get; } = new ServicePack();

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            BioAuth.PlatformStandIn.Install();
            await Logic.FirstRunInitLocalCache();
            BaseController.BusinessLogic = Logic;
            var translation = new TranslationService();
            var messages = new MessageService();
            IoC.RegisterConstant<ITranslationService>(translation);
            IoC.RegisterConstant<IMessageService>(messages);
            IoC.RegisterConstant<IViewRefresh>(new ViewRefresh(messages));
            IoC.RegisterConstant<IAppDetails>(new AppDetails());
            IoC.RegisterConstant<IFontService>(new FontService());
            IoC.RegisterConstant<INetworkStatus>(new ConnectionService());
            IoC.RegisterConstant<INavigationService>(Recorder);
            IoC.RegisterConstant<IAlertService>(Recorder);
        }

        public static Task Run(System.Windows.Input.ICommand command, object parameter = null) => ((SequentialCommand)command).ExecuteAsync(parameter);
    }

    [Collection("Environment")]
    public class LocalServicesTests : IClassFixture<LocalSession>
    {
        private readonly LocalSession _s;

        public LocalServicesTests(LocalSession session)
        {
            _s = session;
            _s.Recorder.Calls.Clear();
        }

        [Fact]
        public async Task TheDocumentTypesPageDownloadsTheTickedFormsAndMakesTheFirstCurrent()
        {
            var project = await _s.ProjectAsync("HLW");
            await _s.Logic.FetchProjectsDocumentForms(project);
            var page = new DocumentTypePageViewModel(project.GlobalID, _s.Pack);
            await page.Initialization;
            var item = Assert.Single(page.Items);

            await LocalSession.Run(page.DownloadCommand);
            Assert.Equal(new[] { "Alert documentTypeRequired" }, _s.Recorder.Calls);

            await LocalSession.Run(page.TappedCommand, item);
            await LocalSession.Run(page.DownloadCommand);

            var form = await _s.Logic.GetDocumentFormWithChildren(item.Id);
            Assert.True(form.FullyDownloaded);
            Assert.Contains(form.FieldTypeEntityList, f => f.Identification == "QTY_status");
            Assert.Equal(item.Id, await Settings.Get(SettingsDefinitions.current_documentform));
            Assert.Equal(project.GlobalID, await Settings.Get(SettingsDefinitions.current_project));
            Assert.Equal(new[] { "Alert documentTypeRequired", "ShowProgressBarPage", "HideProgressBarPage", "PopPageToRoot", "GoToStartPage" }, _s.Recorder.Calls);
        }

        [Fact]
        public async Task AProjectTapGoesToItsDocumentTypesWhileFormsAreLeftAndToTheStartPageOnceAllAreDownloaded()
        {
            var project = await _s.ProjectAsync("BRN");
            var page = new ProjectPageViewModel(PageType.WithBackButton, _s.Pack);
            await page.Initialization;

            await LocalSession.Run(page.TappedCommand, page.Items.Single(i => i.Id == project.GlobalID));
            Assert.Equal(new[] { "GoToPickProjectDocumentTypes " + project.GlobalID }, _s.Recorder.Calls);

            var quality = await _s.FormAsync(project, "QTY_quality");
            await _s.Logic.FullyDownloadDocumentForms(project, new List<string> { quality.GlobalID });
            page = new ProjectPageViewModel(PageType.WithHamburgerButton, _s.Pack);
            await page.Initialization;
            _s.Recorder.Calls.Clear();

            await LocalSession.Run(page.TappedCommand, page.Items.Single(i => i.Id == project.GlobalID));
            Assert.Equal(new[] { "PopPageToRoot", "GoToStartPage" }, _s.Recorder.Calls);
            Assert.Equal(quality.GlobalID, await Settings.Get(SettingsDefinitions.current_documentform));
            await LocalSession.Run(page.LeftButtonCommand);
            Assert.Equal("OpenMasterDetailPage", _s.Recorder.Calls.Last());
        }

        [Theory]
        [InlineData(true, false, true, "GoToHomePage", "Alert noAccesToSave")]
        [InlineData(false, true, true, "Alert noAccesToSave", "GoToHomePageCheck")]
        [InlineData(true, true, false, "GoToHomePage", "Alert refreshRequired")]
        public async Task TheStartPageButtonsFollowTheFormsRightsAndCheckConfiguration(bool sendNew, bool sendAs, bool configured, string create, string check)
        {
            var form = new DocumentFormEntity { GlobalID = $"http://x/forms/{sendNew}{sendAs}{configured}", Name = "start", Identification = "start", AllowedToSendnew = sendNew, AllowedToSendas = sendAs,
                Project = new ProjectEntity { GlobalID = "http://x/projects/S", Name = "S", Acronym = "S" } };
            form.CheckHomescreenConfigurationBlobbed = configured ? "{\"rows\":[\"QTY_status\"]}" : null;
            await _s.Logic.SaveEntity(form);
            await Settings.Set(SettingsDefinitions.current_documentform, form.GlobalID);
            var page = new StartPageViewModel(_s.Pack);
            await page.Initialization;

            await LocalSession.Run(page.CreateButtonCommand);
            await LocalSession.Run(page.CheckButtonCommand);

            Assert.Equal(new[] { create, check }, _s.Recorder.Calls.Select(c => c.Replace(" " + form.GlobalID, "")));
        }

        [Fact]
        public async Task SavedFilterCriteriaAreReadBackAndNarrowTheDownloadedDocumentsList()
        {
            var form = new DocumentFormEntity { GlobalID = "http://x/forms/filter", Name = "filter", Identification = "filter",
                FieldTypeEntityList = new List<FieldTypeEntity> { Field(1, "trade", "code_list"), Field(0, "number", "text") } };
            form.NumberingProperties = new Dictionary<string, string> { { "noneditable_number", "number" } };
            await _s.Logic.SaveEntity(form);
            await Settings.Set(SettingsDefinitions.current_documentform, form.GlobalID);
            var documents = new List<DownloadedDocumentEntity>
            {
                await Downloaded(_s.Logic, form, "d1", "Q-1", Codes(("civil", true))),
                await Downloaded(_s.Logic, form, "d2", "X-Q-2", Codes(("civil", true))),
                await Downloaded(_s.Logic, form, "d3", "Q-3", Codes(("civil", false), ("electrical", true))),
            };
            var criteria = new Dictionary<string, FilterCriteria>
            {
                { "trade", new FilterCriteria { SelectedCriteria = new List<PropertyViewModel> { new PropertyViewModel { Id = "civil" } } } },
                { "number", new FilterCriteria { SelectedCriteria = new List<PropertyViewModel> { new PropertyViewModel { Id = "Q-" } } } },
            };

            var filterController = new DownloadFilterPageController(new ConnectionService());
            await filterController.SaveCriteriaToLocalDb(criteria, true);
            Assert.Equal("civil", (await filterController.LoadCriteriaFromLocalDb(true))["trade"].SelectedCriteria.Single().Id);
            Assert.Empty(await filterController.LoadCriteriaFromLocalDb(false));

            var checkController = new HomePageCheckController(form.GlobalID, new AddDocumentController(form.GlobalID, _s.Recorder));
            var filtered = await checkController.FilterDocuments(documents);

            Assert.Equal(new[] { "d1" }, filtered.Select(d => d.GlobalID));
        }

        [Fact]
        public async Task ADocumentPageLeftBeforeALogoutAndCollectedLater_LeavesTheShownPageUpdated()
        {
            var earlier = OpenedAndLeft();
            IoC.MessageService.UnsubscribeAll();
            var shown = OpenDocumentPage();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.False(earlier.TryGetTarget(out _));
            await Settings.Set(SettingsDefinitions.current_carousel_document_id, "0", StorageType.Ram);

            IoC.MessageService.Send(IoCMessageCodes.UpdateCarouselPage, new DownloadedDocumentVM { Status = DocumentStatus.CheckOk });

            await Task.Delay(100);
            Assert.Equal(DocumentStatus.CheckOk, shown.Items.Single().Status);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private WeakReference<ReadOnlyPageVM> OpenedAndLeft() => new WeakReference<ReadOnlyPageVM>(OpenDocumentPage());

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ReadOnlyPageVM OpenDocumentPage() => new ReadOnlyPageVM(_s.Pack, new[] { new DownloadedDocumentVM() }, 0, null);
    }
}
