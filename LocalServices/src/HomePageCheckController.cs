/*
 * Controller for the checking page of downloaded documents: it filters them, sends updates and
 * deletes them. Filter criteria come from settings stored under the parent form id plus the
 * filter_criteria key and are kept in _filterCriterias. FilterDocuments passes the documents
 * through DocumentFilterService and, for the custom checking-status key, through a further status
 * pass; the result is stored in FilteredDownloadedData. The form definition in _documentForm comes
 * from the add controller, is loaded on demand when missing, and is replaced on every send.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.Controllers;
using CoreServices.Interfaces;
using CoreServices.PersistentSettings;
using CoreServices.QueryManager.Models;
using CoreServices.Services;
using CoreServices.StorageService.Models;
using CoreServices.VMs.DocumentContent;
using Newtonsoft.Json;
using static CoreServices.IoC;

namespace LocalServices
{
	public class HomePageCheckController : DocumentsController
	{
		private Dictionary<string, FilterCriteria> _filterCriterias;
		private readonly string _parentDocumentFormId;
		private readonly AddDocumentController _addController;
		private readonly List<string> _notCodeList = new List<string> { "float", "time", "date", "text", "cumulation", "combination" };
		private DocumentFormEntity _documentForm;

		public HomePageCheckController(string parentDocumentFormId, AddDocumentController addController) : base(parentDocumentFormId, AlertService)
		{
			_addController = addController;
			_parentDocumentFormId = parentDocumentFormId;
			_documentForm = _addController.GetDocumentForm();
		}

		public void ShowDownloadFilterPage()
		{
			BaseController.ShowDownloadFilterPage(_parentDocumentFormId, _addController);
		}

		public void ShowFilterDownloadedPage()
		{
			ShowFilterPage(_parentDocumentFormId, _addController);
		}

		public async Task ReadOnlyDocumentPageAsync(string selectedDocument, IEnumerable<DownloadedDocumentVM> docVms, int selected)
		{
			await LoadDownloadedDocumentsList();
			await BaseController.ReadOnlyDocumentPageAsync(this, selectedDocument, docVms, selected);
		}

		public async Task LoadFilterFromDb()
		{
			// A missing setting yields an empty dictionary, so later code can treat a null value
			// as "not yet loaded".
			var criteria = await Settings.Get(_parentDocumentFormId + SettingsDefinitions.filter_criteria);
			_filterCriterias =
				 criteria is null
					  ? new Dictionary<string, FilterCriteria>()
					  : JsonConvert.DeserializeObject<Dictionary<string, FilterCriteria>>(criteria);
		}

		public async Task<bool> IsFilterEnabled()
		{
			if (_filterCriterias == null)
			{
				await LoadFilterFromDb();
			}

			// True only when at least one criterion was stored.
			return _filterCriterias?.IsNotEmpty() ?? false;
		}

		public async Task<List<DownloadedDocumentEntity>> FilterDocuments(List<DownloadedDocumentEntity> downloadedData)
		{
			// Reloaded on every call so criteria saved by the filter pages take effect.
			await LoadFilterFromDb();

			// With no criteria or no data, the input passes through unchanged, and the caller gets
			// a copy.
			if (_filterCriterias.IsEmpty() || downloadedData.IsEmpty())
			{
				FilteredDownloadedData = downloadedData;
				return new List<DownloadedDocumentEntity>(FilteredDownloadedData);
			}

			if (_documentForm == null)
			{
				await _addController.LoadsFields(_parentDocumentFormId);
				_documentForm = await _addController.GetFilledDocumentForm();
			}

			var documents = downloadedData.ToList();
			var filteredDocuments = new List<DownloadedDocumentEntity>();
			// Reduces each criterion to the ids of its selected values, keyed as before.
			var newFilterCriteria = _filterCriterias.ToDictionary(
				 crit => crit.Key,
				 crit => crit.Value.SelectedCriteria.Select(val => val.Id).ToList());

			filteredDocuments = DocumentFilterService.Filter
				 (documents, newFilterCriteria, _documentForm, field => field.Identification).ToList();

			if (_filterCriterias.ContainsKey("development_custom_checking_status"))
			{
				var properStatus = _documentForm.FindStatusField();
				var statusField = _documentForm.FieldTypeEntityList.FirstOrDefault(ft => ft.Identification.Is(properStatus));

				if (statusField != null)
				{
					var customStatusCriteria = _filterCriterias["development_custom_checking_status"]
						 .SelectedCriteria
						 .Select(c => c.Id)
						 .ToList();

					// newCreated and accepted are true when any selected id matches that status
					// field's codes. rejected needs one selected id equal to all not-ok codes
					// joined by "|"; with codes x and y, the id must be "x|y".
					bool newCreated = _documentForm.StatusesNewCreated[properStatus].Intersect(customStatusCriteria).Any();
					bool accepted = _documentForm.StatusesCheckOk[properStatus].Intersect(customStatusCriteria).Any();
					bool rejected = customStatusCriteria.Contains(string.Join("|", _documentForm.StatusesCheckNotOk[properStatus]));

					// Selecting only "new" keeps documents never updated since creation.
					if (newCreated && !accepted && !rejected)
					{
						// if created just a new documents filter stops
						documents = documents.Where(d => d.LastUpdateDate.IsTheSame(d.CreateDate)).ToList();
					}

					if (accepted || rejected)
					{
						if (newCreated)
						{
							if (filteredDocuments.IsNullOrEmpty())
							{
								filteredDocuments = downloadedData.ToList();
							}

							// When "new" is combined with accepted or rejected, unmodified
							// documents from the generic result form the base. The new-created
							// code is then removed so it cannot match modified documents.
							documents = filteredDocuments
								 .Where(d => !d.IsModified)
								 .ToList();

							customStatusCriteria.Remove(_documentForm.StatusesNewCreated[properStatus].First());
						}

						var docs = downloadedData.Where(d => d.IsModified);
						// Splitting on "|" expands a combined id such as "x|y" into the codes x
						// and y.
						var statusCodes = customStatusCriteria.SelectMany(code => code.Split('|').ToList());

						var result = docs.Where(d =>
							 {
								 // The status field's value is a JSON list of PropertyViewModel,
								 // read at the field's sequence number; a document matches on a
								 // chosen code or on its CheckOk or CheckNoOk status.
								 var selectedStatus = JsonConvert.DeserializeObject<List<PropertyViewModel>>(d.FieldValues[statusField.SequenceNumber]);
								 return selectedStatus.Any(code => statusCodes.Contains(code.Id) && code.Choose)
										  || accepted && d.Status == DocumentStatus.CheckOk
										  || rejected && d.Status == DocumentStatus.CheckNoOk;
							 });

						if (newCreated)
						{
							documents.AddRange(result);
						}
						else
						{
							documents = result.ToList();
						}
					}

					// An empty generic result is replaced by the status result; otherwise only
					// documents present in both, by GlobalID, remain.
					if (filteredDocuments.IsNullOrEmpty())
					{
						filteredDocuments = documents;
					}
					else
					{
						filteredDocuments = filteredDocuments
							 .Where(fd => documents.Any(md => md.GlobalID.Is(fd.GlobalID))).ToList();
					}
				}
			}

			// Newest ID first; a copy is returned so callers cannot change the stored list.
			FilteredDownloadedData = filteredDocuments is null ? new List<DownloadedDocumentEntity>()
				 : new List<DownloadedDocumentEntity>(filteredDocuments.OrderByDescending(d => d.ID));

			return new List<DownloadedDocumentEntity>(FilteredDownloadedData);
		}

		private static Regex PrepareRegex(IEnumerable<string> values, string pattern)
		{
			var regexText = string.Join("|", values);

			if (regexText.Contains("|"))
			{
				regexText = $"({regexText})";
			}

			// The joined values fill {0} in the pattern. Values a and b with pattern ^{0}$ give
			// ^(a|b)$, while a single value is inserted without a group.
			return new Regex(string.Format(pattern, regexText));
		}

		/// <summary>
		/// Updates the selected documents
		/// </summary>
		/// <returns><c>true</c>, if documents was sent, <c>false</c> otherwise.</returns>
		/// <param name="documentsToSend">Documents to send.</param>
		/// <param name="progressManager">Dialog interface.</param>
		/// <param name="downloadParams">Download parameters.</param>
		public async Task<UploadResult> SendDocuments(List<DownloadedDocumentEntity> documentsToSend, IProgress progressManager, DownloadParams downloadParams)
		{
			// The form with children is reloaded before every send, which also refreshes the form
			// later filtering uses.
			_documentForm = await BusinessLogic.GetDocumentFormWithChildren(_parentDocumentFormId);
			downloadParams.DocumentFormEntity = _documentForm;
			return await BusinessLogic.UpdateDocuments(downloadParams, documentsToSend, progressManager);
		}

		/// <summary>
		/// Deletes the documents from list.
		/// </summary>
		/// <returns>The documents from list.</returns>
		/// <param name="documentsList">Documents list.</param>
		public async Task DeleteDocumentsFromList(List<DownloadedDocumentEntity> documentsList)
		{
			// Storage rows go first, then bitmaps and both in-memory lists; the recommender is
			// notified last.
			await BusinessLogic.DeleteDocumentEntities(documentsList);
			BusinessLogic.DeleteDocumentsBitmaps(documentsList);
			foreach (var documentEntity in documentsList)
			{
				_ = DownloadedData.Remove(documentEntity);
				_ = FilteredDownloadedData.Remove(documentEntity);
			}

			await BusinessLogic.GetFilterCriteriaRecommender().NotifyDocumentDeleted(documentsList);
		}
	}
}
