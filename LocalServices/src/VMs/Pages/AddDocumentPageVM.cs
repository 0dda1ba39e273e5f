/*
 * Turns a document editor handed in by the caller into a page: the constructor stores it, rebinds
 * the cancel-clean message and calls Initialize, whose overrides build the commands, navigation
 * bar, bottom toolbar and dialog. The toolbars take the command objects as they are when built, so
 * they rely on InitializeCommands having run first. Saving goes through the editor's save methods,
 * queues the touched ids for a list refresh and pops the page. Every back path runs through
 * OnHardwareBackButtonPressedAsync and calls RemoveAttachments before leaving. The editor field is
 * protected, so derived pages share it and may replace the commands.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CoreServices;
using CoreServices.Base;
using CoreServices.Base.Components;
using CoreServices.Base.Components.ToolBar;
using CoreServices.VMs;
using Newtonsoft.Json;

namespace LocalServices.VMs.Pages
{
    /// <summary>
    /// Editor page for adding or editing documents, with save, pinning, the plus dialog and the
    /// back handling.
    /// </summary>
    public class AddDocumentPageVM : BasePageViewModel
    {
        /// <summary>
        /// Set once in the constructor and never replaced here; the navigation bar, every command
        /// and the Components projection all read it, so a null editor makes Initialize throw.
        /// </summary>
        protected QualityDocumentEditorVM _documentEditorVM;

        /// <summary>
        /// False for this page; a derived page can switch it on after this constructor has
        /// finished.
        /// </summary>
        public bool       IsBottomButtonVisible { get => GetValue<bool>("IsBottomButtonVisible"); set => SetValue(value, "IsBottomButtonVisible"); }
        /// <summary>
        /// Virtual and stored through SetValue, unlike the two commands below, so a derived page
        /// may supply its own save command.
        /// </summary>
        public virtual ICommand SaveCommand   { get => GetValue<ICommand>("SaveCommand"); set => SetValue(value, "SaveCommand"); }
        public ICommand ShowDialogCommand     { get; set; }
        public ICommand TapThumbtackCommand   { get; set; }
        public QualityDocumentEditorVM DocumentEditor => _documentEditorVM;
        /// <summary>
        /// Select is deferred, so each enumeration reads the editor's current field list and yields
        /// only the second item of each pair, the component.
        /// </summary>
        public IEnumerable<IComponentVM> Components => _documentEditorVM.FieldAndComponent.Select(fieldAndComponent => fieldAndComponent.Item2);

        public AddDocumentPageVM(IServicePack servicePack, QualityDocumentEditorVM documentVM) : base(servicePack)
        {
            _documentEditorVM     = documentVM;
            IsBottomButtonVisible = false;

            // Unsubscribing first keeps only one CleanAfterCancelEdit handler when this page is
            // built again.
            MessageService.Unsubscribe(IoCMessageCodes.CleanAfterCancelEdit);

            // On an outside cancel, attachments are removed, the cancel is tracked and the home
            // progress indicator is hidden.
            MessageService.Subscribe(IoCMessageCodes.CleanAfterCancelEdit, async () =>
            {
                RemoveAttachments();
                AppCenterUtils.TrackEvent("Cancel document creating");
                MessageService.Send(IoCMessageCodes.HideProgressAtHome);
            });

            // Called after the editor is stored because InitializeNavigationBar reads its
            // read-only flag and mode.
            Initialize();
        }

        /// <summary>
        /// Builds four items in order: the plus icon for the dialog, the pin icon, and two text
        /// items holding a single space with no command.
        /// </summary>
        protected override void InitializeBottomToolBar()
        {
            
            // The pin icon must stay second, because TapThumbtackCommand recolors Items[1].
            BottomToolBar = new ToolBarViewModel().AddIcon(FontAwesomeIcons.far_uniF067,
                                                           ShowDialogCommand,
                                                           "showBottomDialogTest",
                                                           FontAwesomeStyle.Solid,
                                                           TpColors.PrimaryOnDarkColor).
                                                   AddIcon(FontAwesomeIcons.far_uniF08D,
                                                           TapThumbtackCommand,
                                                           "ThumbTackTest",
                                                           FontAwesomeStyle.Solid,
                                                           TpColors.PrimaryOnDarkColor).AddText(" ", null).AddText(" ", null);
            BottomToolBar.Show();
        }

        protected override void InitializeCommands()
        {
            // The flow is to save, queue the affected ids, refresh the lists and pop on success,
            // and always turn multi-select off at the end.
            SaveCommand = new SequentialCommand(async () =>
                                                        {
                                                            // A read-only document has nothing to save, so the
                                                            // save button only closes the page.
                                                            if (_documentEditorVM._readonly)
                                                            {
                                                                // Pops with true here, while the successful save
                                                                // below pops with false.
                                                                await NavigationService.PopPageAsync(true);
                                                                return;
                                                            }
                                                            
                                                            // An editor with no fields returns before the
                                                            // indicator is shown, so there is nothing to hide
                                                            // afterwards.
                                                            if (!_documentEditorVM.FieldAndComponent.Any())
                                                                return;

                                                            // Shown only after the empty-editor check, and
                                                            // hidden on both outcomes below.
                                                            ActivityIndicator.Show(TranslationService.Localize("wait"));

                                                            // Filled in either branch below even when the save
                                                            // fails, but read only when it succeeded.
                                                            List<int> docsToUpdate = new List<int>();

                                                            bool saved;
                                                            // Multi-select templates save all selected
                                                            // documents; every other mode saves the single
                                                            // document with the localized upload subject.
                                                            if (_documentEditorVM._documentEditorMode == DocumentEditorMode.EditMultiple)
                                                                saved = await _documentEditorVM.SaveMultipleDocuments();
                                                            else
                                                                saved = await _documentEditorVM.SaveDocument(validateBeforeSave: true, TranslationService.Localize("uploadSubject"));

                                                            // The template is saved and the edited id queued
                                                            // whatever the save result, while multi-select
                                                            // queues every local id instead.
                                                            if (_documentEditorVM._documentEditorMode != DocumentEditorMode.EditMultiple)
                                                            {
                                                                // For example, a failed single save still writes the
                                                                // template, then stops after hiding the indicator
                                                                // without refreshing or popping.
                                                                await _documentEditorVM.SaveDocumentTemplate();
                                                                docsToUpdate.Add(_documentEditorVM.EditedDocumentId);
                                                            }
                                                            else
                                                            {
                                                                docsToUpdate.AddRange(_documentEditorVM.EditedDocumentLocalIds);
                                                            }
                                                            
                                                            // Exit ActivityIndicator + reload actual page
                                                            if (saved)
                                                            {
                                                                // Refreshed lists are updated before popping, so the
                                                                // page underneath shows current data.
                                                                await ViewRefresh.UpdateList(docsToUpdate);

                                                                // Pops before hiding the indicator and the home
                                                                // progress, so those hides run after the page has
                                                                // been popped.
                                                                await NavigationService.PopPageAsync(false);

                                                                MessageService.Send(IoCMessageCodes.HideProgressAtHome);

                                                                ActivityIndicator.Hide();

                                                            }
                                                            else
                                                            {
                                                                // A failed save only hides the indicator and keeps
                                                                // the page open with the user's edits.
                                                                ActivityIndicator.Hide();
                                                            }

                                                            // Multi-select mode is turned off after the save
                                                            // attempt, even when the save failed.
                                                            if (_documentEditorVM._documentEditorMode == DocumentEditorMode.EditMultiple)
                                                            {
                                                                // Sent whether saved or not, so a failed
                                                                // multi-select save leaves the page open with
                                                                // multi-select turned off.
                                                                MessageService.Send(IoCMessageCodes.DisableMultiselectMode);
                                                            }

                                                        }
                                                      , CommandMode.RunOneAtTheTime
                                                      , name: "Save button");

            // Toggling must come before the recolor, since the color is read from the editor's
            // pinning flag after the toggle.
            TapThumbtackCommand = new SequentialCommand(() =>
                                                        {
                                                            _documentEditorVM.ToggleTemplatePinningMode();

                                                            // Assumes the bottom toolbar is a ToolBarViewModel;
                                                            // the cast yields null if it is not, and the recolor
                                                            // would then fail.
                                                            ToolBarViewModel bottomToolBar = BottomToolBar as ToolBarViewModel;

                                                            // The accent color marks pinning as on, the primary
                                                            // color marks it as off.
                                                            bottomToolBar.Items[1].Color = _documentEditorVM.PinningModeEnabled ? TpColors.Orange : TpColors.DarkBlue;
                                                        }
                                                      , CommandMode.RunOneAtTheTime
                                                      , name: "Thumbtack icon");

            // The navigation-bar back button and the hardware back key share one path; the true it
            // returns is discarded here.
            BackButtonPressed = new SequentialCommand(async () =>
                                                         {
                                                             await OnHardwareBackButtonPressedAsync();
                                                         }
                                                       , CommandMode.RunOneAtTheTime
                                                       , name: "Back button");

            // Dialog is created by InitializeBottomDialog, so this toggle relies on that override
            // having run.
            ShowDialogCommand = new SequentialCommand(() =>
                                                      {
                                                          if (Dialog.IsVisible)
                                                          {
                                                              Dialog.Hide();
                                                          }
                                                          else
                                                          {
                                                              Dialog.Show();
                                                          }
                                                      }, 
                                                      CommandMode.RunOneAtTheTime, 
                                                      name: "Plus button on ContentPage");
        }

        protected override void InitializeNavigationBar()
        {
            NavigationBar = new NavigationBarViewModel();
            // Read-only documents get icons on both sides, and the right icon runs SaveCommand,
            // which for a read-only editor only pops the page.
            if (_documentEditorVM._readonly)
            {
                NavigationBar.LeftToolBar = new ToolBarViewModel().AddIcon(FontAwesomeIcons.far_uniF060,
                                                                           BackButtonPressed,
                                                                           "BackButtonTest",
                                                                           FontAwesomeStyle.Solid,
                                                                           TpColors.PrimaryOnDarkColor);
                NavigationBar.RightToolBar = new ToolBarViewModel().AddIcon(FontAwesomeIcons.far_uniF023,
                                                                            SaveCommand,
                                                                            "saveButtonTest",
                                                                            FontAwesomeStyle.Solid,
                                                                            TpColors.PrimaryOnDarkColor);
            }
            else
            {
                // New documents get cancel on the left, and other editable modes get back.
                string key = _documentEditorVM._documentEditorMode == DocumentEditorMode.CreateNew ? "cancel" : "back";
                // The text buttons use the localized key chosen above; the save text runs the same
                // SaveCommand as the read-only icon.
                NavigationBar.LeftToolBar = new ToolBarViewModel().AddText(TranslationService.Localize(key), BackButtonPressed, "BackButtonTest");
                NavigationBar.RightToolBar = new ToolBarViewModel().AddText(TranslationService.Localize("save"), SaveCommand, "saveButtonTest");
            }

            NavigationBar.Show();
        }

        protected override void InitializeUpperToolBar()
        {
        }

        /// <summary>
        /// Replaced with a new dialog on each Initialize; its IsVisible flag decides both the plus
        /// toggle and the first step of a back press.
        /// </summary>
        protected override void InitializeBottomDialog()
        {
            Dialog = new DialogViewModel();
        }

        /// <summary>
        /// Closes the dialog first if it is open; otherwise leaves the page, prompting only for
        /// non-new documents with unsaved changes. Always returns true, so the back press counts as
        /// handled.
        /// </summary>
        public override async Task<bool> OnHardwareBackButtonPressedAsync()
        {
            // With the dialog open, the back press only closes it, and neither the page nor the
            // home progress is touched.
            if (Dialog.IsVisible)
            {
                Dialog.Hide();
            }
            else
            {
                // Sent before any prompt, so in multi-select a user who then declines to leave
                // stays on the page with multi-select already off.
                if (_documentEditorVM._documentEditorMode == DocumentEditorMode.EditMultiple)
                {
                    MessageService.Send(IoCMessageCodes.DisableMultiselectMode);
                }

                // New documents are discarded without a prompt, with the attachments removed and
                // the cancel tracked.
                if (_documentEditorVM._documentEditorMode == DocumentEditorMode.CreateNew)
                {
                    RemoveAttachments();
                    await NavigationService.PopPageAsync(true);

                    // Tracked only after the pop has completed.
                    AppCenterUtils.TrackEvent("Cancel document creating");
                }
                else
                {
                    // For edit modes other than new, NothingToSave decides whether leaving needs
                    // confirmation; with nothing to save the page closes at once.
                    bool nothingToSave = _documentEditorVM.NothingToSave();

                    if (!nothingToSave)
                    {
                        // Declining keeps the page open and the edits in place, but the home
                        // progress indicator is still hidden.
                        bool exit = await AlertService.ShowLocalisedYesNoSelector("alert", "exitWithoutSaving", "ok", "cancel");

                        if (exit)
                        {
                            RemoveAttachments();
                            await NavigationService.PopPageAsync(true);
                        }
                    }
                    else
                    {
                        RemoveAttachments();
                        await NavigationService.PopPageAsync(true);
                    }
                }

                // Sent after every branch of the else, and for new documents it follows the
                // tracked cancel.
                MessageService.Send(IoCMessageCodes.HideProgressAtHome);
            }

            // Returns true even when only the dialog was closed or the user declined to leave.
            return true;
        }

        /// <summary>
        /// Discards the attachments gathered in the editor whenever the page is left without
        /// saving.
        /// </summary>
        protected void RemoveAttachments()
        {
            // Called from every path that leaves without saving and from the cancel-clean message
            // handler; the save command in this class never calls it.
            _documentEditorVM.CleanupAfterCancel();
        }
    }
}
