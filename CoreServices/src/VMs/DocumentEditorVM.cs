/*
 * Builds and drives the editing state for one document form: it pairs each visible field
 * definition with a component view model, fills those components from photos, a saved template or
 * a stored document, and turns their values back into field lists to save. Each constructor starts
 * the async Initialize and keeps its Task in Initialized; CreateComponentVMs and
 * InitializeUIComponents depend on the Controller, DpManager and lists that Initialize sets up.
 * Values travel as lists indexed by field sequence number, with hidden fields padded in by
 * indexValueFieldList. String snapshots taken after loading let NothingToSave detect edits, and
 * _originalPaths records attachment paths so the cleanup methods can restore or delete files after
 * cancel or save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreServices.BusinnessLogic;
using CoreServices.Controllers;
using CoreServices.Base;
using CoreServices.Dependencies;
using CoreServices.Interfaces;
using CoreServices.Services;
using CoreServices.StorageService.Models;
using CoreServices.Utils;
using Newtonsoft.Json;
using VelvoNia.Common;

namespace CoreServices.VMs
{
    /// <summary>
    /// View model responsible for creating the UI of the specific document editor 
    /// It has the field and component pair, which are the same as the database field id either it's a UI component, 
    /// responsible for the specific UI and functions
    /// When the DocumentEditorVM is initialised it has the Document form id, which contains all the list of fields,
    /// which are enabled for the DocumentType. The "parent" DocumentForm determines the max 
    /// count of the fields displayed. 
    /// 
    /// When the Document editor is created it firstly has to initialise the UI components responsible for showing the information stored
    /// in the field. This function is: InitialiseUIComponents. 
    /// 
    /// Note: VMs has nothing to do with the UI and it's components, this is responsible for the non UI related logic.
    /// </summary>
    public class DocumentEditorVM
    {
        /// <summary>
        /// Read only by SaveMultipleDocuments, to report a field value that fails multi-edit
        /// validation.
        /// </summary>
        private readonly IAlertService _alertService;
        /// <summary>
        /// Created in Initialize; supplies field definitions, the document form, storage,
        /// validation and the template handler to almost every method below.
        /// </summary>
        public AddDocumentController Controller;
        /// <summary>
        /// True only in Preview mode; passed to every component made by CreateComponentVMs.
        /// </summary>
        public bool _readonly;
        /// <summary>
        /// Chooses which entity type the two database loaders read: DownloadedDocumentEntity when
        /// true, DocumentEntity otherwise.
        /// </summary>
        protected bool _downloadedDocument;
        /// <summary>
        /// Selects the fill strategy in InitializeUIComponents and is passed to every component
        /// created.
        /// </summary>
        public DocumentEditorMode _documentEditorMode;
        public string ParentDocumentFormId;
        /// <summary>
        /// Zero for a new document; otherwise the id whose values are loaded and under which
        /// SaveDocument stores the result.
        /// </summary>
        public int EditedDocumentId;
        /// <summary>
        /// Filled only by the multi-edit constructor and null for the others; SaveMultipleDocuments
        /// fetches exactly these documents.
        /// </summary>
        public List<int> EditedDocumentLocalIds;
        /// <summary>
        /// Optional; passed unchanged to Controller.SaveDocument by SaveDocument.
        /// </summary>
        protected Dictionary<string, string> _initialLocation;
        /// Used to automatically fill the field and component item
        /// Item1: the field, which comes from the "parent document form id"
        /// Item2: the component, which comes from a specific document type -> FieldsEntityList. 
        /// The needed UI component is in the previously determined document type submittedFields list.
        public virtual List<Tuple<FieldTypeEntity, IComponentVM>> FieldAndComponent { get; set; }
        /// <summary>
        /// Photos for a new document; in CreateNew mode they fill the attachment field, and the
        /// first one feeds the exif fields.
        /// </summary>
        public List<PhotoMetaData> PhotoRecords { get; set; }
        /// <summary>
        /// Identifications of fields switched to read-only through DisableField.
        /// </summary>
        public HashSet<string> TemporaryDisabledFields { get; set; } = new HashSet<string>();
        /// <summary>
        /// One string per FieldAndComponent entry, in the same order, taken after the fields are
        /// filled; NothingToSave compares against it.
        /// </summary>
        protected List<string> _fieldsOnStart;
        /// <summary>
        /// Rebuilt by NothingToSave on each call with the current component strings, in
        /// FieldAndComponent order.
        /// </summary>
        protected List<string> _fieldsOnEnd;
        /// <summary>
        /// Attachment paths as loaded from the stored document or as built from new photos; the
        /// cleanup methods use its Stored list to restore or delete files.
        /// </summary>
        protected AttachmentPathsVM _originalPaths = new AttachmentPathsVM();
        protected bool _rejectPage;

        /// <summary>
        /// Assigned only after the awaited call in Initialize finishes, so it is null until
        /// Initialized has completed.
        /// </summary>
        public DependenciesManager DpManager;
        
        // flag to delay execution of rest of constructor as Initialize() is an async method
        public Task Initialized;
        
        /// <summary>
        /// Constructor, when DocumentEditorVM is being initialised it;
        /// - assign the value to the needed Fields:
        ///     ParentDocumentFormId, Controller
        /// - at least calls Initialize
        /// </summary>
        public DocumentEditorVM(string parentDocumentFormId, DocumentEditorMode documentEditorMode, IEnumerable<int> editedDocumentLocalIds)
        {
            _alertService = IoC.AlertService;
            EditedDocumentId = 0;
            // ToList copies the ids into a new list and throws if editedDocumentLocalIds is null.
            EditedDocumentLocalIds = editedDocumentLocalIds.ToList();
            PhotoRecords = null;
            // Initialize is not awaited here; its Task is kept so InitializeUIComponents, or any
            // caller, can await it before using DpManager or the field lists.
            Initialized = Initialize(parentDocumentFormId, documentEditorMode);
        }
        /// <summary>
        /// Used for editing or previewing a stored document (editedDocumentId) or for creating one
        /// without photos.
        /// </summary>
        public DocumentEditorVM(
            string parentDocumentFormId,
            DocumentEditorMode documentEditorMode, 
            int editedDocumentId = 0, 
            bool rejectPage = false)
        {
            _alertService = IoC.AlertService;
            // Passes null photos, so CreateNew mode leaves the attachment field and exif fields
            // empty.
            constructFromPhotos(parentDocumentFormId, documentEditorMode, editedDocumentId, null, rejectPage);
        }
        
        /// <summary>
        /// Used for a new document created from photos; initialLocation is kept for SaveDocument.
        /// </summary>
        public DocumentEditorVM(string parentDocumentFormId, DocumentEditorMode documentEditorMode, List<PhotoMetaData> newPhotoRecords, Dictionary<string, string> initialLocation = null)
        {
            _initialLocation = initialLocation;
            constructFromPhotos(parentDocumentFormId, documentEditorMode, 0, newPhotoRecords, false);
        }

        /// <summary>
        /// Leaves every field at its default, including Initialized, so InitializeUIComponents
        /// throws InvalidOperationException on an instance built this way.
        /// </summary>
        public DocumentEditorVM()
        {
        }
        
        /// <summary>
        /// Shared by the two single-document constructors; it clears EditedDocumentLocalIds,
        /// because multi-edit has its own constructor.
        /// </summary>
        private void constructFromPhotos(
            string parentDocumentFormId,
            DocumentEditorMode documentEditorMode, 
            int editedDocumentId = 0, 
            List<PhotoMetaData> newPhotoRecord = null,
            bool rejectPage = false)
        {
            _rejectPage = rejectPage;
            EditedDocumentId = editedDocumentId;
            PhotoRecords = newPhotoRecord;
            EditedDocumentLocalIds = null;
            Initialized = Initialize(parentDocumentFormId, documentEditorMode);
        }

        // do (most of) the setup of the class that needs to be delayed due to being async
        private async Task Initialize(string parentDocumentFormId, DocumentEditorMode documentEditorMode)
        {
            // Everything before the first await runs synchronously inside the constructor, so
            // ParentDocumentFormId, the mode, _readonly, Controller and an empty FieldAndComponent
            // exist once construction returns.
            ParentDocumentFormId = parentDocumentFormId;
            _documentEditorMode = documentEditorMode;
            _readonly = _documentEditorMode == DocumentEditorMode.Preview;
            
            Controller = new AddDocumentController(parentDocumentFormId, IoC.AlertService);
            // Starts empty; CreateComponentVMs must fill it before InitializeUIComponents, or
            // every fill, snapshot and save step iterates nothing.
            FieldAndComponent = new List<Tuple<FieldTypeEntity, IComponentVM>>();
            
            DpManager = await Controller.GetDependeciesManager(parentDocumentFormId);
            // These lists exist only after the await, so FillFieldsOnStart or NothingToSave called
            // before Initialized completes would hit null.
            _fieldsOnStart = new List<string>();
            _fieldsOnEnd = new List<string>();
        }

        /// <summary>
        /// This function will go trough all of the <see cref="FieldTypeEntity"/> in order to prepare an 
        /// <see cref="IComponentVM"/> for each of them accordingly to the field type. 
        ///
        /// The fields are integrated in the <see cref="DocumentForm"/>, which is determined from the <see cref="AddDocumentController"/> object.
        /// </summary>
        public virtual async Task CreateComponentVMs()
        {
            // The order of FieldsEntityList becomes the order of FieldAndComponent, which both
            // snapshots and the attachment lookups follow. Like the rest of this method, it reads
            // Controller, so Initialized must have completed first.
            var fieldList = Controller.FieldsEntityList;
            var currentProjectMember = await IoC.FieldRightsService.GetCurrentProjectMember();
            
            foreach (var field in fieldList)
            {
                // Invisible fields get no component; indexValueFieldList later adds them back with
                // null values so saved lists keep every sequence number.
                if(field.IsVisible) 
                { 
                    // The send right is checked per field for the current project member and
                    // handed to the component.
                    var allowedFieldToSend = IoC.FieldRightsService.GetUserRights(currentProjectMember, field, Rights.send);

                    // UpdateFieldsFromNewExif is passed as a delegate, giving each component a way
                    // to re-run the exif fill with a photo.
                    var fieldViewModel = ComponentVMFactory.CreateComponentVM(field, _readonly, 
                        allowedFieldToSend, _documentEditorMode, 
                        Controller, DpManager, UpdateFieldsFromNewExif, null);

                    // Entries are appended, so calling this twice leaves each visible field paired
                    // twice.
                    FieldAndComponent.Add(new Tuple<FieldTypeEntity, IComponentVM>(field, fieldViewModel));
                }
            }
        }


        /// <summary>
        /// Depending on the editing type, the field values are filled in. 
        /// </summary>
        public virtual async Task InitializeUIComponents()
        {
            // Only the parameterless constructor leaves Initialized null.
            if (Initialized == null)
            {
                throw new InvalidOperationException("DocumentEditorVM used without initialisation");
            }
            await Initialized;
            switch (_documentEditorMode)
            {
                // Photos fill first and the template second, so a non-null template value
                // overwrites a photo-derived value in the same field.
                case DocumentEditorMode.CreateNew:
                    await FillFieldsInitialValues(PhotoRecords);
                    await FillFieldsWithDocumentTemplate();
                    break;
                // Edit and Preview load the same way: stored values first, then the invalid and
                // refreshed markers that colour components.
                case DocumentEditorMode.EditExisting:
                case DocumentEditorMode.Preview:
                    await LoadFieldsValuesFromDB(EditedDocumentId);
                    await LoadFieldsInvalidFieldsFromDb(EditedDocumentId);
                    break;
                case DocumentEditorMode.EditMultiple:
                    FillFieldsForMultipleEdit();
                    break;
            }
            // The dependency manager receives the pairs only after their values are set, whatever
            // the mode.
            DpManager.SetFieldAndComponentAfterCreateView(FieldAndComponent);
            // Taken last, so values that came from the database or a template count as unchanged
            // in NothingToSave.
            FillFieldsOnStart();
        }

        /// <summary>
        /// Public so a caller can reset the baseline; it records GetValueAsString for each pair in
        /// FieldAndComponent order.
        /// </summary>
        public void FillFieldsOnStart()
        {
            _fieldsOnStart.Clear();
            foreach (var fieldWithComponent in FieldAndComponent)
            {
                _fieldsOnStart.Add(fieldWithComponent.Item2.GetValueAsString());
            }


        }

        private void FillFieldsForMultipleEdit()
        {
            foreach (var fieldWithComponent in FieldAndComponent)
            {
                FieldKind fieldKind = SimpleComponentVM.ConvertFieldType(fieldWithComponent.Item1);
            }
        }

        /// <summary>
        /// Stored values are indexed by each field's SequenceNumber, so doc.FieldValues must cover
        /// every visible field's number; that lookup sits outside the try and throws if it is out
        /// of range.
        /// </summary>
        protected virtual async Task LoadFieldsValuesFromDB(int editDocId)
        {
            DocumentEntity doc;

            if (_downloadedDocument)
            {
                doc = await Controller.GetDocument<DownloadedDocumentEntity>(editDocId);
            }
            else
            {
                doc = await Controller.GetDocument<DocumentEntity>(editDocId);
            }

            List<string> values = doc.FieldValues;
            // The snapshot is cleared here and refilled by FillFieldsOnStart once
            // InitializeUIComponents has finished filling.
            _fieldsOnStart.Clear();
            foreach (var fieldWithComponent in FieldAndComponent)
            {
                string value = values[fieldWithComponent.Item1.SequenceNumber];
                try
                {
                    // Remember paths to pictures
                    if (fieldWithComponent.Item1.Type == "document_file_list")
                    {
                        _originalPaths = new AttachmentPathsVM(value);
                        // Add directory paths
                        value = JsonConvert.SerializeObject(_originalPaths);
                    }

                    // Any exception from conversion or SetValue is swallowed, so that field keeps
                    // its previous value and the loop continues with the next one.
                    await fieldWithComponent.Item2.SetValue(value);
                }
                //If not found description on datalist
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The document is fetched again, with the same entity type choice as
        /// LoadFieldsValuesFromDB.
        /// </summary>
        protected async Task LoadFieldsInvalidFieldsFromDb(int editDocId)
        {
            DocumentEntity doc;

            if (_downloadedDocument)
            {
                doc = await Controller.GetDocument<DownloadedDocumentEntity>(editDocId);
            }
            else
            {
                doc = await Controller.GetDocument<DocumentEntity>(editDocId);
            }

            List<Tuple<string, string>> deleteFields = doc.LastDraftFieldInvalid;

            // RefreshedProperties keys are matched against GlobalID; matching components get the
            // DeleteImage frame colour, and keys with no visible field are ignored.
            foreach (var refreshedProperty in doc.RefreshedProperties)
            {
                var globalId = refreshedProperty.Key;
                var field = FieldAndComponent.FirstOrDefault(fc => fc.Item1.GlobalID == globalId);
                if (field != null)
                {
                    field.Item2.FrameColor = TpColors.DeleteImage;
                }
            }

            // Entries in LastDraftFieldInvalid are matched by identification through Item1 only; a
            // match marks the component's value red.
            if (deleteFields != null)
            {
                foreach (var tuple in deleteFields)
                {
                    var fieldIdentification = tuple.Item1;
                    var field = FieldAndComponent.FirstOrDefault(fc => fc.Item1.Identification == fieldIdentification);
                    if (field != null)
                    {
                        field.Item2.ValueValid = TpColors.Red;
                    }
                }
            }
        }

        /// <summary>
        /// The document form's ReadonlyProperties maps exif keys to field identifications; a
        /// component is set only when its kind fits and its identification is the one mapped. For
        /// example, if ReadonlyProperties["exif_time"] names field "t1" and t1 is a time field, t1
        /// receives newPhoto.Time. Since nothing follows the switch, continue and break both move
        /// on to the next field.
        /// </summary>
        public virtual async Task UpdateFieldsFromNewExif(PhotoMetaData newPhoto)
        {
            var docForm = Controller.GetDocumentForm();
            foreach (var pair in FieldAndComponent)
            {
                var field = pair.Item1;
                var type = SimpleComponentVM.ConvertFieldType(field);
                var component = pair.Item2;


                switch (type)
                {
                    case FieldKind.date:
                        // A null photo or missing date leaves the date field untouched.
                        if (docForm.ReadonlyProperties.ContainsKey("exif_date") && docForm.ReadonlyProperties["exif_date"] == field.Identification)
                        {
                            if (newPhoto?.Date != null)
                            {
                                await component.SetValue(newPhoto.Date);
                            }
                        }
                        continue;
                    case FieldKind.time:
                        if (docForm.ReadonlyProperties.ContainsKey("exif_time") && docForm.ReadonlyProperties["exif_time"] == field.Identification)
                        {
                            if (newPhoto?.Time != null)
                            {
                                await component.SetValue(newPhoto.Time);
                            }
                        }
                        break;
                    case FieldKind.numeric:
                        // Latitude is set even when newPhoto is null, passing null; a field mapped
                        // to latitude skips the longitude check.
                        if (docForm.ReadonlyProperties.ContainsKey("exif_latitude") && docForm.ReadonlyProperties["exif_latitude"] == field.Identification)
                        {
                            await component.SetValue(newPhoto?.Latitude);
                            continue;
                        }

                        if (docForm.ReadonlyProperties.ContainsKey("exif_longitude") && docForm.ReadonlyProperties["exif_longitude"] == field.Identification)
                        {
                            await component.SetValue(newPhoto?.Longitude);
                        }
                        break;

                }
            }

        }

        /// <summary>
        /// Fills the attachment field from the photos and then the exif fields from the first
        /// photo.
        /// </summary>
        public virtual async Task FillFieldsInitialValues(List<PhotoMetaData> newPhotos)
        {

            await FillPhotoAttachementField(newPhotos, true);
        }



        private async Task FillPhotoAttachementField(List<PhotoMetaData> newPhotos, bool updateFromExif)
        {
            var docForm = Controller.GetDocumentForm();
            // CheckProperties["attachments"], when present, names a second identification that is
            // accepted as the attachment field.
            var checkAttachment = docForm?.CheckProperties?.ContainsKey("attachments") == true ? docForm?.CheckProperties?["attachments"] : null;

            // Only the first pair matching either identification is used.
            var tuple = FieldAndComponent.FirstOrDefault(f => f.Item1.Identification.Is(docForm?.AttachmentProperty) || f.Item1.Identification.Is(checkAttachment));

            if (tuple != null)
            {
                var fieldKind = SimpleComponentVM.ConvertFieldType(tuple.Item1);
                var component = tuple.Item2;
                // A matched field that is not an attachment list is left untouched, yet the exif
                // update below still runs.
                if (fieldKind == FieldKind.AttachementList)
                {
                    // With null photos, both the component and _originalPaths keep their current
                    // state.
                    if (newPhotos != null)
                    {
                        // Rebuilt from scratch, so every new photo path counts as Added and
                        // nothing as Stored; CleanupAfterCancel therefore deletes these files.
                        _originalPaths = new AttachmentPathsVM();
                        foreach (var photo in newPhotos)
                        {

                            _originalPaths.Added.Add(photo?.Path);
                            // A photo missing either coordinate is recorded at 0,0 instead of
                            // being parsed.
                            if (photo != null && (photo.Latitude.IsNullOrEmpty() || photo.Longitude.IsNullOrEmpty()))
                            {
                                _originalPaths.PhotoData.Add(new PhotoData(photo.Path, 0 ,0));
                                continue;
                            }
                            _originalPaths.PhotoData.Add(new PhotoData(photo?.Path, double.Parse(photo?.Latitude), double.Parse(photo?.Longitude)));
                        }
                        await component.SetValue(JsonConvert.SerializeObject(_originalPaths));
                    }
                }
            }
            if (updateFromExif)
            {
                // Only the first photo drives exif fields; with photos A and B, both paths go into
                // Added but only A's date, time and coordinates are used.
                var firstPhoto = newPhotos?.FirstOrDefault();

                if (firstPhoto != null)
                {
                    await UpdateFieldsFromNewExif(firstPhoto);

                }
            }

        }

        public async Task<bool> SaveMultipleDocuments()
        {
            // An incomplete dependency chain stops the save before any document is read; the alert
            // is shown and false returned.
            if (!DpManager.CheckDependenciesConsistency())
            {
                await BaseController.ShowInfoAlertLocalised.Invoke("alert", "dependantFieldMustBeFullyFiled", "ok");
                return false;
            }
            List<DocumentEntity> existingDocuments = (await Controller.GetDocuments(EditedDocumentLocalIds)).ToList();
            // Documents with a SentDate are left out; the user is warned but the rest are still
            // saved.
            List<DocumentEntity> editableDocs = existingDocuments.Where(doc => string.IsNullOrEmpty(doc.SentDate)).ToList();

            if (editableDocs.Count < existingDocuments.Count)
            {
                await BaseController.ShowInfoAlertLocalised.Invoke("alert", "someDocSentAndReadOnly", "ok");
            }

            // One slot per sequence number: the entered value for non-empty, non-attachment,
            // non-location fields, and null elsewhere. Positions in these lists also index
            // document.FieldValues, so sequence numbers are expected to run from 0 without gaps.
            var newValuesExcludingLocation = indexValueFieldList()
                                            .Select(indexValueFieldType =>
                                                !string.IsNullOrEmpty(indexValueFieldType.Value) && !IsPhotoAttachementField(indexValueFieldType.fieldType) && !IsLocationField(indexValueFieldType.fieldType)
                                                    ? indexValueFieldType.Value
                                                    : null)
                                            .ToList();
            // Without ToList, this and locationIndexFields are lazy, so indexValueFieldList runs
            // again each time they are enumerated inside the loop.
            var newLocationValues = indexValueFieldList()
                                    .Select(indexValueField =>
                                        !IsLocationField(indexValueField.fieldType) ? null : indexValueField.Value);
            var locationIndexFields = indexValueFieldList()
                                    .SelectMany(indexValueField => 
                                        IsLocationField(indexValueField.fieldType) 
                                            ? new List<(int index, FieldTypeEntity fieldType)>
                                            {
                                                (indexValueField.index, indexValueField.fieldType)
                                            } 
                                            : new List<(int index, FieldTypeEntity fieldType)>());
            
            foreach (var document in editableDocs)
            {
                // Keeps only the initial-location entries whose JSON holds at least one chosen
                // property.
                var initialLocation = document.InitialLocation
                    .Where(kv => !string.IsNullOrEmpty(kv.Value) && 
                                 JsonConvert.DeserializeObject<List<PropertyViewModel>>(kv.Value).Where(p => p.Choose).Any())
                    .ToDictionary(kv => kv.Key, kv => kv.Value);


                // A location field whose current value still equals its initial location keeps the
                // document's own value instead of the entered one.
                var readOnlyLocationIndexes = locationIndexFields
                    .Where(locationIndexField => 
                        document.FieldValues[locationIndexField.index] == initialLocation.GetValueOrDefault(locationIndexField.fieldType.Identification))
                    .Select(locationIndexIdentifier => locationIndexIdentifier.index);

                var newLocationValuesForDocument = newLocationValues
                    .Select((newLocationValue, index) =>
                        readOnlyLocationIndexes.Contains(index) ? document.FieldValues[index] : newLocationValue)
                    .ToList();

                // Entered location values are re-checked against the dependency rules for each
                // document, since allowed choices can differ per document.
                var locationDependencyCorrectedValues = await verifyValuesDependencyCorrectness(locationIndexFields, newLocationValuesForDocument);
                // Results are joined back to their index by field identification; an unverified
                // value falls back to the document's current value.
                foreach (var (i, v, verified) in locationIndexFields.Join(locationDependencyCorrectedValues, outer => outer.fieldType.Identification, inner => inner.id, (outer, inner) => (outer.index, inner.value, inner.verified)))
                {
                    newLocationValuesForDocument[i] = verified ? v : document.FieldValues[i];
                }

                // A location value is saved only when it is non-null and differs from the
                // document's. For example, document values ["a","x"] with entries "b" (normal) and
                // "x" (location) give ["b",null] after the merge below.
                var locationValuesToSave = newLocationValuesForDocument
                    .Zip(document.FieldValues, (newValue, docValue) => newValue != null ? newValue != docValue ? newValue : null : null);
                // Each slot is either a location field or not, so at most one side is non-null,
                // and ?? merges them.
                var valuesToSave = newValuesExcludingLocation
                    .Zip(locationValuesToSave, (v1, v2) => v1 ?? v2);
                
                document.UpdateFieldsValues(valuesToSave.ToList());
                // The first invalid document rolls back the database, alerts, tracks the event and
                // returns false without touching the remaining documents.
                if (Controller.ValidateMultiedition(document) == ValidationResult.FieldValueInvalid)
                {
                    Controller.RollbackDatabase();
                    await _alertService.ShowLocalisedInfoAlert("error", "someFieldHasInvalidValue", "ok");
                    AppCenterUtils.TrackEvent("Some field has invalid value");
                    return false;
                }

                // Validation already ran above, so validateBeforeSave is false; the stored
                // attachment list is passed back unchanged.
                if (!await Controller.SaveDocument(document.Name, document.FieldValues, 
                    JsonConvert.DeserializeObject<List<Tuple<string, string>>>(document.AttachementLocalFilenameListJson), 
                    document.ID, validateBeforeSave: false, pins: document.Pins, false, null, 
                    null, null, null, null, null, 
                    DocumentStatus.None))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds throwaway read-only list components for the given fields, loads each with its
        /// value by index and drops non-list fields. Each selection is then trimmed to the ids
        /// DpManager allows given all of these components. For example, chosen ids {1,2} with
        /// allowed {2,3} leave [2] and verified true, while allowed {3} leaves nothing and verified
        /// false.
        /// </summary>
        private async Task<IEnumerable<(string id, string value, bool verified)>> verifyValuesDependencyCorrectness(IEnumerable<(int index, FieldTypeEntity)> indexFieldToVerify, List<string> ValuesToVerify)
        {
            List<ListComponentVM> components = new List<ListComponentVM>();
            foreach (var (index, field) in indexFieldToVerify)
            {
                var component = ComponentVMFactory.CreateComponentVM(field,
                    true ,true, DocumentEditorMode.Preview, Controller, DpManager, null, null);
                if (component is ListComponentVM listComponent)
                {
                    var value = ValuesToVerify[index];
                    await listComponent.SetValue(value);
                    components.Add(listComponent);
                }
            }

            foreach (var listComponent in components)
            {
                var allowedIds = DpManager?.AllowedValues(listComponent.DependencyKey, listComponent.TranslatedNamesAndId,
                    components).Select(a => a.id).ToList();
                // A null value counts as no selection.
                var legitimateSelection = listComponent.GetValue()?.Where(s => s.Choose).Select(s => s.Id)
                    .Where(selectionId => allowedIds.Contains(selectionId)).ToList() ?? new List<string>();

                // Clearing first makes SetValueWithIdList start from an empty selection;
                // components later in the loop see the already trimmed earlier ones.
                await listComponent.SetValue(null);
                await listComponent.SetValueWithIdList(legitimateSelection);
            }

            // verified is true only if at least one choice survives the trimming.
            return components.Select(component => (component.FieldIdentification, component.GetValueAsString(),
                component.GetValue().Any(val => val.Choose)));
        }


        public virtual async Task<bool> SaveDocument(bool validateBeforeSave, string backupTitle, PinList pdfPins)
        {
            Dictionary<int, AttachmentPathsVM> attachmentsList = new Dictionary<int, AttachmentPathsVM>();
            // Without a field whose identification contains "title", backupTitle is used as the
            // identification to look up; if no component matches that either, the title is "".
            string titleField = GetTitleFieldId() ?? backupTitle;
            var topicTuple = FieldAndComponent.FirstOrDefault(fieldWithComponent =>
                fieldWithComponent.Item1.Identification.Is(titleField))?.Item2;
            string title_text = topicTuple?.GetValueAsString() ?? "";


            // Includes hidden fields with null values, ordered by sequence number.
            var indexedValues = indexValueFieldList();
            var fileListIndex = indexedValues.Where(f => f.fieldType.Type == "document_file_list").ToList();

            // Null values become "[]" for list-type fields named in ConstSettings.ListTypeConst
            // and "" for every other field.
            List<string> fieldValuesList = indexedValues.Select(indexedValue => 
                indexedValue.Value != null ? indexedValue.Value: (ConstSettings.ListTypeConst.Contains(indexedValue.fieldType.Type)) ? "[]" : ""
            ).ToList();

            // Each file list's AttachmentPathsVM JSON is flattened to a JSON array of Stored then
            // Added; for example Stored [a], Added [b], Removed [c] saves ["a","b"] and deletes
            // the pins for c.
            foreach (var pair in fileListIndex)
            {
                if (pair.Value.IsNullOrEmpty()) continue;

                var deserializedVM = JsonConvert.DeserializeObject<AttachmentPathsVM>(pair.Value);
                var final = JsonConvert.SerializeObject(deserializedVM.Stored.Concat(deserializedVM.Added));

                attachmentsList[pair.index] = deserializedVM;

                //Delete pins for removed photos
                pdfPins?.DeletePinForScreenshots(deserializedVM.Removed);

                fieldValuesList[pair.index] = final;
            }

            // Built from the components, whose values still hold the AttachmentPathsVM JSON.
            List<Tuple<string, string>> actualAttachmentList = PrepareDocumentAttachmentsToSave(null);
            // Identifications of the visible fields only, in FieldAndComponent order.
            List<string> formDocFields = FieldAndComponent.Select(f => f.Item1.Identification).ToList();
            bool returned = await Controller.SaveDocument(title_text, fieldValuesList,
                actualAttachmentList, EditedDocumentId, validateBeforeSave, pdfPins, 
                false, null, null, formDocFields, null, null, 
                _initialLocation,
                DocumentStatus.None);
            if (returned)
            {
                // Backups and removed files are cleared only after a successful save.
                CleanupAfterSave();
            }
            else
            {
                foreach (var pair in fileListIndex)
                {
                    if (!pair.Value.IsNullOrEmpty())
                    {
                        fieldValuesList[pair.index] = JsonConvert.SerializeObject(attachmentsList[pair.index]);
                    }
                }
            }
            return returned;
        }

        /// <summary>
        /// True when each current value matches the start snapshot's value at its position.
        /// </summary>
        public bool NothingToSave()
        {
            // Both lists follow FieldAndComponent order, so positions match those of
            // _fieldsOnStart taken at startup.
            _fieldsOnEnd.Clear();
            List<string> componetsTypes = new List<string>();
            foreach (var fieldWithComponent in FieldAndComponent)
            {
                componetsTypes.Add(fieldWithComponent.Item2.Type);
                _fieldsOnEnd.Add(fieldWithComponent.Item2.GetValueAsString()); 
            }


            // A code list that started empty and now holds entries with none chosen counts as
            // unchanged.
            DetectedAllFalseChoose(_fieldsOnStart, _fieldsOnEnd, componetsTypes);
            // Strings are compared position by position; any difference, or a length mismatch such
            // as an empty start snapshot, returns false.
            return _fieldsOnStart.SequenceEqual(_fieldsOnEnd);
        }

        /// <summary>
        /// The three lists must share order and length; exitList is changed in place, which
        /// rewrites _fieldsOnEnd.
        /// </summary>
        private void DetectedAllFalseChoose(IReadOnlyList<string> entryList, IList<string> exitList, IReadOnlyList<string> typeList)
        {
            for (var i = 0; i < entryList.Count; i++)
            {
                if (!Equals(typeList[i], "code_list"))
                {
                    continue;
                }

                // Only a code list that was exactly "[]" at start qualifies; one that started with
                // choices is compared as is.
                if(entryList[i] == "[]" )
                {
                    if (exitList[i] != "[]" && JsonConvert.DeserializeObject<List<PropertyViewModel>>(exitList[i]).ToList()
                            .All(element => element.Choose == false))
                    {
                        exitList[i] = "[]";
                    }

                }
            }
        }


        /// <summary>
        /// Visible fields contribute their current component string; fields in FieldsEntityList
        /// without a component join with null. For example, sequence numbers 0, 1, 2 with 1 hidden
        /// yield (0,v0), (1,null), (2,v2). The result is sorted by SequenceNumber so positions line
        /// up with stored field value lists.
        /// </summary>
        public virtual List<(int index, string Value, FieldTypeEntity fieldType)> indexValueFieldList()
        {
            var visibleFields = FieldAndComponent.Select(fieldAndComponent =>
                (fieldAndComponent.Item1.SequenceNumber, fieldAndComponent.Item2.GetValueAsString(), fieldAndComponent.Item1)
                ).ToList();

            var visibleFieldsSequenceNumbers = visibleFields.Select(item => item.SequenceNumber).ToArray();

            var allFieldTypeEntity = Controller.FieldsEntityList
                .Where(field => !visibleFieldsSequenceNumbers.Contains(field.SequenceNumber))
                .Select(fieldT => (fieldT.SequenceNumber, (string)null, fieldT));

            var idedVisibleFiledsWithAllIntermediateFields = visibleFields.Concat(allFieldTypeEntity).ToList();

            return idedVisibleFiledsWithAllIntermediateFields.OrderBy(indexedValue => indexedValue.SequenceNumber).ToList();
        }
        /// <summary>
        /// It creates the List of attachment URL. For each <see cref="IComponentVM"/> that has a type is document_file_list.
        /// The URL is taken directly converting the indexValue <see cref="IComponentVM"/> to a <see cref="AttachmentPathsVM"/>
        /// and assigning to each the relevant value. After that it is saved as json -> Serialized objects to a list.  
        /// </summary>
        public List<Tuple<string, string>> PrepareDocumentAttachmentsToSave(List<Tuple<string, string>> actualAttachments = null)
        {
            // Each file-list component's JSON is read as an AttachmentPathsVM, and its Stored and
            // Added paths are paired with the field's GlobalID.
            var attachments = FieldAndComponent
                .Where(fieldAndComponent => fieldAndComponent.Item1.Type == "document_file_list")
                .SelectMany(fieldAndComponent =>
                {
                    var vm = JsonConvert.DeserializeObject<AttachmentPathsVM>(fieldAndComponent.Item2.GetValueAsString());

                    var filePaths = vm.Stored.Concat(vm.Added).ToList();
                    // Null or empty paths are dropped unless every path is empty, in which case
                    // the unfiltered list is kept; Stored ["", "p1"] gives p1 only, Stored [""]
                    // gives one empty path.
                    var directoryPaths = filePaths.Where(fp => !string.IsNullOrEmpty(fp)).ToList();
                    filePaths = directoryPaths.Any() ? directoryPaths : filePaths;

                    return filePaths
                        .Select(filePath => new Tuple<string, string>(fieldAndComponent.Item1.GlobalID, filePath));
                }).ToList();
            // Passed-in attachments are appended after those read from the components.
            if (actualAttachments != null)
            {
                attachments.AddRange(actualAttachments);
            }
            return attachments;
        }

        public void CleanupAfterCancel()
        {
            // Only the first file-list field is cleaned up.
            var tuple = FieldAndComponent.FirstOrDefault(f => f.Item1.Type.Is("document_file_list"));
            if (tuple == null) return;
            var deserializedFilePaths = JsonConvert.DeserializeObject<AttachmentPathsVM>(tuple.Item2.GetValueAsString());

            // Deletes files added in this session, plus removed paths that were not originally
            // stored, that is, ones added and then removed again; originally stored files that
            // were removed are restored below instead.
            foreach (var filePath in deserializedFilePaths.Added.Concat(deserializedFilePaths.Removed.Except(_originalPaths.Stored)))
            {
                DeletePhotoResources(filePath);
            }

            foreach (var filePath in _originalPaths.Stored)
            {
                try
                {

                    // For a PDF, the file itself is restored from its backup first, and its
                    // screenshot image then goes through the same restore steps as a photo.
                    var (fileClass, _) = AttachementStruct.MimeFromPath(filePath);

                    var tempFilePath = fileClass == MimeClass.PdfDocument ? filePath + ".screenshot.png" : filePath;

                    if (fileClass == MimeClass.PdfDocument) // screenshot occured
                    {
                        // Each original file is put back from its Skia backup, then the backup is
                        // deleted; deletions are not awaited.
                        FileStorageService.ReplaceFile(IoC.PhotoService.GetPathForPicture(filePath, ImageType.SkiaBackup), filePath);
#pragma warning disable CS4014 // Fire and forget 
                        FileStorageService.DeleteFile(IoC.PhotoService.GetPathForPicture(filePath, ImageType.SkiaBackup)); // Clean up backup
                    }

                    FileStorageService.ReplaceFile(
                        IoC.PhotoService.GetPathForPicture(tempFilePath, ImageType.SkiaBackup), 
                        tempFilePath);
                    var thumbFilePath = IoC.PhotoService.GetPathForPicture(tempFilePath, ImageType.DocumentThumbnail);
                    // The document thumbnail is restored from the Skia thumbnail kept for it.
                    FileStorageService.ReplaceFile(
                        IoC.PhotoService.GetPathForPicture(thumbFilePath, ImageType.SkiaThumb), 
                        IoC.PhotoService.GetPathForPicture(tempFilePath, ImageType.DocumentThumbnail));

                    FileStorageService.DeleteFile(IoC.PhotoService.GetPathForPicture(tempFilePath, ImageType.SkiaBackup));
                    FileStorageService.DeleteFile(IoC.PhotoService.GetPathForPicture(thumbFilePath, ImageType.SkiaThumb));
#pragma warning restore CS4014 // Delete file
                }
                catch (System.IO.FileNotFoundException e)
                {
                    // A missing file is logged and the loop moves on to the next stored path;
                    // other exceptions propagate.
                    Logger.Error("File does not exist! (Skia)", e);
                }

            }
        }

        /// <summary>
        /// After a save, removed files are deleted and the edit backups of all original paths are
        /// discarded, so edits made during the session stay.
        /// </summary>
        public void CleanupAfterSave()
        {
            var tuple = FieldAndComponent.FirstOrDefault(f => f.Item1.Type == "document_file_list");
            if (tuple == null) return;

            var deserializedFilePaths = JsonConvert.DeserializeObject<AttachmentPathsVM>(tuple.Item2.GetValueAsString());
            foreach (var filePath in deserializedFilePaths.Removed)
            {
                DeletePhotoResources(filePath);
            }
            foreach (var filePath in _originalPaths.Stored.Concat(_originalPaths.Added))
            {
                var thumbFilePath = filePath;

                var (fileClass, _) = AttachementStruct.MimeFromPath(filePath);
                // For a PDF, the backup of the file itself is deleted and the screenshot image
                // path is used for the remaining backup and thumbnail deletions.
                if (fileClass.Equals(MimeClass.PdfDocument))
                {
#pragma warning disable CS4014 // Fire and forget 
                    FileStorageService.DeleteFile(IoC.PhotoService.GetPathForPicture(filePath, ImageType.SkiaBackup)); 
#pragma warning restore CS4014
                    thumbFilePath = filePath + ".screenshot.png";
                }

#pragma warning disable CS4014 // Fire and forget 
                FileStorageService.DeleteFile(IoC.PhotoService.GetPathForPicture(thumbFilePath, ImageType.SkiaBackup));
#pragma warning restore CS4014 
                var thumbPath = IoC.PhotoService.GetPathForPicture(thumbFilePath, ImageType.DocumentThumbnail);

#pragma warning disable CS4014 // Fire and forget 
                FileStorageService.DeleteFile(IoC.PhotoService.GetPathForPicture(thumbPath, ImageType.SkiaThumb));
#pragma warning restore CS4014
            }
        }

        /// <summary>
        /// For each path, the thumbnail path, the backup path and the path itself are passed to
        /// DeletePhotoResources.
        /// </summary>
        public void CleanupAfterSaveMultiselect(List<string> pathsToRemove)
        {
            foreach(var path in pathsToRemove)
            {
#pragma warning disable CS4014 // Fire and forget 
                DeletePhotoResources(IoC.PhotoService.GetPathForPicture(path, ImageType.DocumentThumbnail));
                DeletePhotoResources(IoC.PhotoService.GetPathForPicture(path, ImageType.Backup));
                DeletePhotoResources(path);
#pragma warning restore CS4014
            }
        }

        /// <summary>
        /// The template methods below call Controller.GetTemplateHandler() directly, so overriding
        /// this accessor does not change them.
        /// </summary>
        protected virtual ITemplateHandler GetTemplateHandler()
        {
            return Controller.GetTemplateHandler();
        }

        /// <summary>
        /// Template values are indexed by sequence number; a missing template or a null entry
        /// leaves the field as it is, matching the nulls that SaveDocumentTemplate writes.
        /// </summary>
        protected virtual async Task FillFieldsWithDocumentTemplate()
        {
            var templateValues = await Controller.GetTemplateHandler().GetDocumentTemplateValues();
            if (templateValues == null)
            {
                return;
            }

            foreach (var fieldAndComponent in FieldAndComponent)
            {
                string tmpValue = templateValues[fieldAndComponent.Item1.SequenceNumber];
                if (tmpValue != null)
                {
                    await fieldAndComponent.Item2.SetValue(tmpValue);
                }
            }
        }

        /// <summary>
        /// Marks the component read-only, records its identification and asks the UI to refresh
        /// that component through the message service.
        /// </summary>
        protected void DisableField(IComponentVM viewModel)
        {
            viewModel.ReadOnly = true;
            viewModel.PinableReadonly = true;
            TemporaryDisabledFields.Add(viewModel.FieldIdentification);
            IoC.MessageService.Send(IoCMessageCodes.RefreshUiComponent, viewModel);
        }

        /// <summary>
        /// Writes one entry per sequence number; attachment fields, read-only fields, empty values
        /// and hidden fields are stored as null, so FillFieldsWithDocumentTemplate skips them.
        /// </summary>
        public async Task SaveDocumentTemplate()
        {
            List<string> templateValues = indexValueFieldList().Select(tuple =>
            {
                if (!IsPhotoAttachementField(tuple.Item3) &&
                    !tuple.Item3.IsReadOnly &&
                    !string.IsNullOrEmpty(tuple.Item2))
                {
                    return tuple.Item2;
                }

                return null;
            }).ToList();

            await Controller.GetTemplateHandler().SaveDocumentTemplateValues(templateValues);
        }

        /// <summary>
        /// Loads the full template values just to test whether they are non-null.
        /// </summary>
        public async Task<bool> TemplateExists()
        {
            return await Controller.GetTemplateHandler().GetDocumentTemplateValues() != null;
        }

        public async Task DeleteTemplate()
        {
            await Controller.GetTemplateHandler().DeleteDocumentTemplate();
        }
        
        /// <summary>
        /// The body is empty here, so the cleanup methods' calls delete files only if a derived
        /// class overrides this.
        /// </summary>
        protected virtual void DeletePhotoResources(string mainPhotoName)
        {
        }

        /// <summary>
        /// Exact match against the form's AttachmentProperty only; unlike
        /// FillPhotoAttachementField, the CheckProperties alternative is not considered.
        /// </summary>
        bool IsPhotoAttachementField(FieldTypeEntity field)
        {
            return Controller.GetDocumentForm().AttachmentProperty.Equals(field.Identification);
        }

        /// <summary>
        /// A field counts as a location field only when its parent section is exactly
        /// "location_properties".
        /// </summary>
        bool IsLocationField(FieldTypeEntity field)
        {
            return field.ParentSectionIdentifier == "location_properties";
        }

        /// <summary>
        /// Returns the first form field whose identification contains "title" in any case, such as
        /// "Doc_Title", or null when none does.
        /// </summary>
        public virtual string GetTitleFieldId()
        {
            return Controller.GetDocumentForm().FieldTypeEntityList
                .FirstOrDefault(f => f.Identification.ToLower().Contains("title"))?.Identification;
        }


    }
}
