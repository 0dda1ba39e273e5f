/*
 * Backs a page that saves a check document with a title and a reject flag, either for one document
 * or for a multiselection of documents. The bottom save button saves through the document editor,
 * refreshes the affected list entries and pops back one page, or two when the page was opened from
 * fullscreen. The back command is replaced here so that it asks before discarding changed fields.
 */
using CoreServices;
using CoreServices.Base;
using CoreServices.Base.Components.ToolBar;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace LocalServices.VMs.Pages
{
    public class AcceptPageVM : AddDocumentPageVM
    {
        private readonly string _title;
        private readonly bool   _reject;
        private          bool   _fromFullscreen;
        private          int    _docId;

        private List<int> _multiselectionIds;

        public ICommand BottomButtonCommand { get; set; }

        public AcceptPageVM(IServicePack servicePack, QualityDocumentEditorVM documentVM, string title, bool reject, bool fromFullscreen, int docID, IEnumerable<int> multiselectionIds = null) : base(servicePack, documentVM)
        {
            IsBottomButtonVisible = true;
            _title                = title;
            _reject               = reject;
            _fromFullscreen       = fromFullscreen;
            _docId                = docID;
            // A null argument leaves the list null; otherwise the ids are copied into a new list.
            if(multiselectionIds != null) _multiselectionIds = multiselectionIds.ToList();
            Initialize();
        }

        protected override void InitializeBottomToolBar()
        {
        }

        protected override void InitializeCommands()
        {
            BottomButtonCommand = new SequentialCommand(async () =>
                {
                    // With no fields there is nothing to save, and the method returns before the
                    // activity indicator is shown.
                    if (!_documentEditorVM.FieldAndComponent.Any())
                        return;

                    ActivityIndicator.Show(TranslationService.Localize("wait"));

                    bool saved = await _documentEditorVM.SaveCheckDocument(validateBeforeSave: true, _title, _reject, _multiselectionIds);

                    if (saved)
                    {
                        List<int> docsToUpdate = new List<int>() {_docId};
                        // A non-empty multiselection replaces the single id. For example, docId 7
                        // with ids [3, 5] updates [3, 5], while a null or empty list updates [7].
                        if (_multiselectionIds != null && _multiselectionIds.Any()) docsToUpdate = _multiselectionIds;

                        await ViewRefresh.UpdateList(docsToUpdate);

                        ViewRefresh.UpdateController(ViewRefresh.GetController());
                        
                        await NavigationService.PopPageAsync(true);
                        
                        // When the page was opened from the fullscreen view, the page below is
                        // popped as well.
                        if (_fromFullscreen)
                        {
                            await NavigationService.PopPageAsync(true);
                        }
                        
                    }

                    // Reached whether or not the save succeeded, so a failed save leaves the user
                    // on this page with the indicator hidden.
                    ActivityIndicator.Hide();
                }
              , CommandMode.RunOneAtTheTime
              , name: "Bottom Save Button");

            BackButtonPressed = new SequentialCommand(async () =>
                {
                    // Defaults to leaving. Only changed fields make the outcome depend on the
                    // yes/no alert, where "no" keeps the page open.
                    bool reject = true;

                    if (_documentEditorVM.AreFieldsChanged())
                    {
                        reject = await AlertService.ShowLocalisedYesNoSelector("alert", "exitWithoutSaving", "yes", "no");
                    }

                    if (reject)
                    {
                        RemoveAttachments();
                        await NavigationService.PopPageAsync(true);
                    }
                }
              , CommandMode.RunOneAtTheTime
              , name: "Back button");
        }

        protected override void InitializeNavigationBar()
        {
            NavigationBar = new NavigationBarViewModel();
            // Uses the back command assigned in InitializeCommands, so that must have run first.
            NavigationBar.LeftToolBar = new ToolBarViewModel().AddIcon(FontAwesomeIcons.far_uniF060,
                                                                       BackButtonPressed,
                                                                       "BackButtonTest",
                                                                       FontAwesomeStyle.Solid,
                                                                       TpColors.PrimaryOnDarkColor);
            NavigationBar.Show();
        }

        protected override void InitializeUpperToolBar()
        {
        }
    }
}
