/*
 * Lists the drawing documents of one document form and lets the user narrow them by values of the
 * form's "location_properties" fields. The constructor starts InitializeFilterPage, which loads
 * the form, its downloaded documents and fields, collects the chosen value Ids per field and fills
 * the filter list and drawing list. With zero or one visible document it may then alert or open
 * the drawing at once. Clicking a filter field pushes the current filter list onto a stack and
 * shows that field's values, and back pops it. _filterCriteria maps field GlobalIDs to selected
 * value Ids, is shared by every handler and drives every rebuild of the drawing list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CoreServices;
using System.Windows.Input;
using CoreServices.Base;
using CoreServices.Base.Components.ToolBar;
using LocalServices.VMs.Components;
using CoreServices.Services;
using CoreServices.StorageService.Models;
using CoreServices.QueryManager.Models;
using Logger = VelvoNia.Common.Logger;

namespace LocalServices.VMs.Pages
{
    /// <summary>
    /// Callers can await Initialization to wait for the load the constructor starts.
    /// InitializationError is fixed to false.
    /// </summary>
    public class DrawingFilterPageViewModel: BasePageViewModel, IAsyncInitialization
    {
        /// <summary>
        /// Either strategy may be null. Without the action strategy, drawing clicks do nothing;
        /// without the back strategy, leaving the page pops it from NavigationService.
        /// </summary>
        readonly IDrawingActionStrategy _drawingActionStrategy;
        readonly IDrawingBackActionStrategy _drawingBackActionStrategy;
        readonly string _drawingFromId;

        /// <summary>
        /// Pairs each location field with the stored value string of every downloaded document at
        /// that field's SequenceNumber. The inner sequence is lazy and reads _downloadedDocuments
        /// when enumerated.
        /// </summary>
        List<(FieldTypeEntity, IEnumerable<string>)> _posibleValues;
        /// <summary>
        /// Holds the parent filter lists. A non-empty stack means a single field's value picker is
        /// on screen.
        /// </summary>
        Stack<PickListViewModel<FilterCriteriaViewModel>> _filterListStack = new Stack<PickListViewModel<FilterCriteriaViewModel>>();
        DocumentFormEntity _drawingForm;
        /// <summary>
        /// Keyed by field GlobalID, with the selected value Ids as the value. Entries written by
        /// FieldTypeValueClicked hold exactly one Id, and a key is removed once its list empties.
        /// </summary>
        IDictionary<string, List<string>> _filterCriteria;
        /// <summary>
        /// Gains an entry only for fields that have at least one document value. CriteriaClicked
        /// and FieldTypeValueClicked index it directly.
        /// </summary>
        IDictionary<string, FieldTypeEntity> _fieldTypeGlobalID_FieldTypeEntities;
        /// <summary>
        /// For each field, the distinct Ids that are marked chosen in at least one document's
        /// value.
        /// </summary>
        IDictionary<string, HashSet<string>> _possibleFilterCriteria;
        IEnumerable<DownloadedDocumentEntity> _downloadedDocuments;
        IEnumerable<FieldTypeEntity> _fieldTypeEntities;

        public PickListViewModel<FilterCriteriaViewModel> FilterList
        {
            get => GetValue<PickListViewModel<FilterCriteriaViewModel>>();
            protected set => SetValue(value);
        }

        public PickListViewModel<ChoosableViewModel> DrawingList
        {
            get => GetValue<PickListViewModel<ChoosableViewModel>>();
            protected set => SetValue(value);
        }

        public Task Initialization { get; }
        /// <summary>
        /// Set when the page handled itself on load, either by opening the only drawing or by
        /// showing the no-drawings alert through the back strategy.
        /// </summary>
        public bool DrawingAlreadySelected { get; private set; }

        #region Commands
        public ICommand BackCommand { get; protected set; }
        public ICommand DrawingClickedCommand { get; protected set; }
        public ICommand FilterCriteriaClickedCommand { get; protected set; }
        public ICommand RemoveGroupCriteriaCommand { get; protected set; }
        public ICommand RefreshCommand { get; protected set; }
        #endregion

        #region Constructors
        public DrawingFilterPageViewModel(string drawingID, IServicePack servicePack)
            : this(drawingID, null, null, servicePack) { }

        public DrawingFilterPageViewModel(string drawingID, IDrawingActionStrategy drawingActionStrategy, IDrawingBackActionStrategy drawingBackActionStrategy, IServicePack servicePack)
            : this(drawingID, drawingActionStrategy, drawingBackActionStrategy, null, servicePack) { }

        public DrawingFilterPageViewModel(string drawingID, IDictionary<string, List<string>> filter, IServicePack servicePack)
            : this(drawingID, null, null, filter, servicePack) { }

        /// <summary>
        /// The filter may be null; GenerateDrawings then replaces it with an empty dictionary. The
        /// load is started here, not awaited.
        /// </summary>
        public DrawingFilterPageViewModel(string drawingID, IDrawingActionStrategy drawingActionStrategy, IDrawingBackActionStrategy drawingBackActionStrategy, IDictionary<string, List<string>> filter, IServicePack servicePack)
            : base(servicePack)
        {
            _filterCriteria = filter;
            _drawingFromId = drawingID;
            BlockBackButtonOnThisPage();
            _drawingActionStrategy = drawingActionStrategy;
            _drawingBackActionStrategy = drawingBackActionStrategy;

            // Routing the hardware button to BackPressed makes it step out of a value picker
            // first, instead of leaving the page at once.
            OnHardwareButtonPressedAsync = BackPressed;

            Initialize();
            Initialization = InitializeFilterPage();
        }
        #endregion

        protected override void InitializeCommands()
        {
            DrawingClickedCommand = new SequentialCommand(DrawingClicked, CommandMode.RunOneAtTheTime, double.NaN, "Drawing selected for viewing");

            FilterCriteriaClickedCommand = new SequentialCommand(CriteriaClicked, CommandMode.RunOneAtTheTime, double.NaN, "Add drawing filtering criteria");

            BackCommand = new SequentialCommand(() => BackPressed(false), CommandMode.RunOneAtTheTime, double.NaN, "Back button");

            RemoveGroupCriteriaCommand = new SequentialCommand(RemoveGroupCriteria, CommandMode.RunOneAtTheTime, 500, "Remove group criteria");

            RefreshCommand = new SequentialCommand(RefreshPressed, CommandMode.RunOneAtTheTime, double.NaN, "Refresh drawings");
        }

        protected override void InitializeNavigationBar()
        {
            var leftToolBar = new ToolBarViewModel()
                .AddIcon(FontAwesomeIcons.Back, BackCommand, "BackButtonTest", color: TpColors.DarkBlue);

            var rightToolBar = new ToolBarViewModel()
                .AddIcon(FontAwesomeIcons.Refresh, RefreshCommand, "RefreshButtonTest", color: TpColors.DarkBlue);

            NavigationBar = new NavigationBarViewModel
            {
                Title = TranslationService.Localize(TranslationCodes.Drawings),
                LeftToolBar = leftToolBar,
                RightToolBar = rightToolBar
            };

            NavigationBar.Show();
        }

        protected override void InitializeUpperToolBar() {}

        protected override void InitializeBottomToolBar() {}

        #region Data loading

        /// <summary>
        /// The zero-or-one-document defaults run only on this first load. RefreshFilterPage
        /// discards the list, so a refresh never auto-opens a drawing.
        /// </summary>
        async Task InitializeFilterPage()
        {
            List<DownloadedDocumentEntity> drawingDocuments = await GenerateDrawings();
            await HandleDefaultBehaviours(drawingDocuments);
        }

        async Task RefreshFilterPage()
            => _ = await GenerateDrawings();

        /// <summary>
        /// Each call rebuilds both lists, the field lookup, the candidate criteria and the stack.
        /// _filterCriteria is kept, so a user's selections survive a refresh and are shown again in
        /// the new cells.
        /// </summary>
        async Task<List<DownloadedDocumentEntity>> GenerateDrawings()
        {
            _drawingForm = await BusinessLogic.GetDocumentFormWithChildren(_drawingFromId);

            _downloadedDocuments = await BusinessLogic.GetDownloadedDocuments(_drawingForm);
            _fieldTypeEntities = await BusinessLogic.GetFieldsForDocumentForm(_drawingForm);

            DrawingList = new PickListViewModel<ChoosableViewModel>(CollectionMode.Normal);
            FilterList = new PickListViewModel<FilterCriteriaViewModel>(CollectionMode.Normal);

            _fieldTypeGlobalID_FieldTypeEntities = new Dictionary<string, FieldTypeEntity>();
            _filterListStack = new Stack<PickListViewModel<FilterCriteriaViewModel>>();
            if (_filterCriteria == null) _filterCriteria = new Dictionary<string, List<string>>();

            var fieldIndexes = _fieldTypeEntities.Where(field => field.ParentSectionIdentifier.Is("location_properties"))
                                                 .Select(field => (field, field.SequenceNumber));

            // For example, a field with SequenceNumber 3 and two documents yields (field,
            // [doc1.FieldValues[3], doc2.FieldValues[3]]).
            _posibleValues = fieldIndexes.Select((fieldTuple) => (fieldTuple.field, _downloadedDocuments.Select((doc) => doc.FieldValues[fieldTuple.SequenceNumber])))
                                         .ToList();
            _possibleFilterCriteria = new Dictionary<string, HashSet<string>>();

            await FillFilterCriteria(_posibleValues);

            return FillDrawingList();
        }

        /// <summary>
        /// Zero documents leads to QuitNoDocuments, one leads to SelectFirstDocument, and more
        /// leave the list for the user.
        /// </summary>
        async Task HandleDefaultBehaviours(List<DownloadedDocumentEntity> visibleDocuments)
        {
            if (visibleDocuments.Count == 0) await QuitNoDocuments(visibleDocuments);
            else if (visibleDocuments.Count == 1) await SelectFirstDocument(visibleDocuments);
        }

        /// <summary>
        /// Acts only when a back strategy exists. It shows the alert and hides the home progress,
        /// but does not navigate.
        /// </summary>
        async Task QuitNoDocuments(List<DownloadedDocumentEntity> visibleDocuments)
        {
            if (_drawingBackActionStrategy != null)
            {
                DrawingAlreadySelected = true;
                await AlertService.ShowLocalisedInfoAlert("alert", "noDrawingsInThisLocation", "ok");
                IoC.MessageService.Send(IoCMessageCodes.HideProgressAtHome);
            }
        }

        /// <summary>
        /// The drawing opens automatically only when the single document has exactly one PDF
        /// attachment and an action strategy is set. Otherwise the list simply stays on screen.
        /// </summary>
        async Task SelectFirstDocument(List<DownloadedDocumentEntity> visibleDocuments)
        {
            DownloadedDocumentEntity drawingDoc = visibleDocuments.First();
            IEnumerable<AttachementStruct> drawingPdfs = drawingDoc.ReallyAllAttachmentStructs().Where(att => att.MimeClass == MimeClass.PdfDocument);
            if (drawingPdfs.Count() == 1)
            {
                AttachementStruct drawingPdf = drawingPdfs.First();

                if (_drawingActionStrategy != null)
                {
                    DrawingAlreadySelected = true;
                    drawingDoc.DocumentFormEntity = _drawingForm;
                    await _drawingActionStrategy.ExecuteAsync(drawingDoc, drawingPdf, NavigationService, 1);
                }
            }
        }
        
        #endregion
        
        #region Business logic stuff here

        /// <summary>
        /// The payload is the (document, attachment) tuple built in FillDrawingList. The form is
        /// attached to the document before the strategy runs.
        /// </summary>
        async Task DrawingClicked(object clickedDrawing)
        {
            if (clickedDrawing is ChoosableViewModel drawing)
            {
                if (_drawingActionStrategy != null)
                {
                    (DownloadedDocumentEntity doc, AttachementStruct attach) = (ValueTuple<DownloadedDocumentEntity, AttachementStruct>)drawing.Payload;
                    doc.DocumentFormEntity = _drawingForm;
                    await _drawingActionStrategy.ExecuteAsync(doc, attach, NavigationService, 2);
                }
            }
        }
        /// <summary>
        /// The dictionary is copied, but its lists are the same instances as in _filterCriteria.
        /// The method builds one row per PDF attachment, so a document with two PDFs gives two
        /// rows. It returns the filtered documents, not the rows, which is what
        /// HandleDefaultBehaviours counts.
        /// </summary>
        List<DownloadedDocumentEntity> FillDrawingList()
        {
            Dictionary<string, List<string>> choosenFilterCriteria = _filterCriteria.ToDictionary((keyValuePair) => keyValuePair.Key, (valuePair) => valuePair.Value);

            // The key selector passes field GlobalID, the same key used in _filterCriteria.
            var filteredDocuments = DocumentFilterService.Filter(_downloadedDocuments, choosenFilterCriteria, _drawingForm, (field) => field.GlobalID)
                                                                 .ToList();
            DrawingList.Items.Clear();
            foreach (var document in filteredDocuments)
            {
                TranslationService.FillNonPersistentProperties(document);
                var attachements = document.ReallyAllAttachmentStructs().Where(att => att.MimeClass == MimeClass.PdfDocument);
                foreach (var attachement in attachements)
                {
                    // The row Id is the document GlobalID. The shown text is the attachment path
                    // after RemoveAttachmentUniqueID.
                    DrawingList.Items.Add(new ChoosableViewModel(ViewCellType.Normal, document.GlobalID, attachement.Path.RemoveAttachmentUniqueID(), DrawingClickedCommand)
                    {
                        Payload = (document, attachement)
                    });
                }
            }
            return filteredDocuments;
        }

        /// <summary>
        /// Each document value is parsed as a JSON array of objects. Items whose "Choose" text,
        /// lower-cased, passes Is against "true" contribute their "Id" to the field's set, and the
        /// HashSet merges repeats across documents. A value that parses to null adds nothing but
        /// still registers the field.
        /// </summary>
        async Task FillFilterCriteria(List<(FieldTypeEntity, IEnumerable<string>)> posibleValues)
        {
            foreach ((FieldTypeEntity fieldTypeEntity, IEnumerable<string> possibleFieldValues) in posibleValues)
            {
                foreach (var value in possibleFieldValues)
                {
                    var valueTokens = JsonConvert.DeserializeObject<List<JToken>>(value);

                    // The first value seen for a field registers it in both dictionaries and
                    // translates its names once.
                    if (!_possibleFilterCriteria.ContainsKey(fieldTypeEntity.GlobalID))
                    {
                        _possibleFilterCriteria.Add(fieldTypeEntity.GlobalID, new HashSet<string>());
                        _fieldTypeGlobalID_FieldTypeEntities.Add(fieldTypeEntity.GlobalID, fieldTypeEntity);
                        TranslationService.FillNonPersistentProperties(fieldTypeEntity);
                    }

                    if (valueTokens != null)
                    {
                        _possibleFilterCriteria[fieldTypeEntity.GlobalID].AddRange(valueTokens.Where((val) => val["Choose"].Value<string>().ToLower().Is("true")).Select((val) => val["Id"].Value<string>()));
                    }
                }

                // A filter cell appears only for fields with at least one chosen Id. The "
                // (Identification)" suffix is cut from the name, so "Floor (FLR)" becomes "Floor"
                // when Identification is "FLR".
                if (_possibleFilterCriteria.ContainsKey(fieldTypeEntity.GlobalID) &&  _possibleFilterCriteria[fieldTypeEntity.GlobalID].IsNotEmpty())
                {
                    FilterList.Items.Add(new FilterCriteriaViewModel(ViewCellType.FilterNormal, fieldTypeEntity.GlobalID, fieldTypeEntity.DisplayName?.Replace($" ({fieldTypeEntity.Identification})", ""),
                                                                     FilterCriteriaClickedCommand, TranslationService)
                    {
                        RemoveCriteriaCommand = RemoveGroupCriteriaCommand
                    });

                    // Passing null lets ModifySelectedCriteria show any preselected criteria for
                    // this field, or the "all" text when there are none.
                    await ModifySelectedCriteria(null, fieldTypeEntity.GlobalID);
                }
            }
        }

        /// <summary>
        /// Swaps the back icon for a close icon and pushes the current list. It then shows a picker
        /// of the field's codes that are among the possible Ids, in the field's code order.
        /// NameInCurentLanguage must return one name per code in the same order, because names and
        /// ids are paired by index. Each row carries the field GlobalID as payload for
        /// FieldTypeValueClicked.
        /// </summary>
        void CriteriaClicked(object clicked)
        {
            if (clicked is ChoosableViewModel filterField)
            {
                NavigationBar.LeftToolBar.Items[0].Title = FontAwesomeIcons.Close;
                // Only cells created in FillFilterCriteria carry Ids present in this dictionary.
                var criteria = _possibleFilterCriteria[filterField.Id].ToList();
                if (criteria.IsNotEmpty())
                {
                    _filterListStack.Push(FilterList);
                    var fieldEntity = _fieldTypeGlobalID_FieldTypeEntities[filterField.Id];
                    
                    FilterList = new PickListViewModel<FilterCriteriaViewModel>(CollectionMode.Normal) { Id = fieldEntity.GlobalID };
                    var codes = fieldEntity.FieldCodesList.codes;
                    var criterias = codes.Where((code) => criteria.Contains(code.identification)).ToList();
                    var names = TranslationService.NameInCurentLanguage(criterias).ToList();
                    var ids = criterias.Select((code) => code.identification).ToList();
                    for (int i = 0; i < ids.Count; i++)
                    {
                        var isChecked = false;
                        if (_filterCriteria.ContainsKey(fieldEntity.GlobalID)) isChecked = _filterCriteria[fieldEntity.GlobalID].Contains(ids[i]);
                        FilterList.Items.Add(new FilterCriteriaViewModel(ViewCellType.NormalPicker, ids[i], names[i], new SequentialCommand(FieldTypeValueClicked, CommandMode.RunOneAtTheTime, double.NaN, "Filter criteria selected"), TranslationService)
                        {
                            Choose = isChecked,
                            Payload = fieldEntity.GlobalID
                        });
                    }
                    OnPropertyChanged("FilterList");
                }
            }
        }

        /// <summary>
        /// Drops the whole selection for one field, resets its cell to the "all" text and filters
        /// the drawings again.
        /// </summary>
        async Task RemoveGroupCriteria(object sender)
        {
            if (sender is FilterCriteriaViewModel viewModel)
            {
                _filterCriteria.Remove(viewModel.Id);
                await ModifySelectedCriteria(null, viewModel.Id);
                FillDrawingList();
            }
        }

        /// <summary>
        /// Works as a single-select toggle per field. For example, with A selected, clicking B
        /// leaves only B; clicking B again removes the field's key, so the field no longer
        /// restricts the drawings. The drawing list is filtered again after every click.
        /// </summary>
        void FieldTypeValueClicked(object value)
        {
            if (value is ChoosableViewModel filterValue)
            {
                var currentValue = filterValue.Choose;
                // The dictionary is keyed by GlobalID, so this equals the payload string itself.
                var globalKey = _fieldTypeGlobalID_FieldTypeEntities[(string)filterValue.Payload].GlobalID;
                if (_filterCriteria.ContainsKey(globalKey))
                {
                    foreach (var item in FilterList.Items) item.Choose = false;
                    _filterCriteria[globalKey].Clear();
                    filterValue.Choose = !currentValue;
                    if (filterValue.Choose) _filterCriteria[globalKey].Add(filterValue.Id);
                    if (_filterCriteria[globalKey].IsEmpty()) _filterCriteria.Remove(globalKey);
                }
                else
                {
                    filterValue.Choose = true;
                    _filterCriteria.Add(globalKey, new List<string> { filterValue.Id });
                }

                FillDrawingList();
            }
        }
        #endregion

        #region Hardware back button override
        /// <summary>
        /// Both branches return true. Inside a value picker it returns to the parent list and
        /// updates that field's summary cell. At the top level it hides the home progress and
        /// leaves the page.
        /// </summary>
        async Task<bool> BackPressed(bool backButtonStatus)
        {
            if (_filterListStack.IsNotEmpty())
            {
                // Read before popping, because only the picker list carries the field GlobalID set
                // by CriteriaClicked.
                string fieldID = FilterList.Id;

                // Pop before updating the cell, since GetCell searches the current FilterList and
                // the field's summary cell lives in the parent list.
                FilterList = _filterListStack.Pop();

                if (_filterCriteria.IsNotNullOrEmpty() && _filterCriteria.ContainsKey(fieldID))
                {
                    await ModifySelectedCriteria(_filterCriteria[fieldID], fieldID);
                }
                else
                {
                    var viewCell = GetCell(fieldID);
                    SetViewCellProperties(viewCell, string.Join(", ", TranslationService.Localize("FilterPageAll")), FontAwesomeIcons.Checkbox, FontAwesomeStyle.Regular, TpColors.Gray);
                }

                OnPropertyChanged("FilterList");
                NavigationBar.LeftToolBar.Items[0].Title = FontAwesomeIcons.Back;
            }
            else
            {
                MessageService.Send(IoCMessageCodes.HideProgressAtHome);
                if (_drawingBackActionStrategy != null) await _drawingBackActionStrategy.ExecuteAsync(NavigationService);
                else await NavigationService.PopPageAsync();
            }
            return true;
        }
        #endregion

        #region Refreshing Pressed

        /// <summary>
        /// Downloads only drawings whose hrefs match no GlobalID of the documents already loaded,
        /// then rebuilds the page. For example, fetched hrefs [a, b, c] against loaded [a, b] give
        /// [c], and the message reports 1. Any exception is logged and swallowed, and the indicator
        /// is hidden either way.
        /// </summary>
        async Task RefreshPressed()
        {
            ActivityIndicator.Show(TranslationService.Localize("drawingsUpdating"));
            try
            {
                var project = await BusinessLogic.GetCurrentProjectWithChildrenAsync();

                var fetchedDocuments = await BusinessLogic.FetchDrawingsDocuments(project, _drawingForm);

                List<string> newDrawings = fetchedDocuments.DocumentHrefs.Where((doc) => !_downloadedDocuments.Select((filtered) => filtered.GlobalID).Contains(doc)).ToList();

                if (newDrawings.IsNotEmpty())
                {
                    var message = string.Format(TranslationService.Localize("drawingsUpdated"), newDrawings.Count);
                    await BusinessLogic.DownloadDrawingsFromHref(newDrawings, _drawingForm);
                    await RefreshFilterPage();
                    await AlertService.ShowInfoAlert(TranslationService.Localize("alert"), message, TranslationService.Localize("ok"));
                }
                else
                {
                    await AlertService.ShowLocalisedInfoAlert("alert", "drawingsUpToDate", "ok");
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error refreshing drawings", ex);
            }
            
            ActivityIndicator.Hide();
        }
        #endregion

        #region FilterCriteria Methods

        /// <summary>
        /// Updates a field's summary cell. With no values given and no stored selection, the cell
        /// shows the "all" text in gray. Otherwise it uses the given values, or the stored ones,
        /// and lists the names of the matching codes in the field's code order, in red. fieldID
        /// must name a location field that has a cell in the current FilterList.
        /// </summary>
        async Task ModifySelectedCriteria(IList<string> newValues, string fieldID)
        {
            var viewCell = GetCell(fieldID);
            if (newValues.IsNullOrEmpty() && !_filterCriteria.ContainsKey(fieldID))
            {
                _filterCriteria.Remove(fieldID);
                SetViewCellProperties(viewCell, string.Join(", ", TranslationService.Localize("FilterPageAll")), "\uF3C5", FontAwesomeStyle.Regular, TpColors.Gray);
            }
            else
            {
                if (newValues.IsNullOrEmpty() && _filterCriteria.ContainsKey(fieldID)) newValues = _filterCriteria[fieldID];

                var fieldTypes = _fieldTypeEntities.Where((field) => field.ParentSectionIdentifier.Is("location_properties"));
                var fieldTypeEntity = fieldTypes.FirstOrDefault((field) => field.GlobalID.Is(fieldID));
                var codes = fieldTypeEntity.FieldCodesList.codes.Where((code) => newValues.Any((crit) => code.identification.Is(crit)));
                SetViewCellProperties(viewCell, string.Join(", ", TranslationService.NameInCurentLanguage(codes)), "\uF057", FontAwesomeStyle.Solid, TpColors.Red);
            }
        }

        /// <summary>
        /// Returns the first cell whose Id passes Is against fieldID, or null.
        /// </summary>
        FilterCriteriaViewModel GetCell(string fieldID) => FilterList.Items.FirstOrDefault((cell) => cell.Id.Is(fieldID));
        
        /// <summary>
        /// Writes the summary text, icon glyph, style and color of one filter cell.
        /// </summary>
        void SetViewCellProperties(FilterCriteriaViewModel viewCell, string selectedCriteria, string fontText, FontAwesomeStyle style, TpColors color)
        {
            viewCell.SelectedCriteria = selectedCriteria;
            viewCell.Text = fontText;
            viewCell.Style = style;
            viewCell.TextColor = color;
        }
        #endregion

        public bool InitializationError => false;
    }
}
