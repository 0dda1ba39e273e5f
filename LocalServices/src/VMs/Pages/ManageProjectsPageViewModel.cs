/*
 * Lists each downloaded project with its downloaded, non-drawing document types, lets the user
 * mark document types as favourites and save them, and removes a document type on long press. The
 * constructor starts FillList and exposes its task as Initialization; FillList rebuilds Items and
 * is run again after each removal. Save copies the Choose flags of the rows back onto the stored
 * projects and forms, then returns to the start page; a hardware back press can also trigger it. A
 * removal deletes the form, clears its per-form settings and the cache, and deletes the project
 * when none of its forms remains fully downloaded. It then either picks a new active document form
 * or sends the user to pick a project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CoreServices;
using CoreServices.Base;
using CoreServices.Base.Components.ToolBar;
using CoreServices.BusinnessLogic;
using CoreServices.Interfaces;
using CoreServices.PersistentSettings;
using CoreServices.StorageService.Models;
using CoreServices.Utils;
using CoreServices.VMs.DocumentContent;
using Logger = VelvoNia.Common.Logger;

namespace LocalServices.VMs.Pages
{
    public class ManageProjectsPageViewModel :
        BasePickListViewModel<GroupedViewModel<ChoosableViewModel>>,
        IAsyncInitialization
    {
        /// <summary>
        /// Holds the task of the FillList call begun in the constructor, so callers can await the
        /// first load.
        /// </summary>
        public Task Initialization { get; }

        public bool InitializationError => false;

        public ICommand SaveCommand { get; protected set; }

        public ICommand AddProjectCommand { get; protected set; }

        public ManageProjectsPageViewModel(IServicePack servicePack) : base(CollectionMode.Normal, servicePack)
        {
            Initialize();
            OnHardwareButtonPressedAsync += OnHardwareBackButtonPressedAsync;
            ActivityIndicator.ShowLocalised("wait");
            // FillList hands TappedCommand and LongPressingCommand to each row, so those must
            // already be set when it starts; its finally block hides the indicator shown just
            // above.
            Initialization = FillList();
        }

        protected override void InitializeCommands()
        {
            SaveCommand = new SequentialCommand(Save, name: "Save from project manager");
            AddProjectCommand = new SequentialCommand(AddNewProject, name: "Plus button - add new project");

            LongPressingCommand = new SequentialCommand(ProjectLongPressing, name: "LongTap on project in Project Manager");
            TappedCommand = new SequentialCommand(ItemTapped, name: "Project selected in Project Manager");
        }

        protected override void InitializeNavigationBar()
        {
            ToolBarViewModel save = new ToolBarViewModel()
                .AddText(TranslationService.Localize("save"), SaveCommand, automationId: "doneButtonManageProjectsPageTest");

            ToolBarViewModel addButton = new ToolBarViewModel()
                .AddIcon("\uF067", AddProjectCommand, "addButtonManageProjectsPageTest",
                FontAwesomeStyle.Regular, TpColors.DarkBlue);

            // Save sits on the left of the bar and the add-project icon on the right.
            NavigationBar = new NavigationBarViewModel
            {
                Title = TranslationService.Localize("projects"),
                LeftToolBar = save,
                RightToolBar = addButton
            };
            NavigationBar.Show();
        }

        protected override void InitializeUpperToolBar() { }

        protected override void InitializeBottomToolBar() { }

        private async Task Save()
        {
            try
            {
                // Reloads every project, not only the content-downloaded ones listed, and matches
                // each group by Id; a group with no matching project is skipped.
                List<ProjectEntity> projects = await BusinessLogic.GetAllProjectsAsync();
                foreach (GroupedViewModel<ChoosableViewModel> item in Items)
                {
                    ProjectEntity projToSave = projects.SingleOrDefault(p => p.GlobalID.Is(item.Id));
                    if (projToSave != null)
                    {
                        // A project counts as a favourite when at least one of its rows is chosen.
                        projToSave.FavoriteProject = item.Any(it => it.Choose);
                        foreach (DocumentFormEntity form in projToSave.DocumentFormEntityList.Where(form => form.FullyDownloaded))
                        {
                            // Forms with no row fall back to IsDrawingForm(). A drawing form never
                            // gets a row from FillList, so it is saved with true, while a
                            // downloaded non-drawing form takes its row's Choose value.
                            form.FavoriteDocumentType = item.FirstOrDefault(vm => vm.Id.Is(form.GlobalID))?.Choose
                                  ?? form.IsDrawingForm();
                            await BusinessLogic.SaveEntity(form);
                        }
                        await BusinessLogic.SaveEntity(projToSave);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("SaveFavoriteProjects exception: ", e);
                // After logging, the exception is rethrown, so the side bar refresh and the
                // navigation below do not run.
                throw;
            }

            MessageService.Send(IoCMessageCodes.RefreshSideBar);
            ActivityIndicator.Show(TranslationService.Localize("wait"));
            await NavigationService.PopPageToRootAsync();
            await NavigationService.GoToStartPage();
            ActivityIndicator.Hide();
        }

        private Task AddNewProject()
        {
            return NavigationService.GoToPickProjectAsync(PageType.WithBackButton);
        }

        private async Task<OperationResult> FillList()
        {
            try
            {
                List<ProjectEntity> projects = await BusinessLogic.GetAllProjectsAsync();
                // Only projects whose content is downloaded are shown.
                projects = projects.Where(p => p.ContentDownloaded).ToList();
                string currentProj = await Settings.Get(SettingsDefinitions.current_project);
                // If two projects share the current id, SingleOrDefault throws; the catch below
                // then yields FAILURE.
                ProjectEntity actualProject = projects.SingleOrDefault(p => p.GlobalID.Is(currentProj));

                // Sorted by DisplayName, then the current project is moved to the top. For
                // example, B, C, A with C current become A, B, C and then C, A, B.
                List<ProjectEntity> projectsList = projects.OrderBy(key => key.DisplayName).ToList();
                if (actualProject != null)
                {
                    projectsList.Remove(actualProject);
                    projectsList.Insert(0, actualProject);
                }

                Items.Clear();
                foreach (ProjectEntity project in projectsList)
                {
                    // Skips projects without a fully downloaded non-drawing form. All is true for
                    // an empty list, so a project with no forms is skipped as well.
                    if (project.DocumentFormEntityList.All(form => !form.FullyDownloaded || form.IsDrawingForm()))
                    {
                        continue;
                    }

                    TranslationService.FillNonPersistentProperties(project);

                    Items.Add(new GroupedViewModel<ChoosableViewModel>(Theme.Light)
                    {
                        Header = project.DisplayName,
                        Id = project.GlobalID
                    });

                    foreach (DocumentFormEntity docForm in project.DocumentFormEntityList.Where(form => form.FullyDownloaded && !form.IsDrawingForm()))
                    {
                        TranslationService.FillNonPersistentProperties(docForm);
                        // Items.Last() is the group added just above, so each row goes under its
                        // own project.
                        Items.Last().Add(new ChoosableViewModel(ViewCellType.NormalPicker, docForm.GlobalID,
                            docForm.DisplayName, TappedCommand, LongPressingCommand)
                        {
                            Choose = docForm.FavoriteDocumentType
                        });
                    }
                }

                return OperationResult.OK;
            }
            catch (Exception e)
            {
                Logger.Error("ReadAllProjectsForManageProjects exception: ", e);
                return OperationResult.FAILURE;
            }
            finally
            {
                // Runs on success and failure alike, so it hides the indicator shown by the
                // constructor or by a long press.
                ActivityIndicator.HideIfVisible();
            }
        }

        private void ItemTapped(object viewModel)
        {
            if (viewModel is ChoosableViewModel vm)
            {
                // Only flips the row in memory; nothing is stored until Save runs.
                vm.Choose = !vm.Choose;
            }
        }

        private async Task ProjectLongPressing(object viewModel)
        {
            // Group headers are not ChoosableViewModel instances, so only document-type rows can
            // start a removal.
            if (viewModel is ChoosableViewModel selectedItem)
            {
                bool delete = await AlertService.ShowLocalisedYesNoSelector("alert", "removeDocumentType", "yes", "no");
                if (delete)
                {
                    ActivityIndicator.Show(TranslationService.Localize("wait"));
                    bool doneDelete = await DeleteDocumentType(selectedItem.Id);
                    if (doneDelete)
                    {
                        // Reloads the list, and FillList hides the wait indicator in its finally
                        // block.
                        await FillList();
                        MessageService.Send(IoCMessageCodes.RefreshSideBar);
                    }
                    else
                    {
                        ActivityIndicator.HideIfVisible();
                    }
                }
            }
        }

        private async Task<bool> DeleteDocumentType(string globalId)
        {
            try
            {
                DocumentFormEntity docFormToRemove = await BusinessLogic.GetDocumentFormWithChildren(globalId);
                return await DeleteSelectedDocumentForm(docFormToRemove, globalId);
            }
            catch (Exception e)
            {
                Logger.Error("DeleteDocumentType exception: ", e);
                ActivityIndicator.HideIfVisible();
                // The indicator is hidden before the exception is rethrown, because the caller
                // skips its own hiding when an exception propagates.
                throw;
            }
        }

        private async Task<bool> DeleteSelectedDocumentForm(DocumentFormEntity docFormToRemove, string globalId)
        {
            await BusinessLogic.DeleteDocumentForm(docFormToRemove, DeleteOption.KeepInDb);
            // Per-form filter settings are keyed by the form's GlobalID followed by a fixed
            // suffix, so both keys belonging to this form are removed.
            await Settings.DeleteSetting($"{globalId}{SettingsDefinitions.downloadFilter_criteria}");
            await Settings.DeleteSetting($"{globalId}{SettingsDefinitions.filter_criteria}");
            // Finds the project that owns the removed form, or uses the current project when no
            // project lists it.
            ProjectEntity project = (await BusinessLogic.GetAllProjectsAsync())
                .FirstOrDefault(p => p.DocumentFormEntityList.Any(form => form.GlobalID.Is(globalId)))
                ?? await BusinessLogic.GetCurrentProjectWithChildrenAsync();
            // The id list includes the removed form and is read lazily when ShouldDeleteProject
            // enumerates it.
            IEnumerable<string> docFormIds = project.DocumentFormEntityList.Select(docForm => docForm.GlobalID);
            ICachingService cachingService = CoreServices.IoC.Get<ICachingService>();
            // The null-conditional call skips clearing when no caching service is registered.
            cachingService?.ClearAll();
            if (await ShouldDeleteProject(docFormIds))
            {
                await BusinessLogic.DeleteProject(project, DeleteOption.KeepInDb);
            }

            await SetupNewActiveDocumentForm(project);
            return true;
        }

        private async Task<bool> ShouldDeleteProject(IEnumerable<string> Ids)
        {
            List<DocumentFormEntity> docForms = new List<DocumentFormEntity>();
            foreach (string id in Ids)
            {
                docForms.Add(await BusinessLogic.GetDocumentFormWithChildren(id));
            }
            // The project is removed only if none of its forms, reloaded after the deletion, is
            // fully downloaded. An empty id list also gives true.
            return docForms.All(docForm => !docForm.FullyDownloaded);
        }

        private async Task SetupNewActiveDocumentForm(ProjectEntity oldPproject)
        {
            MessageService.Send(IoCMessageCodes.RefreshSideBar);
            // Items still holds the list from before the deletion, since FillList runs only after
            // this method returns. One group with one row therefore means the removed form was the
            // only one listed, so the current selection is cleared and the user must pick a
            // project.
            if (Items.Count == 1 && Items.First().Count == 1)
            {
                await ClearAllProjectSettings();
                await NavigationService.GoToPickProjectAsync(PageType.WithHamburgerButton);
            }
            else
            {
                DocumentFormEntity newDocumentForm = null;
                List<ProjectEntity> projects = await BusinessLogic.GetAllProjectsAsync();
                // The lambda returns true while no fully downloaded document type has been found.
                // It stops at the first project that has one, and newDocumentForm keeps that form.
                await projects.ForEachAsync(async proj =>
                {
                    List<DocumentFormEntity> docForms = proj.DocumentFormEntityList;
                    newDocumentForm = docForms.FirstOrDefault(docForm => docForm.FullyDownloaded && !docForm.IsDrawingForm());
                    return newDocumentForm is null;
                });
                // Makes the first fully downloaded non-drawing form found the current document
                // form and project.
                await Settings.SetCurrentDocumentFormAndProject(newDocumentForm.GlobalID, BusinessLogic, TranslationService);
                // A progress page covers the filter-criteria recommender while it is told that the
                // document form changed.
                await NavigationService.ShowProgressBarPage("");
                await BusinessLogic.GetFilterCriteriaRecommender().NotifyDocumentFormChanged();
                await NavigationService.HideProgressBarPage();
            }
        }

        public async Task<bool> OnHardwareBackButtonPressedAsync(bool baseResult)
        {
            // When the base handling returns false, the favourites are saved, which also navigates
            // to the start page. The method returns true in every case.
            if (!baseResult)
            {
                await Save();
            }
            return true;
        }

        private async Task ClearAllProjectSettings()
        {
            // Removes all four current project and document form keys, so nothing stays selected
            // before the user picks a project.
            await Settings.DeleteSetting(SettingsDefinitions.current_project);
            await Settings.DeleteSetting(SettingsDefinitions.current_project_name);
            await Settings.DeleteSetting(SettingsDefinitions.current_documentform);
            await Settings.DeleteSetting(SettingsDefinitions.current_documentform_name);
        }
    }
}
