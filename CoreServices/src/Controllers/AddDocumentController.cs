/*
 * Lets a user create or edit a document against one form definition, and saves the result. The
 * constructor starts an asynchronous lookup of the form, and members that need it await
 * `Initialization`. `LoadsFields` must run before `SaveDocument` or `ValidateMultiedition`,
 * because both read `FieldsEntityList`. `SaveDocument` builds a fresh entity and, when editing,
 * copies its values onto the stored one. It then writes pin data into mapped fields and validates,
 * then either saves or rolls back and shows an alert. Navigation and alerts go through the static
 * delegates inherited from `BaseController`.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CoreServices.BusinnessLogic;
using CoreServices.BusinnessLogic.QRCode;
using CoreServices.Dependencies;
using CoreServices.StorageService;
using CoreServices.StorageService.Models;
using CoreServices.Utils;
using CoreServices.VMs;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;

namespace CoreServices.Controllers
{
	public class AddDocumentController : BaseController, IAsyncInitialization
	{
		public ObservableCollection<FieldTypeEntity> Data;
		/// <summary>
		/// Null until `LoadsFields` has run; the edit path, pin mapping and multi-edit validation
		/// all read it.
		/// </summary>
		public IEnumerable<FieldTypeEntity> FieldsEntityList;
		public List<ProjectMember> ProjectMembersList;
		public List<DistributionGroup> DistributionGroupList;
		/// <summary>
		/// Set by `InitializeAsync`; null until `Initialization` has completed.
		/// </summary>
		DocumentFormEntity _documentFormEntity;
		string _parentDocumentFormId;
		private readonly IAlertService _alertService;

		public Task Initialization { get; private set; }
		public bool InitializationError { get; private set; }

		public AddDocumentController(string parentDocumentFormId,
			IAlertService alertService)
		{
			_parentDocumentFormId = parentDocumentFormId;
			_alertService = alertService;
			Data = new ObservableCollection<FieldTypeEntity>();
			// Started without awaiting; if no form matches, the exception from `First` surfaces
			// only when `Initialization` is awaited.
			Initialization = InitializeAsync();
		}

		private async Task InitializeAsync()
		{
			var formDefinitions = await BusinessLogic.GetTable<DocumentFormEntity>();
			// Ordinal comparison equal to zero means an exact, case-sensitive id match; `First`
			// throws when nothing matches.
			_documentFormEntity = formDefinitions.First(doc => string.CompareOrdinal(doc.GlobalID, _parentDocumentFormId) == 0);
		}

		public void GoToHomePageCheck()
		{
            ShowHomePageCheck(_parentDocumentFormId);
		}

		public string GetCurrentLanguage()
		{
			return CurrentLanguage;
		}

		/// <summary>
		/// Each loaded field gets its `DisplayName` resolved for the current language before use.
		/// </summary>
		public async Task LoadsFields(string parentDocumentFormId)
		{
			ProjectMembersList = await GetProjectWithMembers();
			DistributionGroupList = await GetDistributionGroups();
			FieldsEntityList = await GetFieldsFromDocumentFormId(parentDocumentFormId);
			foreach (var fieldsEntity in FieldsEntityList)
			{
				FillNonPersistentProperties(fieldsEntity);
			}
		}

		public async Task<List<ProjectMember>> GetProjectWithMembers()
		{
			var project = await BusinessLogic.GetCurrentProjectWithChildrenAsync();
			// Returns null when there is no current project.
			return project?.ProjectMemberList;
		}

		async Task<List<DistributionGroup>> GetDistributionGroups()
		{
			var project = await BusinessLogic.GetCurrentProjectWithChildrenAsync();
			return project?.DistributionGroupList;
		}

		/// <summary>
		/// Only float and integer fields are checked, each against the value at its
		/// `SequenceNumber` index; the first non-Ok result is returned.
		/// </summary>
		public ValidationResult ValidateMultiedition(DocumentEntity document)
		{
			foreach (var documentFormEntity in FieldsEntityList)
			{
				if (documentFormEntity.ValueType == "float" || documentFormEntity.ValueType == "integer")
				{
					ValidationResult result = ValidatorDocument.ValidateNumericFields(documentFormEntity, document.FieldValues[documentFormEntity.SequenceNumber]);
					if (result != ValidationResult.Ok) return result;
				}
			}
			return ValidationResult.Ok;
		}

		private async Task<ValidationResult> ValidateBeforeSave(DocumentFormEntity documentForm, DocumentEntity document, List<string> visibleFields = null)
		{
			var validator = new ValidatorDocument(BusinessLogic);
			ValidationResult validationResult = await validator.ValidationListOfField(documentForm, document, visibleFields);
			// The flag is stored on the document itself, so a document saved without enforced
			// validation still records whether it was valid.
			document.Valid = validationResult == ValidationResult.Ok;
			return validationResult;
		}

		/// <summary>
		/// Returns true when the document was saved and false on failed validation or any
		/// exception; `editedDocumentId` 0 means a new document.
		/// </summary>
		public async Task<bool> SaveDocument(string name, List<string> fieldsValues, List<Tuple<string, string>> documentAttachements, int editedDocumentId, bool validateBeforeSave, PinList pins, bool saveCheckResult = false, List<Tuple<string, string>> checkDocumentAttachements = null, List<Tuple<string, string>> remoteAttachments = null, List<string> visibleFields = null, List<string> docAttachementMimeTypes = null, List<string> docCheckAttachementMimeTypes = null, Dictionary<string, string> initialLocation = null, DocumentStatus documentStatus = DocumentStatus.None)
		{
			try
			{
				DocumentEntity newDocument;
				// Check results are built as downloaded documents that also carry check
				// attachments and MIME types.
				if (saveCheckResult)
				{
					newDocument = await BusinessLogic.CreateDownloadedDocument(name, fieldsValues, documentAttachements, checkDocumentAttachements, remoteAttachments, docAttachementMimeTypes, docCheckAttachementMimeTypes);
				}
				else
				{
					newDocument = BusinessLogic.CreateDocument(name, fieldsValues, documentAttachements);
				}
				if (editedDocumentId == 0) // Create new document
				{
					newDocument.CreateDate = DateTime.Now;
					newDocument.InitialLocation = initialLocation;
				}
				else
				{
					DocumentEntity doc;

					// When editing, the stored entity is loaded and the new values are copied onto
					// it; the name is only copied outside the check-result path.
					if (saveCheckResult)
					{
						doc = await GetDocument<DownloadedDocumentEntity>(editedDocumentId);
					}
					else
					{
						doc = await GetDocument(editedDocumentId);
						doc.Name = newDocument.Name;
					}
					doc.FieldValues = newDocument.FieldValues;
					doc.AttachementLocalFilenameListJson = newDocument.AttachementLocalFilenameListJson;
					doc.AttachementMimeTypes = newDocument.AttachementMimeTypes;

					// Keeps only refreshed properties whose value the user left unchanged. For
					// example, with refreshed {A:"1", B:"2"}, if B is now "3", only A remains and
					// the flag stays true; if every value changed, the flag becomes false.
					if (doc.IsAffectedByRefresh)
					{
						// Removals go into a copy, so the collection being enumerated is not
						// modified.
						var properties = doc.RefreshedProperties.ToDictionary(item => item.Key, item => item.Value);
						foreach (KeyValuePair<string, string> prop in doc.RefreshedProperties)
						{
							// Throws if a refreshed key has no matching field definition.
							FieldTypeEntity field = FieldsEntityList.First(fieldDef => fieldDef.GlobalID.Is(prop.Key));
							if(doc.FieldValues[field.SequenceNumber].IsNot(prop.Value))
							{
								properties.Remove(prop.Key);
							}
						}
						doc.IsAffectedByRefresh = properties.Any();
						doc.RefreshedProperties = properties;
					}

					if (saveCheckResult)
                    {
						((DownloadedDocumentEntity)doc).CurrentCheckAttachementLocalFilenameListJson = (newDocument as DownloadedDocumentEntity)?.CheckAttachementLocalFilenameListJson;
						((DownloadedDocumentEntity)doc).CurrentCheckAttachementMimeTypes = ((DownloadedDocumentEntity)newDocument).CheckAttachementMimeTypes;
                    }
					// From here `newDocument` refers to the stored entity, so pins, validation and
					// save apply to it.
					newDocument = doc;
				} // End edit document

				// Existing pins are replaced wholesale by the passed list, or cleared when it is
				// null.
				newDocument.ClearAllPdfPins();
				pins?.pins.ForEach(pin => newDocument.AddPin(pin));
				var (pinDrawing, pinX, pinY) = newDocument.Pins.ToFieldValues();
				var values = newDocument.FieldValues;
				// Uses the last pin's page plus one, so `PageNumber` 2 becomes "3"; null when
				// there are no pins.
				var pinPage = (newDocument.Pins.pins.LastOrDefault()?.PageNumber + 1)?.ToString();
				// Each pin key is mapped through the form's `PinProperties` to a field
				// `Identification`. An unmapped key, a missing field or a null value leaves the
				// existing field value untouched.
				foreach (var (key, value) in new[] { ("drawing", pinDrawing), ("page", pinPage), ("x", pinX), ("y", pinY) })
				{
					var pinField = _documentFormEntity.PinProperties.TryGetValue(key, out var fieldId) ? FieldsEntityList.FirstOrDefault(field => field.Identification == fieldId) : null;
					if (pinField != null && value != null) values[pinField.SequenceNumber] = value;
				}
				newDocument.FieldValues = values;
				// Validation always runs, so `Valid` is set even when `validateBeforeSave` is
				// false.
				ValidationResult validationResult = await ValidateBeforeSave(_documentFormEntity, newDocument, visibleFields);

				// With `validateBeforeSave` false, the document is saved regardless of the result.
				if (!validateBeforeSave || validationResult == ValidationResult.Ok)
				{
					if (saveCheckResult)
					{
						((DownloadedDocumentEntity)newDocument).Status = documentStatus;
						((DownloadedDocumentEntity)newDocument).LastUpdateDate = DateTime.Now;
						((DownloadedDocumentEntity)newDocument).IsNew = false; // Save-check (create or edit) sets isNew to false.
						await BusinessLogic.SaveEntity<DocumentEntity>(newDocument);
					}
					else
					{
						newDocument.DocumentFormEntity = _documentFormEntity;
						await BusinessLogic.SaveEntity<DocumentEntity>(newDocument);
					}

					if (editedDocumentId != 0)
					{
						AppCenterUtils.TrackEvent("Edit document");
					}
					else
					{
						AppCenterUtils.TrackEvent("Save new document");
					}
					return true;
				}

				// Edits above may already have been applied to the loaded entity, so pending
				// changes are rolled back before alerting.
				BusinessLogic.RollBackDatabase();
				if (validationResult == ValidationResult.RequiredFieldsEmpty)
				{
					await ShowInfoAlertLocalised("error", "savingNotPossible", "ok");
					AppCenterUtils.TrackEvent("Mandatory fields not filled");
				}
				else
				{
					await ShowInfoAlertLocalised("error", "someFieldHasInvalidValue", "ok");
					AppCenterUtils.TrackEvent("Some field has invalid value");
				}
				return false;
			}
			catch(Exception ex)
			{
				// The message plus stack trace go to an alert offering clipboard selection.
				await _alertService.ShowClipboardSelectorLocalised("error", "errorSaveFailed", ex.Message + ex.StackTrace);
				return false;
			}
		}

		public async Task NotifyRecommenderDocumentEdited(IEnumerable<DownloadedDocumentEntity> documents)
		{
			await BusinessLogic.GetFilterCriteriaRecommender().NotifyDocumentEdited(documents);
		}

		public async Task<IEnumerable<FieldTypeEntity>> GetFieldsFromDocumentFormId(string parentDocumentFormId)
		{
			// Uses the form resolved at construction once the lookup finishes.
			await Initialization;
			return await BusinessLogic.GetFieldsForDocumentForm(_documentFormEntity);
		}

		public void RollbackDatabase()
		{
			BusinessLogic.RollBackDatabase();
		}

		public async Task<DocumentFormEntity> GetDocumentFormWithChildren(string parentDocumentFormId)
		{
			return await BusinessLogic.GetDocumentFormWithChildren(_parentDocumentFormId);
		}

		public DocumentFormEntity GetDocumentForm()
		{
			return _documentFormEntity;
		}

		public string GetParentDocumentFormId()
		{
			return _parentDocumentFormId;
		}

		public async Task<DocumentFormEntity> GetFilledDocumentForm()
		{
			return _documentFormEntity;
		}

		public async Task<DependenciesManager> GetDependeciesManager(string parentDocumentFormId)
		{
			var formDefinitions = await BusinessLogic.GetTable<DocumentFormEntity>();
			// Resolves the form afresh from the given id, and completes `Initialise` before
			// returning the manager.
			var dm = new DependenciesManager(formDefinitions.First(doc => string.CompareOrdinal(doc.GlobalID, parentDocumentFormId) == 0), BusinessLogic);
			await dm.Initialise();
			return dm;
		}

		public async Task<DocumentEntity> GetDocument(int docId)
		{
			var documents = await BusinessLogic.GetTable<DocumentEntity>();
			// Throws when no document has that id.
			return documents.First(doc => doc.ID.CompareTo(docId) == 0);
		}

		public async Task<T> GetDocument<T>(int docId) where T : DocumentEntity
		{
			var documents = await BusinessLogic.GetTable<T>();
			return documents.First(doc => doc.ID.CompareTo(docId) == 0);
		}

		public async Task<IEnumerable<DocumentEntity>> GetDocuments(IEnumerable<int> docLocalIds)
		{
			var documents = await BusinessLogic.GetTable<DocumentEntity>();
			// Deferred: the id filter runs when the result is enumerated.
			return documents.Where(doc => docLocalIds.Contains(doc.ID));
		}

		public TemplateHandler GetTemplateHandler()
		{
			return new TemplateHandler(BusinessLogic, _documentFormEntity);
		}

		public string GetSectionNameTranslated(string sectionId)
		{
			return _documentFormEntity.SectionTranslated(sectionId, CurrentLanguage);
		}

		public async Task GoToAcceptPageAsync(string parentDocumentFormId, int documentId, string title, bool fromFullscreen = false, IEnumerable<int> multiselectionIds = null)
		{
			await ShowAcceptPageAsync(parentDocumentFormId, documentId, title, false, fromFullscreen, multiselectionIds);
		}

		public async Task GoToRejectPageAsync(string parentDocumentFormId, int documentId, string title, bool fromFullscreen = false, IEnumerable<int> multiselectionIds = null)
		{
			// Reject reuses the accept page with its reject flag set to true.
			await ShowAcceptPageAsync(parentDocumentFormId, documentId, title, true, fromFullscreen, multiselectionIds);
		}

		public void GoToGalleryPage(AddDocumentController _addDocumentController, string parentDocumentFormId, int documentId, string docGlobalId, IEnumerable<AttachementStruct> actualAttachements)
		{
			ShowPhotosPage(_addDocumentController, parentDocumentFormId, documentId, docGlobalId, actualAttachements);
		}

		/// <summary>
		/// Collects (field GlobalID, path) pairs from every `document_file_list` field, whose value
		/// is a JSON array of paths.
		/// </summary>
		public List<Tuple<string, string>> GetDocumentAttachemnts(DownloadedDocumentEntity dde, bool withoutCheckAttachments = false)
		{
			var documentAttachemnts = GetDocumentForm().FieldTypeEntityList.Where(field => field.Type == "document_file_list")
				.SelectMany(field =>
				{
					var paths = JsonConvert.DeserializeObject<List<string>>(dde.FieldValues[field.SequenceNumber]);
					var filtered = paths.Where(fp => !string.IsNullOrEmpty(fp)).ToList();
					// For example, ["", "a"] becomes ["a"], while [""] stays [""].
					paths = filtered.Any() ? filtered : paths; // May be empty in case of a dummy value while disappeared. Backup: old value
					return paths.Select(filePath => new Tuple<string, string>(field.GlobalID, filePath)).ToList();
				}).ToList();

			// Drops document attachments whose path exactly equals a check attachment path.
			if (withoutCheckAttachments)
			{
				var checkAtts = dde.AllCheckAttachmentStructs();
				var documentAttachmentsToCompare = new List<Tuple<string, string>>();
				foreach (var checkAtt in checkAtts)
				{
					if (documentAttachemnts.Any(e => e.Item2.Equals(checkAtt.Path, StringComparison.Ordinal)))
					{
						documentAttachmentsToCompare.Add(documentAttachemnts.First(doc => doc.Item2.Equals(checkAtt.Path)));
					}
				}
				if (documentAttachmentsToCompare.Any())
				{
					// `Except` compares tuples by value, so every pair with the same field and
					// path is removed.
					documentAttachemnts = documentAttachemnts.Except(documentAttachmentsToCompare).ToList();
				}
			}
			return documentAttachemnts;
		}
	}
}
