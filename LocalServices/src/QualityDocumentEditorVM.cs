/*
 * Drives a quality document editor on top of DocumentEditorVM: it builds the FieldAndComponent
 * pairs for the current form and mode, fills them from the database, photos, a template or a
 * location, and writes them back. In AcceptReject mode it builds only the check-related fields and
 * compares stored status selections with the accept or reject side of the page.
 * SaveCheckDocumentImpl then merges the edited check fields into one or more downloaded documents,
 * cloning new check attachments for each further document. Other modes save through the base
 * SaveDocument together with the pins held in PdfPins. Many steps index stored value lists by each
 * field's SequenceNumber, so those lists must cover every created field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreServices;
using Newtonsoft.Json;
using System.IO;
using CoreServices.BusinnessLogic;
using static CoreServices.IoC;
using CoreServices.Interfaces;
using CoreServices.Interfaces.Exception;
using CoreServices.PersistentSettings;
using CoreServices.StorageService.Models;
using CoreServices.TranslationService;
using CoreServices.Utils;
using CoreServices.VMs;

namespace LocalServices
{
    public class QualityDocumentEditorVM : DocumentEditorVM
    {
        /// <summary>
        /// Called with the main photo name when photo resources are deleted; the parameterless
        /// constructor installs a no-op in its place.
        /// </summary>
        private Action<string> DeleteBitmapsDelegate;
        /// <summary>
        /// True when the accept/reject page works on the reject side; CreateComponentVMs then
        /// offers the "not OK" status codes instead of the "OK" ones.
        /// </summary>
        private bool _rejectAcceptPage;
        /// <summary>
        /// Set from the accept/reject constructor's optional flag, false with every other
        /// constructor.
        /// </summary>
        public bool checkMultiselect;
        /// <summary>
        /// Pins attached to the document; CurrentPdfPin reads the last one, and BaseSaveDocument
        /// passes the whole list to the base save.
        /// </summary>
        private PinList PdfPins = new PinList();
        /// <summary>
        /// Edits several existing documents at once in EditMultiple mode; no pins are added here
        /// and LoadTemplatePins skips this mode.
        /// </summary>
        public QualityDocumentEditorVM(string parentDocumentFormId, IEnumerable<int> editedDocumentLocalIds, Action<string> deleteBitmapsDelegate) :
            base(parentDocumentFormId, DocumentEditorMode.EditMultiple, editedDocumentLocalIds)
        {
            DeleteBitmapsDelegate = deleteBitmapsDelegate;
        }

        /// <summary>
        /// New-document path: photos and starting location go to the base, and the given pins are
        /// added in order, with null entries dropped by AddPin.
        /// </summary>
        public QualityDocumentEditorVM(string parentDocumentFormId, List<PhotoMetaData> newPhotoRecords,
            Action<string> deleteBitmapsDelegate, DocumentEditorMode dc, Dictionary<string, string> location,
            List<Pin> pdfPins) : base(parentDocumentFormId, dc, newPhotoRecords, location)
        {
            DeleteBitmapsDelegate = deleteBitmapsDelegate;
            pdfPins?.ForEach(AddPin);
        }

        /// <summary>
        /// Opens one existing document; downloaded decides whether LoadFieldsValuesFromDB reads a
        /// DownloadedDocumentEntity or a DocumentEntity, and the base reject flag is passed as
        /// false.
        /// </summary>
        public QualityDocumentEditorVM(string parentDocumentFormId, DocumentEditorMode documentEditorMode,
            int editedDocumentId, bool downloaded, Action<string> deleteBitmapsDelegate) : base(parentDocumentFormId,
            documentEditorMode, editedDocumentId, false)
        {
            DeleteBitmapsDelegate = deleteBitmapsDelegate;
            _downloadedDocument = downloaded;
        }

        /// <summary>
        /// Accept/reject constructor: reject goes to the base and is kept in _rejectAcceptPage, and
        /// the document is treated as downloaded.
        /// </summary>
        public QualityDocumentEditorVM(string parentDocumentFormId, DocumentEditorMode documentEditorMode,
            int editedDocumentId, Action<string> deleteBitmapsDelegate, bool reject, bool iSCheckMultiselect = false) :
            base(parentDocumentFormId,
                documentEditorMode, editedDocumentId, reject)
        {
            _rejectAcceptPage = reject;
            DeleteBitmapsDelegate = deleteBitmapsDelegate;
            _downloadedDocument = true;
            checkMultiselect = iSCheckMultiselect;
        }

        /// <summary>
        /// Creates an instance without any of the base arguments, with a no-op bitmap delegate.
        /// </summary>
        public QualityDocumentEditorVM()
        {
            DeleteBitmapsDelegate = arg => { };
        }
        
        /// <summary>
        /// Sections are tried in order, so a filled description field wins over any numbering
        /// field; returns null when neither section has a field with a non-empty value.
        /// </summary>
        public override string GetTitleFieldId()
        {
            string field = null;
            foreach (string sec in new[] {"description_properties", "numbering_properties"})
            {
                var r = FindFilledFieldInSection(sec);
                if (r != null)
                {
                    field = r.Item1.Identification;
                    break;
                }
            }
           
            return field;
        }
        
        /// <summary>
        /// In AcceptReject mode the stored values and invalid-field markers are loaded before the
        /// base initialization runs; template selection flags are applied last, once the components
        /// exist.
        /// </summary>
        public override async Task InitializeUIComponents()
        {
            switch (_documentEditorMode)
            {
                case DocumentEditorMode.AcceptReject:
                    await LoadFieldsValuesFromDBAndFillPhoto(EditedDocumentId);
                    await LoadFieldsInvalidFieldsFromDb(EditedDocumentId);
                    break;
            }

            await base.InitializeUIComponents();
            
            await LoadTemplatePins();
        }

        /// <summary>
        /// Besides the base values it loads the stored pins and, when the document has any,
        /// disables each location field whose current value still matches the document's
        /// InitialLocation entry for that field, as written by FillLocationFields.
        /// </summary>
        protected override async Task LoadFieldsValuesFromDB(int editDocId)
        {
            await base.LoadFieldsValuesFromDB(EditedDocumentId);
            var doc = _downloadedDocument
                ? await Controller.GetDocument<DownloadedDocumentEntity>(editDocId)
                : await Controller.GetDocument<DocumentEntity>(editDocId);
            // AddPin drops null entries; stored pins are appended after any pins the editor
            // already holds.
            doc.Pins.pins.ForEach(p => AddPin(p));

            if (doc.Pins.pins.IsNotEmpty())
            {
                var locationFields = FieldAndComponent.Where(pair =>
                    pair.Item2.ParentSectionIdentifier.Is("location_properties"));
                foreach (var locationField in locationFields)
                {
                    var componentValue = locationField.Item2.GetValueAsString();
                    var initialValue = doc.InitialLocation.GetValueOrDefault(locationField.Item1.Identification);
                    
                    if (componentValue.Is(initialValue))
                    {
                        DisableField(locationField.Item2);
                    }
                }
            }
        }
        
        /// <summary>
        /// After the base fill and the starting location, fields named in the form's
        /// ReadonlyProperties (a map from roles such as creating_date to a field identification)
        /// get automatic values, and status fields get the form's default option.
        /// </summary>
        public override async Task FillFieldsInitialValues(List<PhotoMetaData> newPhotos)
        {
            await base.FillFieldsInitialValues(newPhotos);
            await FillLocationFields(_initialLocation);

            var docForm = Controller.GetDocumentForm();
            // Null when newPhotos is null or empty; the coordinate fields then receive null.
            var firstPhoto = newPhotos?.FirstOrDefault();

            foreach (var row in FieldAndComponent)
            {
                var field = row.Item1;
                var fieldKind = SimpleComponentVM.ConvertFieldType(field);
                var viewModel = row.Item2;

                switch (fieldKind)
                {
                    case FieldKind.date:
                        // Only the field mapped to creating_date is filled, with the local date in
                        // yyyy-MM-dd form; other date fields keep their values.
                        if (!(docForm.ReadonlyProperties.ContainsKey("creating_date") && docForm.ReadonlyProperties["creating_date"] == field.Identification)) continue;
                        var date = DateTime.Now;
                        await viewModel.SetValue(date.ToString("yyyy-MM-dd"));
                        continue;
                    case FieldKind.time:
                        // Only the field mapped to creating_time is filled, with the local time in
                        // 24-hour HH:mm:ss form.
                        if (!(docForm.ReadonlyProperties.ContainsKey("creating_time") && docForm.ReadonlyProperties["creating_time"] == field.Identification)) continue;
                        date = DateTime.Now;
                        await viewModel.SetValue(date.ToString("HH:mm:ss"));
                        continue;
                    case FieldKind.optionSelectorMultiple:
                    case FieldKind.optionSelector:
                        // StatusDefaults holds one option id per status field, which becomes the
                        // only selected id; the cast requires option fields to use
                        // ListComponentVM.
                        if (docForm.StatusDefaults.ContainsKey(field.Identification))
                        {
                            var vm = (ListComponentVM) viewModel;
                            var statusDefaultValue = docForm.StatusDefaults[field.Identification];
                            await vm.SetValueWithIdList(new List<string> {statusDefaultValue});
                        }

                        continue;

                    case FieldKind.numeric:
                    case FieldKind.floatField:
                    case FieldKind.integer:
                        // A field mapped to latitude_firstpic gets the first photo's latitude; the
                        // same field is still checked against longitude_firstpic, so if both roles
                        // point at one field the longitude is written last.
                        if (docForm.ReadonlyProperties.ContainsKey("latitude_firstpic") &&
                            docForm.ReadonlyProperties["latitude_firstpic"] == field.Identification)
                        {
                            await viewModel.SetValue(firstPhoto?.Latitude);
                        }

                        if (!(docForm.ReadonlyProperties.ContainsKey("longitude_firstpic") &&
                              docForm.ReadonlyProperties["longitude_firstpic"] == field.Identification)) continue;
                        await viewModel.SetValue(firstPhoto?.Longitude);
                        continue;


                    case FieldKind.memberList:
                        if (!(docForm.ReadonlyProperties.ContainsKey("creating_user") &&
                              docForm.ReadonlyProperties["creating_user"] == field.Identification)) continue;
                        // The current user is matched case-insensitively by username against
                        // project members; when no member matches, the list is set to a single
                        // null id.
                        var actualUserName = await Settings.Get(SettingsDefinitions.current_username);
                        var actualUserHref =
                            Controller.ProjectMembersList.FirstOrDefault(mem =>
                                string.Compare(mem.Username, actualUserName, StringComparison.OrdinalIgnoreCase) == 0)
                            ?.GlobalId;
                        var listViewModel = (ListComponentVM) viewModel;
                        await listViewModel.SetValueWithIdList(new List<string> {actualUserHref});
                        continue;

                }
            }
        }
        
        /// <summary>
        /// Fills components from a downloaded document for the accept/reject page, reading each
        /// value at the field's SequenceNumber. Status fields are checked against the page side,
        /// attachment lists are kept in _originalPaths, and if the stored status is being changed,
        /// comments and status selections are reset after every field is set.
        /// </summary>
        private async Task LoadFieldsValuesFromDBAndFillPhoto(int editDocId)
        {
            DownloadedDocumentEntity doc = await Controller.GetDocument<DownloadedDocumentEntity>(editDocId);
            var docForm = Controller.GetDocumentForm();
            var values = doc.FieldValues;

            bool userTriesToChangeSavedStatus = false;
            foreach (var row in FieldAndComponent)
            {
                string v = values[row.Item1.SequenceNumber];
                try
                {
                    if (docForm.StatusDefaults.ContainsKey(row.Item1.Identification))
                    {
                        // Chceck for acceptance pages
                        var pvmList = JsonConvert.DeserializeObject<List<PropertyViewModel>>(v);
                        // StatusesCheckOk and StatusesCheckNotOk need an entry for each status
                        // field in StatusDefaults; a missing key throws into the catch below,
                        // leaving that field unset.
                        var checkOk = docForm.StatusesCheckOk[row.Item1.Identification];
                        var checkNotOk = docForm.StatusesCheckNotOk[row.Item1.Identification];
                        var pvmListOk = pvmList.Where(p => checkOk.Contains(p.Id));
                        var pvmListNotOk = pvmList.Where(p => checkNotOk.Contains(p.Id));

                        // On the reject page (_rejectPage true) a stored value with an OK option
                        // chosen marks the status as changing; on the accept page a chosen not-OK
                        // option does; a document whose Status is None also counts.
                        if (((pvmListOk.Any(p => p.Choose) && _rejectPage) || (pvmListNotOk.Any(p => p.Choose) &&
                                                                               !_rejectPage)) ||
                            doc.Status == DocumentStatus.None)
                        {
                            // In the edit/check/accept mode we're supposed to load a document the status of which is
                            // already set in the ACCEPTED/REJECTED/ACCEPTED_WITH_CONDITION/NEW state. Checks that
                            // preserve these states (e.g. leaving the status "NEW" unset in the 2-button check page)
                            // are already done in the check/accept 2-button UI pages. Here we want to see whether the 
                            // user is trying to change the state of the document. If so, we make sure that all
                            // the fields that have been populated by reading the document are cleared before 
                            // continuing
                            userTriesToChangeSavedStatus = true;
                        }
        

                        // Localize text from database to correct language
                        var fCodesList = row.Item1.FieldCodesList;
                        // Option names are translated to the current language and paired with the
                        // code identifications in the order of codes.
                        var currentLanguage = Controller.GetCurrentLanguage();
                        Tuple<IEnumerable<string>, IEnumerable<string>> translatedCodes = Tuple.Create(
                            CoreServices.TranslationService.TranslationService.NameInCurentLanguage(fCodesList.codes, currentLanguage),
                            fCodesList.codes.Select(item => item.identification));

                        // When nothing on this page's side is chosen in the stored value, the
                        // value is replaced by the full translated option list without the stored
                        // choices; otherwise the stored JSON is set unchanged.
                        if ((!pvmListOk.Any(p => p.Choose) && !_rejectPage) || (!pvmListNotOk.Any(p => p.Choose) && _rejectPage))
                        {
                            foreach (var component in pvmListOk)
                            {
                                component.Choose = false;
                            }

                            foreach (var component in pvmListNotOk)
                            {
                                component.Choose = false;
                            }

                            // Each option's Choose comes from a newly constructed
                            // PropertyViewModel, so it holds that type's default rather than the
                            // stored selection.
                            var selectionValues = translatedCodes.Item2.Select(item => new PropertyViewModel())
                                .ToList();

                            // Zip pairs names with ids and then with the fresh selection values;
                            // all three sequences are derived from codes, so they have equal
                            // length.
                            var optionSelectorListVM = new List<PropertyViewModel>(translatedCodes.Item1
                                .Zip(translatedCodes.Item2, Tuple.Create)
                                .Zip(selectionValues,
                                    (c, d) =>
                                        new PropertyViewModel()
                                        {
                                            Choose = d.Choose,
                                            Name = c.Item1,
                                            Id = c.Item2
                                        }));


                            v = JsonConvert.SerializeObject(optionSelectorListVM);
                        }
                    }

                    else if (row.Item1.Type == "document_file_list")
                    {
                        // The stored attachment value is parsed into _originalPaths and
                        // re-serialized, so the component receives it in AttachmentPathsVM form.
                        _originalPaths = new AttachmentPathsVM(v);
                        v = JsonConvert.SerializeObject(_originalPaths);
                    }


                    await row.Item2.SetValue(v);
                }
                catch (Exception)
                {
                    // Any failure while reading or setting a row is swallowed; for an inline photo
                    // component, FillFieldsInitialValues then runs over all fields with one empty
                    // PhotoMetaData instead.
                    if (row.Item2.GetType() == typeof(InlinePhotoComponentVM))
                    {
                        await FillFieldsInitialValues(
                            new List<PhotoMetaData>() {new PhotoMetaData()});
                    }
                }
            }

            // Runs after the loop so the reset works on every field's loaded value.
            if (userTriesToChangeSavedStatus)
            {
                await ResetSpecialCheckFieldsAsync(docForm);
            }
        }

        /// <summary>
        /// Clears the comments field and unselects status options; commentsFieldId is null when
        /// CheckProperties is null or lacks a comments key, and then only the status field is
        /// touched.
        /// </summary>
        private async Task ResetSpecialCheckFieldsAsync(DocumentFormEntity docForm)
        {
            var checkProperties = docForm.CheckProperties;
            var statusField = docForm.FindStatusField();
            var commentsFieldId = checkProperties?.ContainsKey("comments") == true
                ? checkProperties["comments"]
                : null;

            foreach (var row in FieldAndComponent)
            {
                if (!(commentsFieldId is null) && commentsFieldId == row.Item1.Identification)
                {
                    // Clear comments in check when status changes
                    await row.Item2.SetValue("");

                }
                else if (statusField == row.Item1.Identification)
                {
                    var oldVal = row.Item2.GetValueAsString();
                    if (!(oldVal is null))
                    {
                        // Plain text replacement: every ":true}" becomes ":false}", so an option
                        // serialized as {"Id":"a","Choose":true} ends as
                        // {"Id":"a","Choose":false}; a true value that is not the last property of
                        // its object stays.
                        var newVal = oldVal?.Replace(":true}", ":false}");

                        await row.Item2.SetValue(newVal);
                    }
                }
            }
        }

        /// <summary>
        /// Writes a location dictionary (field identification to option-list JSON) into the
        /// matching fields; dependency notifications are switched off for every component during
        /// the writes and back on afterwards, so dependency handling does not run between the
        /// individual writes.
        /// </summary>
        public async Task FillLocationFields(Dictionary<string, string> location)
        {
            // In EditExisting mode the starting location is saved on the document, so a later load
            // can find which location fields still hold it and disable them.
            if (_documentEditorMode == DocumentEditorMode.EditExisting)
            {
                var doc = await Controller.GetDocument(EditedDocumentId);
                doc.InitialLocation = location;
                await CoreServices.Controllers.BaseController.BusinessLogic.SaveEntity(doc);
            }
            
            foreach (var row in FieldAndComponent)
            {
                row.Item2.DependenciesNotificationEnabled = false;
            }

            foreach (var row in FieldAndComponent)
            {
                var field = row.Item1;
                var viewModel = row.Item2;
                // Fields not named in location, and every field when location is null, keep their
                // values.
                if (location?.ContainsKey(field.Identification) != true) continue;

                var locationValue = location[field.Identification];
                // A value counts as empty when it is null, empty or a JSON option list with
                // nothing chosen, and is then normalized to "[]"; any other non-empty value must
                // be JSON of that list type or deserialization throws.
                var nothingSelected = string.IsNullOrEmpty(locationValue) ||
                                      !JsonConvert.DeserializeObject<List<PropertyViewModel>>(locationValue)
                                          .Where(p => p.Choose).Any();
                if (nothingSelected)
                {
                    locationValue = "[]";
                }
                // initialValue comes from the same dictionary as locationValue, so the two differ
                // only when the value was normalized to "[]" above.
                var initialValue = location.GetValueOrDefault(field.Identification);

                if (locationValue.Is(initialValue))
                {
                    DisableField(viewModel);    
                }

                await viewModel.SetValue(locationValue);
            }

            foreach (var row in FieldAndComponent)
            {
                row.Item2.DependenciesNotificationEnabled = true;
            }
        }

        private bool IsNothingSelected(string locationValue)
        {
            return locationValue.IsNullOrEmpty() || JsonConvert.DeserializeObject<List<PropertyViewModel>>(locationValue)
                       .Where(p => p.Choose)
                       .IsEmpty();
        }

        /// <summary>
        /// Null pins are ignored.
        /// </summary>
        public void AddPin(Pin pin)
        {
            if (pin != null) PdfPins.AddPin(pin);
        }

        /// <summary>
        /// The most recently added pin, or null when there are none.
        /// </summary>
        public Pin CurrentPdfPin()
        {
            return PdfPins?.pins?.LastOrDefault();
        }

        ///<summary>
        ///This method returns a dictionary where the key is the identification of a component field 
        ///and the value is a list of the ids of the locations that are currently selected in the form.
        ///</summary>
        public IDictionary<string, List<string>> GetCurrentlySelectedLocation()
        {
            DocumentFormEntity docForm = Controller.GetDocumentForm();
            var locationProperties = docForm?.LocationProperties;
            var locationSelection = new Dictionary<string, List<string>>();
            // Without LocationProperties on the form, the result is an empty dictionary.
            if (locationProperties != null)
            {
                foreach (string fieldName in locationProperties)
                {
                    foreach (var fieldAndComponent in FieldAndComponent)
                    {
                        var field = fieldAndComponent.Item1;
                        var viewModel = fieldAndComponent.Item2;
                        if (field.Identification == fieldName && viewModel is ListComponentVM)
                        {
                            var componentValue = viewModel.GetValueAsString();
                            // Example: field "site" holding
                            // [{"Id":"x","Choose":true},{"Id":"y","Choose":false}] yields "site"
                            // mapped to ["x"]; fields with nothing chosen and non-list components
                            // are left out, and a name repeated in LocationProperties with a
                            // selection makes Dictionary.Add throw.
                            var locations = !string.IsNullOrEmpty(componentValue)
                                ? JsonConvert.DeserializeObject<List<PropertyViewModel>>(componentValue)
                                    .Where(p => p.Choose)
                                : new List<PropertyViewModel>();
                            var nothingSelected = !locations.Any();
                            if (!nothingSelected)
                                locationSelection.Add(fieldName,
                                    locations.Select(location => location.Id).ToList());
                        }
                    }
                }
            }

            return locationSelection;
        }

        /// <summary>
        /// Both coordinate roles must be configured in ReadonlyProperties; then the result is true
        /// if either the latitude or the longitude field holds a non-empty value. It is handed to
        /// every component through the factory.
        /// </summary>
        public bool AreCoordinatesSet()
        {
            var docForm = Controller.GetDocumentForm();
            if (!docForm.ReadonlyProperties.ContainsKey("latitude_firstpic")
                || !docForm.ReadonlyProperties.ContainsKey("longitude_firstpic"))
            {
                return false;
            }

            return FieldAndComponent
                .Where(field => docForm.ReadonlyProperties["latitude_firstpic"].Is(field.Item1.Identification) ||
                                docForm.ReadonlyProperties["longitude_firstpic"].Is(field.Item1.Identification))
                .Select(field => field.Item2.GetValueAsString())
                .Any(coordinate => coordinate.IsNotNullOrEmpty());
        }

        public bool AreFieldsChanged()
        {
            // Each call rebuilds _fieldsOnEnd from the current values before comparing them with
            // the start values.
            _fieldsOnEnd.Clear();
            // _fieldsOnEnd is filled in FieldAndComponent order, so the comparison holds only if
            // _fieldsOnStart was captured in the same order and count.
            foreach (var fieldAndComponent in FieldAndComponent)
            {
                _fieldsOnEnd.Add(fieldAndComponent.Item2.GetValueAsString());
            }

            return !_fieldsOnStart.SequenceEqual(_fieldsOnEnd);
        }

        /// <summary>
        /// Bitmap deletion goes to the delegate supplied when the editor was created.
        /// </summary>
        protected override void DeletePhotoResources(string mainPhotoName)
        {
            DeleteBitmapsDelegate(mainPhotoName);
        }

        /// <summary>
        /// Template selection flags are saved before the document; if that save throws, the
        /// document save does not run.
        /// </summary>
        public async Task<bool> SaveDocument(bool validateBeforeSave, string backupTitle)
        {
            await SaveTemplatePins();
            return await BaseSaveDocument(validateBeforeSave, backupTitle);
        }

        public Task<bool> SaveCheckDocument(bool validateBeforeSave, string title, bool saveAndAccept = false, List<int> multiselectionIds = null)
        {
            return BaseSaveCheckDocument(validateBeforeSave, title, saveAndAccept, multiselectionIds);
        }

        /// <summary>
        /// Passes PdfPins to the base save; virtual so a subclass can replace the base call.
        /// </summary>
        public virtual Task<bool> BaseSaveDocument(bool validateBeforeSave, string backupTitle)
            => base.SaveDocument(validateBeforeSave, backupTitle, PdfPins);

        /// <summary>
        /// Virtual entry point for the check save, forwarding all arguments unchanged.
        /// </summary>
        public virtual Task<bool> BaseSaveCheckDocument(bool validateBeforeSave, string title,
            bool saveAndAccept = false, List<int> multiselectionIds = null) =>
            SaveCheckDocumentImpl(validateBeforeSave, title, saveAndAccept, multiselectionIds);

        #region Template pinning

        public bool PinningModeEnabled { get; set; }

        /// <summary>
        /// Flips pinning mode and pushes the flag to every component; turning it on reloads
        /// selection flags, turning it off stores them. Being async void, callers cannot await that
        /// load or save.
        /// </summary>
        public async void ToggleTemplatePinningMode()
        {
            PinningModeEnabled = !PinningModeEnabled;
            var componentVMs = FieldAndComponent.Select(t => t.Item2);
            foreach (var componentVM in componentVMs)
            {
                componentVM.PinningEnabled = PinningModeEnabled;
            }

            if (PinningModeEnabled)
            {
                await LoadTemplatePins();
            }
            else
            {
                await SaveTemplatePins();
            }
        }

        /// <summary>
        /// A pin corresponds when its screenshot id equals the file-name part of path as returned
        /// by FileStorageService.FileNameFromPath.
        /// </summary>
        public bool CorrespondingPinExists(string path) =>
            PdfPins.pins.Any(pin => pin.CorrespondingPdfScreenshotId.Is(FileStorageService.FileNameFromPath(path)));

        /// <summary>
        /// True when the editor holds no pins.
        /// </summary>
        public bool AreDrawingAttachmentsEmpty() => PdfPins.pins.IsEmpty();

        /// <summary>
        /// Removes the pins that DeletePinForScreenshots matches to the single given path.
        /// </summary>
        public void ClearPinsForCorrespondingPath(string path)
        {
            PdfPins.DeletePinForScreenshots(new List<string> {path});
        }

        /// <summary>
        /// Skipped in EditMultiple mode; otherwise each component gets the flag stored at its
        /// SequenceNumber, so the stored list must reach the highest sequence number.
        /// </summary>
        private async Task LoadTemplatePins()
        {
            if (_documentEditorMode != DocumentEditorMode.EditMultiple)
            {
                var templateHandler = GetTemplateHandler();
                var templateSelectedFields = await templateHandler.LoadDocumentTemplateFieldSelectionStatus();
                foreach (var row in FieldAndComponent)
                {
                    var fieldSelected = templateSelectedFields[row.Item1.SequenceNumber];
                    row.Item2.SelectedToTemplate = fieldSelected;
                }
            }
        }

        /// <summary>
        /// GroupJoin yields one entry per indexed field, and DefaultIfEmpty turns a field without a
        /// component into false; e.g. indexes 0, 1, 2 with components only for 0 (selected) and 2
        /// (not selected) give [true, false, false].
        /// </summary>
        private async Task SaveTemplatePins()
        {
            var templateHandler = GetTemplateHandler();

            var selectedFields = indexValueFieldList()
                .GroupJoin(FieldAndComponent, el => el.Item1, fc => fc.Item1.SequenceNumber,
                    (x, y) => new {x.Item1, selection = y.Select(fc => fc.Item2.SelectedToTemplate)})
                .SelectMany(xy => xy.selection.DefaultIfEmpty(), (x, y) => y).ToList();

            await templateHandler.SaveDocumentTemplateFieldSelectionStatus(selectedFields);
        }

        /// <summary>
        /// Example: template values [a, b, c] with flags [true, false, true] become [a, null, c];
        /// Zip stops at the shorter list. Null entries and temporarily disabled fields are skipped,
        /// so unselected template entries never overwrite a field.
        /// </summary>
        protected override async Task FillFieldsWithDocumentTemplate()
        {
            var templateHandler = GetTemplateHandler();
            var allTemplateValues = await templateHandler.GetDocumentTemplateValues();
            var templateSelectedFields = await templateHandler.LoadDocumentTemplateFieldSelectionStatus();
            var templateValues = allTemplateValues
                ?.Zip(templateSelectedFields, (v, s) => s ? v : null)
                .ToList();

            if (templateValues == null)
            {
                return;
            }

            foreach (var row in FieldAndComponent)
            {
                var v = templateValues[row.Item1.SequenceNumber];
                if (v != null && !TemporaryDisabledFields.Contains(row.Item1.Identification))
                {
                    await row.Item2.SetValue(v);
                }
            }
        }

        #endregion
        /// <summary>
        /// In AcceptReject mode only fields named in CheckProperties are built, plus status fields
        /// that keep codes for this page side, and any exception is reported as a malformed status
        /// configuration. Other modes build visible fields, and hidden ones only under the
        /// VisibleOnlyPreview rule below.
        /// </summary>
        public override async Task CreateComponentVMs()
        {
            var docForm = Controller.GetDocumentForm();
            var fieldsToCreate = await Controller.GetFieldsFromDocumentFormId(docForm.GlobalID);
            var actualProjectMember = await FieldRightsService.GetCurrentProjectMember();
            if (_documentEditorMode == DocumentEditorMode.AcceptReject)
            {
                try
                {
                    foreach (var field in fieldsToCreate)
                    {
                        var canRead = FieldRightsService.GetUserRights(actualProjectMember, field, Rights.display);
                        // CheckProperties needs "attachments" and "comments" keys, or the lookup
                        // throws and is converted below; the comments field is made editable
                        // before creation.
                        if(field.Identification == docForm.CheckProperties["attachments"]) CreateFieldAndCompoment(field, canRead);
                        if (field.Identification == docForm.CheckProperties["comments"])
                        {
                            field.IsReadOnly = false;
                            CreateFieldAndCompoment(field, canRead);
                        }

                        // Any other field named in CheckProperties is forced editable and visible.
                        if (docForm.CheckProperties.Values.Contains(field.Identification) &&
                            field.Identification != docForm.CheckProperties["attachments"] &&
                            field.Identification != docForm.CheckProperties["comments"])
                        {
                            field.IsReadOnly = false;
                            field.IsVisible = true;
                            CreateFieldAndCompoment(field, canRead);
                        }

                        // A status field keeps only the OK codes on the accept page or only the
                        // not-OK codes on the reject page, and is created only when at least one
                        // code remains.
                        if (docForm.StatusDefaults.ContainsKey(field.Identification))
                        {
                            var checkOk = docForm.StatusesCheckOk[field.Identification];
                            var checkNotOk = docForm.StatusesCheckNotOk[field.Identification];
                            var origList = field.FieldCodesList;
                            var reducedList = field.FieldCodesList;
                            var redCodes = origList.codes.Where(c => checkOk.Contains(c.identification)).ToList();
                            var redCodes2 = origList.codes.Where(c => checkNotOk.Contains(c.identification)).ToList();
 
                            reducedList.codes = _rejectAcceptPage ? redCodes2 : redCodes;
                            field.FieldCodesList = reducedList;
                            if (reducedList.codes.Any())
                            {
                                field.IsReadOnly = false;
                                CreateFieldAndCompoment(field, canRead);
                            }

                            field.FieldCodesList = origList;
                        }
                    }
                }
                catch (Exception)
                {
                    throw new AuxiliaryTemplateException()
                        {ErrorCode = AuxiliaryTemplateException.ErrorCodes.MalformedStatusConfiguration};
                }
            }
            else
            {
                var docmentEditorVisible = new List<DocumentEditorMode>()
                {
                    DocumentEditorMode.CreateNew,
                    DocumentEditorMode.EditExisting,
                    DocumentEditorMode.EditMultiple
                };
              
                var visibleDocument = docmentEditorVisible.Contains(_documentEditorMode);


                foreach (var field in fieldsToCreate)
                {
                    // Example: a hidden field with VisibleOnlyPreview true is created in
                    // CreateNew, EditExisting or EditMultiple mode, and skipped in any other mode
                    // that reaches this branch.
                    if (field.IsVisible == false && (visibleDocument==false || visibleDocument && field?.VisibleOnlyPreview !=true))
                    {
                        continue;
                    }

                    var canRead = FieldRightsService.GetUserRights(actualProjectMember, field, Rights.display);
                    CreateFieldAndCompoment(field, canRead);
                }
            }
        }

        /// <summary>
        /// Components are appended in creation order, which every later loop over FieldAndComponent
        /// follows; the factory also receives the UpdateFieldsFromNewExif and AreCoordinatesSet
        /// callbacks.
        /// </summary>
        private void CreateFieldAndCompoment(FieldTypeEntity field, bool? sendRigts)
        {
            var viewModel = ComponentVMFactory.CreateComponentVM(field, _readonly,
                sendRigts, _documentEditorMode, Controller, DpManager,
                UpdateFieldsFromNewExif, AreCoordinatesSet);
            FieldAndComponent.Add(new Tuple<FieldTypeEntity, IComponentVM>(field, viewModel));
        }
        
        /// <summary>
        /// Saves the check result into each target document: editor values replace stored values
        /// only for fields that have a component, the check attachments field lists the files to
        /// attach, and for each document after the first, copies of the previous document's new
        /// check attachments are used. Stops at the first failed save and returns true only if
        /// every save succeeded.
        /// </summary>
        public virtual async Task<bool> SaveCheckDocumentImpl(bool validateBeforeSave, string title,
            bool saveAndAccept = false, List<int> multiselectionIds = null)
        {
            var attachmentChange = new List<string>();

            //First remove all current and add new
            if (multiselectionIds != null)
            {
                foreach (var docId in multiselectionIds)
                {
                    var doc = await Controller.GetDocument<DownloadedDocumentEntity>(docId);
                    foreach (var f in doc.AllCurrentCheckAttachmentStructs())
                    {
                        attachmentChange.Add(f.Path);
                    }
                }
            }

            var tmpPaths = new AttachmentPathsVM();


            // Each entry is (index, value, field); Item1 is used as the position in listFields.
            var vmIndexFieldList = indexValueFieldList().ToList();

            var attachmentFieldId = Controller.GetDocumentForm().CheckProperties["attachments"];
            var checkForAttachments = vmIndexFieldList.FirstOrDefault(f => f.Item3.Identification == attachmentFieldId);
            string newKeys = null;
            // Comparing with the default tuple detects that no attachments field was found;
            // otherwise the field value becomes a JSON list of Stored followed by Added.
            if (checkForAttachments != default((int, string, FieldTypeEntity)))
            {
                tmpPaths = JsonConvert.DeserializeObject<AttachmentPathsVM>(checkForAttachments.Item2);
                newKeys = JsonConvert.SerializeObject(tmpPaths.Stored.Concat(tmpPaths.Added));
            }

            // Null values become "[]" for field types in ConstSettings.ListTypeConst and "" for
            // the rest.
            var listFields = vmIndexFieldList
                .Select(indexedValue => indexedValue.Item2 ?? (ConstSettings.ListTypeConst.Contains(indexedValue.Item3.Type) ? "[]" : ""))
                .ToList();

            if (checkForAttachments != default((int, string, FieldTypeEntity)))
            {
                listFields[checkForAttachments.Item1] = newKeys;
            }

            // Without a multiselection only the edited document is saved.
            if (multiselectionIds == null)
            {
                multiselectionIds = new List<int> {EditedDocumentId};
            }

            List<bool> finalResults = new List<bool>();
            int counter = 0;
            List<Tuple<string, string>> addedCopies = new List<Tuple<string, string>>();
            var documentsToSave = new List<DownloadedDocumentEntity>();
            foreach (var id in multiselectionIds)
            {
                var doc = await Controller.GetDocument<DownloadedDocumentEntity>(id);
                var originalAttachments = Controller.GetDocumentAttachemnts(doc, true);
                var docAttachments = doc.AllCurrentCheckAttachmentStructs();

                var d1 = docAttachments.Select(att => Tuple.Create((string) att.AdditionalData, (string) att.Path))
                    .ToList();
                // Takes the document's current check attachments out of its attachment list, whose
                // entries pair AdditionalData with Path.
                foreach (var original in d1)
                {
                    originalAttachments.Remove(original);
                }
                var filesToSave =
                    PrepareDocumentAttachmentsToSave(originalAttachments);
                // Keeps prepared files not in the remaining list whose path is not already among
                // the document's check attachments; their MIME types are sent alongside.
                var remove = filesToSave.Except(originalAttachments).Where(a => doc.AllCheckAttachmentStructs().All(c => c.Path != a.Item2)).ToList();

                var mime = remove.Select(cda => AttachementStruct.MimeFromPath(cda.Item2).Item2)
                    .ToList();
                var d = ((DocumentEntity) doc).ServerCheckAtachments();
                var checkFields = FieldAndComponent.Select(fieldAndComponent => fieldAndComponent.Item1.SequenceNumber)
                    .ToList();
                var newKeysCheck = new List<string>();
                // For each document after the first, the attachments field lists the copies made
                // in the previous iteration instead of the editor's added paths.
                if (counter > 0)
                {
                    tmpPaths.Added = new List<string>();
                    foreach (var c in addedCopies)
                    {
                        tmpPaths.Added.Add(c.Item2);
                    }

                    newKeys = JsonConvert.SerializeObject(tmpPaths.Stored.Concat(tmpPaths.Added));
                    if (checkForAttachments != default((int, string, FieldTypeEntity)))
                        listFields[checkForAttachments.Item1] = newKeys;
                }

                // Example: listFields[3] is "x" and the stored value is "y"; with a component
                // whose SequenceNumber is 3 the document gets "x", otherwise it keeps "y".
                // FieldValues must be at least as long as listFields.
                for (int i = 0; i < listFields.Count(); ++i)
                {
                    if (listFields[i].IsNot(((DocumentEntity) doc).FieldValues[i]) && checkFields.Contains(i))
                    {
                        newKeysCheck.Add(listFields[i]);
                    }
                    else
                    {
                        newKeysCheck.Add(((DocumentEntity) doc).FieldValues[i]);
                    }
                }

                var fieldCodes = FieldAndComponent.Select(f => f.Item1.Identification).ToList();
                // Check attachments are the copies when any exist, otherwise the remove list; the
                // status is CheckNoOk when saveAndAccept is true and CheckOk otherwise.
                var r = await Controller.SaveDocument(title, newKeysCheck, originalAttachments,
                    id,
                    validateBeforeSave,
                    pins: null, saveCheckResult: true,
                    checkDocumentAttachements: !addedCopies.IsEmpty() ? addedCopies : remove, remoteAttachments: d,
                    fieldCodes,
                    docAttachementMimeTypes: ((DocumentEntity) doc).AttachementMimeTypes,
                    docCheckAttachementMimeTypes: mime,
                    documentStatus: saveAndAccept ? DocumentStatus.CheckNoOk : DocumentStatus.CheckOk);
                finalResults.Add(r);
                if (r)
                {
                    documentsToSave.Add(doc);
                }

                // The last document ends the loop before any copies are made.
                if (multiselectionIds.Count - 1 == counter)
                {
                    break;
                }

                addedCopies.Clear();
                // Example: with counter 0, "/p/img.jpg" is cloned to "/p/img.jpg0", and its full
                // and thumbnail images to that name with the ImageType value appended; addedCopies
                // pairs the original AdditionalData with the new path.
                foreach (var filePath in remove)
                {
                    var newFileName = Path.Combine(Path.GetDirectoryName(filePath.Item2),
                        $"{Path.GetFileName(filePath.Item2)}{counter}");

                    await PhotoService.CloneImageAsync(
                        PhotoService.GetPathForPicture(filePath.Item2, ImageType.Full),
                        ImageType.Full, $"{newFileName}{ImageType.Full}");

                    await PhotoService.CloneImageAsync(
                        PhotoService.GetPathForPicture(filePath.Item2, ImageType.DocumentThumbnail),
                        ImageType.Full, $"{newFileName}{ImageType.DocumentThumbnail}");


                    await PhotoService.CloneImageAsync(filePath.Item2, ImageType.Full,
                        newFileName);

                    addedCopies.Add(new Tuple<string, string>(filePath.Item1, filePath.Item2 + counter.ToString()));
                }

                counter++;

                // Stops at the first failed save; later documents are left unsaved.
                if (finalResults.Any(s => !s))
                {
                    break;
                }
            }

            // Cleanup runs only when every save succeeded, using the collected attachment paths
            // when more than one id was given.
            if (finalResults.All(f => f))
            {
                if (multiselectionIds.Count > 1)
                {
                    CleanupAfterSaveMultiselect(attachmentChange);
                }
                else
                {
                    CleanupAfterSave();
                }
            }
            else
            {
                if (checkForAttachments != default((int, string, FieldTypeEntity)))
                {
                    listFields[checkForAttachments.Item1] = JsonConvert.SerializeObject(tmpPaths);
                }
            }

            // The recommender gets the documents that were saved, also when a later save failed.
            await Controller.NotifyRecommenderDocumentEdited(documentsToSave);
            // With an empty non-null multiselectionIds nothing is saved, CleanupAfterSave still
            // runs because All is true on an empty list, and false is returned.
            return finalResults.Any() && finalResults.All(d => d);
        }



        /// <summary>
        /// First field in the section whose value is non-empty, or null.
        /// </summary>
        private Tuple<FieldTypeEntity, IComponentVM> FindFilledFieldInSection(string sectionName) => FieldAndComponent.FirstOrDefault(f =>
            f.Item1.ParentSectionIdentifier.Is(sectionName) && !string.IsNullOrEmpty(f.Item2.GetValueAsString()));
    }
}
