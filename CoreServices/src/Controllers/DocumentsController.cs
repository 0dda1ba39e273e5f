/*
 * Backs the document list of one parent document form. It opens pages to create, edit or preview
 * documents, loads the form's documents and downloaded documents into in-memory lists, and
 * validates, uploads and deletes them. Most calls use the form ID given to the constructor, and
 * each load method clears its target list before reading. Data holds the loaded documents;
 * IsDocumentSent reads it and the delete methods shrink it, so LoadDocumentsList should run before
 * editing. An upload sends only unsent documents, then replaces each one that was really uploaded
 * with a sent copy and reports the counts.
 */
namespace CoreServices.Controllers
{
    using BusinnessLogic.QRCode;
    using PersistentSettings;
    using QueryManager;
    using QueryManager.Models;
    using StorageService.Models;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using CoreServices.Interfaces.Exception;
    using CoreServices.Utils;
    using Pin = CoreServices.Utils.Pin;
    using VelvoNia.Common;

    public class DocumentsController : BaseController
    {
        /// <summary>
        /// All documents of the parent form, in ascending creation-date order, filled by
        /// LoadDocumentsList. EditDocumentAsync consults it through IsDocumentSent, and the delete
        /// methods remove entries from it.
        /// </summary>
        public virtual List<DocumentEntity> Data { get; set; }

        /// <summary>
        /// Matched against each form's GlobalID through Is in GetDocumentFormFromId, and returned
        /// by GetCurrrentDocumentFormId.
        /// </summary>
        private string _parentDocumentFormId;

        /// <summary>
        /// Holds only the page most recently loaded by LoadPagedDocuments; each load clears it
        /// first.
        /// </summary>
        public virtual List<DocumentEntity> CurrentPageData { get; set; }

        public virtual List<DownloadedDocumentEntity> DownloadedData { get; set; }

        public virtual List<DownloadedDocumentEntity> CurrentPageDownloadedData { get; set; }

        /// <summary>
        /// The constructor does not set this list, so it stays null until something assigns it.
        /// </summary>
        public virtual List<DownloadedDocumentEntity> FilteredDownloadedData { get; set; }

        private readonly IAlertService _alertService;

        /// <summary>
        /// Only forwards the value to the base constructor, leaving the form ID, the alert service
        /// and every list unset.
        /// </summary>
        protected DocumentsController(int dummy)
            : base(dummy)
        {
        }

        public DocumentsController(string parentDocumentFormId, IAlertService alertService)
        {
            _parentDocumentFormId = parentDocumentFormId;
            _alertService = alertService;
            Data = new List<DocumentEntity>();
            CurrentPageData = new List<DocumentEntity>();
            DownloadedData = new List<DownloadedDocumentEntity>();
            CurrentPageDownloadedData = new List<DownloadedDocumentEntity>();
        }

        /// <summary>
        /// Any failure while reading the setting gives an empty string instead of an exception.
        /// </summary>
        public async Task<string> GetCurrentProjectName()
        {
            try
            {
                return await Settings.Get(SettingsDefinitions.current_project_name, StorageType.Databse);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public async Task CreateNewDocumentAsync(VMs.PhotoMetaData newPhotoRecord)
        {
            // A null record becomes a null list, not a list that holds null, so the add page
            // receives no photos.
            List<VMs.PhotoMetaData> photoRecordList = newPhotoRecord != null ? new List<VMs.PhotoMetaData> { newPhotoRecord } : null;
            await ShowAddDocumentPageAsync(_parentDocumentFormId, photoRecordList, null, null, null, null);
        }

        public async Task CreateNewDocumentAsync(PinScreenshots pdfPins, Dictionary<string, string> location, uint numberOfPagesToPop = 1)
        {
            // Each item pairs a photo with its pin; the two Select calls keep the pairs
            // index-aligned, so photo i belongs to pin i.
            List<VMs.PhotoMetaData> photoRecordList = pdfPins.Items.Select(it => it.Item1).ToList();
            List<Pin> pins = pdfPins.Items.Select(it => it.Item2).ToList();

            // Pops numberOfPagesToPop pages, one by default, before the add page is shown.
            await PopAndShowAddDocumentPageAsync(_parentDocumentFormId, photoRecordList, null, location, null, pins, numberOfPagesToPop);
            AppCenterUtils.TrackEvent("Document created from drawing");
        }

        public async Task CreateNewDocumentAsync(QRCodeResult qrScanResult)
        {
            await ShowAddDocumentPageAsync(_parentDocumentFormId, null, qrScanResult, null, null, null);
            AppCenterUtils.TrackEvent("Document created from qrcode");
        }

        public async Task CreateNewDocumentAsync(List<VMs.PhotoMetaData> newPhotoRecords)
        {
            await ShowAddDocumentPageAsync(_parentDocumentFormId, newPhotoRecords, null, null, null, null);
        }

        public async Task CreateNewDocumentAsync(List<string> fileAttachments)
        {
            await ShowAddDocumentPageAsync(_parentDocumentFormId, null, null, null, fileAttachments, null);
        }

        public async Task EditDocumentAsync(int editDocId)
        {
            // If Data has not been loaded, no document counts as sent and the edit page opens even
            // for a sent document.
            if (IsDocumentSent(editDocId))
            {
                await ShowDocumentPreviewAsync(_parentDocumentFormId, editDocId);
                return;
            }

            await ShowDocumentEditPageAsync(_parentDocumentFormId, editDocId);
        }

        public async Task EditMultipleDocumentsAsync(string docFormID, IEnumerable<int> editDocsIds)
        {
            await ShowMultiEditPageAsync(docFormID, editDocsIds);
        }

        public virtual async Task LoadDocumentsList()
        {
            await LoadDocumentsList(_parentDocumentFormId);
        }

        public virtual async Task LoadDownloadedDocumentsList()
        {
            await LoadDownloadedDocumentsList(_parentDocumentFormId);
        }

        public virtual async Task LoadPagedDocuments(int page, int pageSize, int deleted)
        {
            await LoadPagedDocumentsList(_parentDocumentFormId, page, pageSize, deleted);
        }

        public virtual async Task LoadPagedDownloadedDocumentsList(int page, int pageSize, int deleted)
        {
            await LoadPagedDownloadedDocumentsList(_parentDocumentFormId, page, pageSize, deleted);
        }

        public virtual async Task<Tuple<AlertsUploading, string>> SendDocumentsAll(UploadParams uploadParams)
        {
            // Stays UnsuccessfulUpload unless one of the paths below replaces it.
            var uploadResult = Tuple.Create(AlertsUploading.UnsuccessfulUpload, string.Empty);
            // Only documents with a null or empty SentDate are sent. The caller's
            // uploadParams.Documents is overwritten with this filtered list.
            var docsToSend = uploadParams.Documents.Where(docs => string.IsNullOrEmpty(docs.SentDate)).ToList();
            try
            {
                uploadParams.Documents = docsToSend;
                await BusinessLogic.SendDocumentsAll(uploadParams);
                
                // The send can return normally after cancellation. In that case the partial
                // uploads are still recorded and the result is Canceled with the count text.
                if (!uploadParams.ProgressBar.IsCancellationRequested)
                {
                    await UpdateSentDateSendedDocs(uploadParams, docsToSend.Count);
                    uploadResult = Tuple.Create(AlertsUploading.UploadSuccessful, string.Empty);
                }
                else
                {
                    var uploadedDocumentsText = await UpdateSentDateSendedDocs(uploadParams, docsToSend.Count);
                    uploadResult = Tuple.Create(AlertsUploading.Canceled, uploadedDocumentsText);
                }

                return uploadResult;
            }
            catch (OperationCanceledException oce)
            {
                // Every catch path first records the documents that were already uploaded, so they
                // are stored as sent despite the failure.
                var uploadedDocumentsText = await UpdateSentDateSendedDocs(uploadParams, docsToSend.Count);
                Logger.Error("Upload was canceled!", oce);
                return Tuple.Create(AlertsUploading.Canceled, uploadedDocumentsText);

            }
            catch (DraftValidationException dve)
            {
                var uploadedDocumentsText = await UpdateSentDateSendedDocs(uploadParams, docsToSend.Count);
                Logger.Error("Upload was canceled by invalid draft!", dve);
                return Tuple.Create(AlertsUploading.DraftInvalid, uploadedDocumentsText);

            }
            catch (Exception e)
            {
                var uploadedDocumentsText = await UpdateSentDateSendedDocs(uploadParams, docsToSend.Count);
                // A general exception raised while cancellation is pending is reported as a
                // cancel. Otherwise the exception message is returned instead of the count text.
                if (uploadParams.ProgressBar.IsCancellationRequested)
                {
                    Logger.Error("Upload was canceled!", e);
                    return Tuple.Create(AlertsUploading.Canceled, uploadedDocumentsText);
                }

                Logger.Error("Upload was Unsuccessful!", e);
                return Tuple.Create(AlertsUploading.UnsuccessfulUpload, e.Message);
            }
        }

        /// <summary>
        /// Counts one per entry in RealUploadedDocs, even when UpdateDocumentSentDate returns
        /// false. For example, 3 uploaded out of 5 gives ": " followed by the "uploadedDocuments"
        /// translation formatted with 3 and 5, while 0 gives an empty string.
        /// </summary>
        private async Task<string> UpdateSentDateSendedDocs(UploadParams uploadParams, int allDocsCount)
        {
            var sentDocumentsCounter = 0;
            if (uploadParams.RealUploadedDocs != null)
            {
                foreach (var documentEntity in uploadParams.RealUploadedDocs)
                {
                    await UpdateDocumentSentDate(documentEntity);
                    sentDocumentsCounter++;
                }
            }
            AppCenterUtils.TrackEventWithParameters("Upload documents", ("Number of documents", sentDocumentsCounter.ToString()));
            return sentDocumentsCounter == 0 ? string.Empty : $": {string.Format(GetTranslation("uploadedDocuments"), sentDocumentsCounter, allDocsCount)}";
        }

        /// <summary>
        /// The first four values come from ValidateNotSentDocs and the UI flow. SendDocumentsAll
        /// returns only DraftInvalid, UploadSuccessful, UnsuccessfulUpload and Canceled.
        /// </summary>
        public enum AlertsUploading
        {
            MandatoryFieldsNotFilled,
            NothingToUpload,
            WantStartUploading,
            ValidationFailed,
            DraftInvalid,
            UploadSuccessful,
            UnsuccessfulUpload,
            Canceled
        }

     
        /// <summary>
        /// Records the invalid field IDs and values on the stored document and flags it. An unknown
        /// docId changes nothing.
        /// </summary>
        public virtual async Task SaveDraftInvalidDoc(int docId, List<Tuple<string, string>> invalidFieldIdAndValue)
        {
            var docEntity = (await BusinessLogic.GetTable<DocumentEntity>()).FirstOrDefault(e => e.ID == docId);
            
            if (docEntity != null)
            {
                docEntity.LastDraftFieldInvalid = invalidFieldIdAndValue;
                docEntity.LastDraftInvalid = true;
                await BusinessLogic.SaveEntity(docEntity);
            }
        }

        /// <summary>
        /// The document is not updated in place. A new document is built from the old name, JSON
        /// and attachment list, keeps the original CreateDate, gets the current local time as
        /// SentDate, is added to the parent form, and then the original is deleted. Any exception
        /// gives false.
        /// </summary>
        private async Task<bool> UpdateDocumentSentDate(DocumentEntity documentEntity)
        {
            try
            {
                var newDocument = BusinessLogic.CreateDocument(documentEntity.Name, documentEntity.OutgoingJson, documentEntity.AttachementLocalFilenameListJson);
                newDocument.CreateDate = documentEntity.CreateDate;
                newDocument.SentDate = DateTime.Now.ToString();
                newDocument.Valid = true;
                var documentFormEntity = await GetDocumentFormFromId(_parentDocumentFormId);

                await BusinessLogic.AddDocumentForDocumentForm(documentFormEntity, newDocument);
                // Passing true suppresses the delete-tracking event, because this deletion is part
                // of an upload and not a user action.
                await DeleteDocument(documentEntity, true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes only documents that have a SentDate and returns that subset. A failure shows an
        /// error alert with the message and stack trace and returns null.
        /// </summary>
        public virtual async Task<List<DocumentEntity>> DeleteSentDocuments(List<DocumentEntity> documentsEntitiesList)
        {
            try
            {
                var docsToDel = documentsEntitiesList.Where(doc => !string.IsNullOrEmpty(doc.SentDate)).ToList();
                await BusinessLogic.DeleteDocumentEntities(docsToDel);

                foreach (var documentEntity in docsToDel)
                {
                    Data.Remove(documentEntity);
                }

                return docsToDel;
            }
            catch (Exception e)
            {
                await _alertService.ShowClipboardSelectorLocalised("error", "errorDeleteFailed", e.Message + e.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Returns NothingToUpload when the list is empty or every document is sent,
        /// MandatoryFieldsNotFilled when any unsent document is invalid, and WantStartUploading
        /// otherwise. A null list throws inside the try and becomes ValidationFailed.
        /// </summary>
        public AlertsUploading ValidateNotSentDocs(List<DocumentEntity> documentsEntitiesList)
        {
            try
            {
                var docsToSend = documentsEntitiesList.Where(docs => string.IsNullOrEmpty(docs.SentDate)).ToList();

                if (!docsToSend.Any())
                {
                    return AlertsUploading.NothingToUpload;
                }
                else
                {
                    // FirstOrDefault finds the first invalid unsent document; the null-conditional
                    // makes the comparison false when there is none.
                    return docsToSend.FirstOrDefault(doc => !doc.Valid)?.Valid == false
                        ? AlertsUploading.MandatoryFieldsNotFilled
                        : AlertsUploading.WantStartUploading;
                }
            }
            catch (Exception)
            {
                return AlertsUploading.ValidationFailed;
            }
        }

        /// <summary>
        /// On failure an alert is shown and Data is left unchanged, because the removal comes after
        /// the storage delete.
        /// </summary>
        public async Task DeleteDocument(DocumentEntity de, bool wasMethodCalledDuringUpload = false)
        {
            try
            {
                await BusinessLogic.DeleteDocumentEntity(de);

                Data.Remove(de);
                // Only user-initiated deletes of documents whose SentDate is null are tracked.
                if (!wasMethodCalledDuringUpload && de.SentDate == null)
                {
                    AppCenterUtils.TrackEvent("Delete document");
                }
            }
            catch (Exception e)
            {
                await _alertService.ShowClipboardSelectorLocalised("error", "errorDeleteFailed", e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// Deletes every given document whether sent or not, and returns the same list, or null
        /// after the error alert.
        /// </summary>
        public virtual async Task<List<DocumentEntity>> DeleteDocuments(List<DocumentEntity> documentsEntitiesList)
        {
            try
            {
                await BusinessLogic.DeleteDocumentEntities(documentsEntitiesList);

                foreach (var documentEntity in documentsEntitiesList)
                {
                    Data.Remove(documentEntity);
                }

                return documentsEntitiesList;
            }
            catch (Exception e)
            {
                await _alertService.ShowClipboardSelectorLocalised("error", "errorDeleteFailed", e.Message + e.StackTrace);
                return null;
            }
        }

        private async Task LoadDocumentsList(string parentDocumentFormId)
        {
            // Clearing first keeps a reload from appending duplicates.
            Data.Clear();
            var documentFormEntity = await GetDocumentFormFromId(parentDocumentFormId);

            await ReadAllDocuments(documentFormEntity);
        }

        private async Task LoadDownloadedDocumentsList(string parentDocumentFormId)
        {
            DownloadedData.Clear();
            var documentFormEntity = await GetDocumentFormFromId(parentDocumentFormId);
            await ReadAllDownloadedDocuments(documentFormEntity);
        }

        private async Task LoadPagedDocumentsList(string parentDocumentFormId, int page, int pageSize, int deleted)
        {
            CurrentPageData.Clear();
            var documentFormEntity = await GetDocumentFormFromId(parentDocumentFormId);
            await ReadPagedDocuments(documentFormEntity, page, pageSize, deleted);
        }

        private async Task LoadPagedDownloadedDocumentsList(string parentDocumentFormId, int page, int pageSize, int deleted)
        {
            CurrentPageDownloadedData.Clear();
            var documentFormEntity = await GetDocumentFormFromId(parentDocumentFormId);
            await ReadPagedDownloadedDocuments(documentFormEntity, page, pageSize, deleted);
        }

        private bool IsDocumentSent(int docID)
        {
            // SingleOrDefault throws if two sent entries share the ID; ToList takes a snapshot
            // before the search.
            return Data.ToList().SingleOrDefault(doc => doc.ID == docID && doc.SentDate != null) != null;
        }

        /// <summary>
        /// Errors are swallowed into FAILURE, and LoadDocumentsList ignores the result, so Data can
        /// be left empty or partly filled.
        /// </summary>
        private async Task<OperationResult> ReadAllDocuments(DocumentFormEntity documentForm)
        {
            try
            {
                var documentEntitiesList = (await BusinessLogic.GetDocuments(documentForm)).ToList();
                var correctDocumentEntitiesList = ChangeOrderListByCreationDate(documentEntitiesList);
                foreach (var docEntity in correctDocumentEntitiesList)
                {
                    FillNonPersistentProperties(docEntity);
                    Data.Add(docEntity);
                }

                return OperationResult.OK;
            }
            catch (Exception)
            {
                return OperationResult.FAILURE;
            }
        }

        public async Task<OperationResult> ReadAllDownloadedDocuments(DocumentFormEntity documentForm)
        {
            try
            {
                var downloadedDocumentEntities = (await BusinessLogic.GetDownloadedDocuments(documentForm)).ToList();
                // Newest import first.
                var correctDocumentEntitiesList = downloadedDocumentEntities.OrderByDescending(doc => doc.ImportedAt).ToList();
                correctDocumentEntitiesList.ForEach(DownloadedData.Add);

                return OperationResult.OK;
            }
            catch (Exception)
            {
                return OperationResult.FAILURE;
            }
        }

        private async Task<OperationResult> ReadPagedDocuments(DocumentFormEntity documentForm, int page, int pageSize, int deleted)
        {
            try
            {
                // Selects the form's documents ordered by ImportedAt and skips ((page - 1) *
                // pageSize) - deleted, then takes pageSize. For page 3, size 20 and 5 deleted,
                // that skips 35, moving the window back by the deleted count.
                var documentEntitiesList = await BusinessLogic.GetQueriedEntities<DocumentEntity, DateTime>(
                    doc => doc.DocumentFormEntity.ID == documentForm.ID,
                    doc => doc.ImportedAt,
                    ((page - 1) * pageSize) - deleted, pageSize);

                // The page is chosen by ImportedAt but then reordered by creation date before it
                // is added.
                var correctDocumentEntitiesList = ChangeOrderListByCreationDate(documentEntitiesList);
                foreach (var docEntity in correctDocumentEntitiesList)
                {
                    FillNonPersistentProperties(docEntity);
                    CurrentPageData.Add(docEntity);
                }

                return OperationResult.OK;
            }
            catch (Exception)
            {
                return OperationResult.FAILURE;
            }
        }

        public async Task<OperationResult> ReadPagedDownloadedDocuments(DocumentFormEntity documentForm, int page, int pageSize, int deleted)
        {
            try
            {
                var downloadedDocumentEntities = (await BusinessLogic.GetDownloadedDocuments(documentForm)).ToList();
                // Loads every downloaded document and pages in memory, newest import first. With
                // page 1 and 2 deleted the skip is -2, and Skip treats a count of zero or less as
                // skipping nothing.
                foreach (var document in downloadedDocumentEntities.OrderByDescending(doc => doc.ImportedAt).Skip(((page - 1) * pageSize) - deleted).Take(pageSize))
                {
                    CurrentPageDownloadedData.Add(document);
                }

                return OperationResult.OK;
            }
            catch (Exception)
            {
                return OperationResult.FAILURE;
            }
        }

        private IEnumerable<DocumentEntity> ChangeOrderListByCreationDate(IEnumerable<DocumentEntity> documentEntitiesList)
        {
            // Ascending order; null documents give a null key, which sorts first.
            return documentEntitiesList.OrderBy(document => document?.CreateDate);
        }

        private async Task<DocumentFormEntity> GetDocumentFormFromId(string parentDocumentFormId)
        {
            // First throws when no form matches. The load methods call this outside any try, so
            // that exception reaches their callers, while UpdateDocumentSentDate turns it into
            // false.
            return (await BusinessLogic.GetTable<DocumentFormEntity>()).First(doc => doc.GlobalID.Is(parentDocumentFormId));
        }

        public string GetCurrrentDocumentFormId()
        {
            return _parentDocumentFormId;
        }
    }
}
