/*
 * Lists all projects as choosable cells and decides, when one is tapped, whether its document
 * forms must be fetched first or whether it can become the current project. The constructor builds
 * commands and the navigation bar, shows a wait indicator and starts FillList, whose task is
 * exposed as Initialization. A tap reloads the projects and matches the cell by GlobalID. It then
 * either goes through FetchDocumentFormsAsync to the document-type picker or stores the first
 * usable form as current and returns to the start page. Refresh reloads the project list and
 * refills the cells when that succeeds.
 */
using System;
using System.Windows.Input;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.Base;
using CoreServices.Controllers;
using CoreServices.Interfaces;
using CoreServices.PersistentSettings;
using CoreServices.StorageService.Models;
using LocalServices.VMs.Components;
using Logger = VelvoNia.Common.Logger;

namespace LocalServices.VMs.Pages
{
    public class ProjectPageViewModel : BasePickListViewModel<ProjectViewViewModel>, IAsyncInitialization
    {
        /// <summary>
        /// Chosen once in the constructor; decides whether the left button acts as a back button or
        /// a hamburger button.
        /// </summary>
        private PageType _pageType;

        public Task Initialization { get; }

        public bool InitializationError => false;

        public ICommand LeftButtonCommand { get; protected set; }

        public ICommand RefreshProjectListCommand { get; protected set; }

        // ReSharper disable once SuggestBaseTypeForParameter
        public ProjectPageViewModel(PageType type, IServicePack servicePack) :
            base(CollectionMode.Normal, servicePack)
        {
            // Set before Initialize so that the command and navigation-bar overrides below, which
            // branch on it, already see the page type.
            _pageType = type;
            Initialize();

            // Only the hamburger variant calls BlockBackButtonOnThisPage; the back-button variant
            // leaves back navigation alone.
            if (type == PageType.WithHamburgerButton)
            {
                BlockBackButtonOnThisPage();
            }

            ActivityIndicator.ShowLocalised("wait");

            // Started after Initialize because every cell FillList creates is given TappedCommand;
            // FillList also hides the indicator shown above once the cells are in place.
            Initialization = FillList();
        }

        protected override void InitializeCommands()
        {
            TappedCommand = new SequentialCommand(ProjectPressed, name: "Project selected");
            RefreshProjectListCommand = new SequentialCommand(Refresh, name: "Refresh project list");
            // The back variant pops this page; the other variant opens the master-detail page.
            LeftButtonCommand = _pageType == PageType.WithBackButton
                ? new SequentialCommand(() => NavigationService.PopPageAsync(true), name: "Back button")
                : new SequentialCommand(NavigationService.OpenMasterDetailPage, name: "Hamburger button");
        }

        protected override void InitializeNavigationBar()
        {
            var leftToolBar = new ToolBarViewModel();

            // LeftButtonCommand is created in InitializeCommands, so that method has to have run
            // before this one or the icon would carry a null command.
            if (_pageType == PageType.WithBackButton)
            {
                leftToolBar.AddIcon("\uF060", LeftButtonCommand, "backButtonPageTest");
            }
            else
            {
                leftToolBar.AddIcon("\uF0C9", LeftButtonCommand, "hamburgerIconPageTest");
            }

            var rightToolBar = new ToolBarViewModel()
                               .AddIcon("\uF2F1", RefreshProjectListCommand, "refreshProjectListTest");

            NavigationBar = new NavigationBarViewModel
            {
                Title = TranslationService.Localize("projectsList"), LeftToolBar = leftToolBar, RightToolBar = rightToolBar
            };

            NavigationBar.Show();
        }

        protected override void InitializeUpperToolBar()
        {
            // not needed
        }

        protected override void InitializeBottomToolBar()
        {
            // not needed
        }

        private async Task FillList()
        {
            var projects = await BusinessLogic.GetAllProjectsAsync();

            // Cleared only after the fetch returns, so old cells stay visible until new data is
            // ready, and repeated calls do not duplicate cells.
            Items.Clear();
            foreach (var project in projects)
            {
                TranslationService.FillNonPersistentProperties(project);

                // SomethingToDownload is true if any form is neither fully downloaded nor a
                // drawing form. For example, forms A (downloaded) and B (not downloaded, not
                // drawing) give true. Choose mirrors the project's favorite flag.
                Items.Add(new ProjectViewViewModel(ViewCellType.Full,
                                                   project.GlobalID, project.DisplayName, project.Acronym,
                                                   TappedCommand)
                          {
                              SomethingToDownload
                                  = project.DocumentFormEntityList.Any(
                                      form => !form.FullyDownloaded && !form.IsDrawingForm()),
                              Choose = project.FavoriteProject
                          });
            }

            ActivityIndicator.Hide();
        }

        private async Task ProjectPressed(object viewModel)
        {
            // Any parameter that is not a ProjectViewViewModel is ignored, and the command then
            // does nothing.
            var selectedItem = viewModel as ProjectViewViewModel;
            if (selectedItem != null)
            {
                // Projects are reloaded instead of read from the cells, so forms are checked
                // against current data; clickedProject is null when no project has the cell's Id.
                var projects = await BusinessLogic.GetAllProjectsAsync();
                var clickedProject = projects.FirstOrDefault(proj => proj.GlobalID.Is(selectedItem.Id));
                // The first form that is fully downloaded and not a drawing form is the one that
                // can become current; it is null when the project has none.
                var firstDocumentForm = clickedProject?.DocumentFormEntityList.
                                                        FirstOrDefault(
                                                            form => form.FullyDownloaded && !form.IsDrawingForm());


                // A pending download always goes to the fetch path, even if a usable form already
                // exists; the next branch also fetches when no usable form exists, after
                // recomputing the flag.
                if (selectedItem.SomethingToDownload)
                {
                    await FetchDocumentFormsAsync(clickedProject, selectedItem);
                }
                else if (!selectedItem.SomethingToDownload && firstDocumentForm == null)
                {
                    // Ensure the project is marked for download if document forms are not fully downloaded
                    if (clickedProject != null)
                    {
                        // Recomputed from the fresh project data because the cell's flag may be
                        // stale; a project whose forms are all drawing forms stays false here but
                        // is still fetched.
                        selectedItem.SomethingToDownload
                        = clickedProject.DocumentFormEntityList.Any(
                        form => !form.FullyDownloaded && !form.IsDrawingForm());
                    }
                    await FetchDocumentFormsAsync(clickedProject, selectedItem);
                }
                else
                {

                    if (clickedProject != null && firstDocumentForm != null)
                    {
                        TranslationService.FillNonPersistentProperties(firstDocumentForm);

                        // The form and project are stored before the side-bar refresh message and
                        // the navigation, so both run after the new current project is in place.
                        await Settings.SetCurrentDocumentFormAndProject(firstDocumentForm.GlobalID,
                                                                        BusinessLogic, TranslationService);

                        MessageService.Send(IoCMessageCodes.RefreshSideBar);

                        // Pops to the root before opening the start page, so the project list does
                        // not stay on the navigation stack.
                        await NavigationService.PopPageToRootAsync();

                        await NavigationService.GoToStartPage();
                    }
                    else
                    {
                        await AlertService.ShowLocalisedInfoAlert("alert", "projectNotProperlyConfigured", "ok");
                    }
                }
            }
        }

        private async Task FetchDocumentFormsAsync(ProjectEntity clickedProject, ProjectViewViewModel selectedItem)
        {
            // Any exception from the fetch or the navigation goes to HandleException instead of
            // the caller. The picker is opened only after a successful fetch, and the indicator is
            // hidden in both cases.
            ActivityIndicator.Show(TranslationService.Localize("waitProjectDownloading"));
            try
            {
                await BusinessLogic.FetchProjectsDocumentForms(clickedProject);

                await NavigationService.GoToPickProjectDocumentTypesAsync(selectedItem.Id);
            }
            catch (Exception ex)
            {
                await HandleException(ex);
            }

            ActivityIndicator.HideIfVisible();
        }

        private async Task Refresh()
        {
            ActivityIndicator.ShowLocalised("waitProjectDownloading");

            bool refreshed;

            try
            {
                // Without a connection an HttpRequestException is thrown on purpose, so offline
                // refreshes take the same logged failure path as network errors.
                if (IoC.Get<IConnectionService>().IsInternetAvailable)
                    await BusinessLogic.RefreshProjectList();
                else
                    throw new HttpRequestException();

                refreshed = true;
            }
            catch (CoreServices.Interfaces.Exception.AuxiliaryTemplateException)
            {
                // An AuxiliaryTemplateException still counts as a successful refresh, so the list
                // is reloaded and the OK message is shown.
                refreshed = true;
            }
            catch (Exception e)
            {
                Logger.Error("RefreshProjectList exception ", e);

                refreshed = false;
            }

            var msgKey = refreshed ? "refreshProjectListOk" : "refreshProjectListFailed";

            if (refreshed)
            {
                // FillList hides the indicator itself; HideIfVisible below then mainly matters on
                // the failure path.
                await FillList();
            }

            ActivityIndicator.HideIfVisible();

            // Shown last, after the indicator is hidden; msgKey picks the success or failure text.
            await AlertService.ShowLocalisedInfoAlert("alert", msgKey, "ok");
        }
    }
}
