/*
 * Backs a download filter page. GetFilteredDocuments checks connectivity, loads the current
 * project and document form into fields, and then asks the business logic for matching documents.
 * DownloadDocumentsAndSaveToLocalDbAsync passes on the document form cached by
 * GetFilteredDocuments or GetDownloadedDocumentCountAsync, so one of those must run first. Filter
 * criteria are stored in settings as JSON, under keys prefixed by the document form id read in the
 * constructor. Add groups filter cells into DataCellViews, and FillCellsWithCriteria later writes
 * the loaded selections into those cells.
 */
using CoreServices;
using CoreServices.BusinnessLogic;
using CoreServices.Controllers;
using CoreServices.PersistentSettings;
using CoreServices.QueryManager.Models;
using CoreServices.StorageService.Models;
using CoreServices.VMs;
using CoreServices.VMs.DocumentContent;
using LocalServices.VMs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;
using CoreServices.Interfaces.Exception;
using VelvoNia.Common;

namespace LocalServices.Controlers
{
    public class DownloadFilterPageController : BaseController
    {
        /// <summary>
        /// Read once when the controller is built. It prefixes every criteria settings key, so
        /// saved criteria are kept apart per document form.
        /// </summary>
        private string _docFormGlobalID;
        private Filter _filter;
        private ProjectEntity _currentProject;
        /// <summary>
        /// Set by GetFilteredDocuments or GetDownloadedDocumentCountAsync. It is then reused as is
        /// by DownloadDocumentsAndSaveToLocalDbAsync.
        /// </summary>
        private DocumentFormEntity _documentFormEntity;
        /// <summary>
        /// Groups are matched by Header, which is the parent identification given to Add. Each
        /// group holds the filter cells under that parent.
        /// </summary>
        public ObservableCollection<GroupedViewModel<DocumentFilterVM>> DataCellViews;

        private readonly IConnectionService _connectionService;

        /// <summary>
        /// Blocks the calling thread until the stored current document form id is read, so that
        /// later settings keys built from it carry a value.
        /// </summary>
        public DownloadFilterPageController(IConnectionService connectionService)
        {
            _connectionService = connectionService;
            // Task.Run runs the await away from the caller's synchronization context, so blocking
            // on GetResult does not wait on that same context to resume.
            _docFormGlobalID = Task.Run(async () => await Settings.Get(SettingsDefinitions.current_documentform)).GetAwaiter()
                .GetResult();
            DataCellViews = new ObservableCollection<GroupedViewModel<DocumentFilterVM>>();          
        }
        
        public IFilterCriteriaRecommender GetFilterCriteriaRecommender() => BusinessLogic.GetFilterCriteriaRecommender();

        public async Task<FilteredDocuments> GetFilteredDocuments(Dictionary<string, FilterCriteria> filterCriteria)
        {
            // Connectivity is checked before any lookup, so nothing is loaded when offline.
            if (!_connectionService.IsInternetAvailable)
            {                
                throw new NoInternetException();
            }

            _currentProject = await BusinessLogic.GetCurrentProjectWithChildrenAsync();

            if (_currentProject == null)
            {
                Logger.Warning("Current Project does not exist!");
                throw new Exception("Current Project does not exist!");
            }

            _documentFormEntity = await BusinessLogic.GetCurrentDocumentFormWithChildrenAsync();

            if (_documentFormEntity == null)
            {
                Logger.Warning("Current Project doesn't contain DocumentForm!");
                throw new Exception("Project doesn't contain DocumentForm!");
            }

            // A form without a download filter id raises FilterException rather than the plain
            // Exception used for a missing project or form, so callers can tell the cases apart.
            if (_documentFormEntity.DownloadFilterId.IsNullOrEmpty())
            {
                Logger.Warning("Download Filter IdBlobed is empty!");
                throw new FilterException("Download Filter IdBlobed is empty!");
            }

            return await BusinessLogic.GetFilteredDocuments(filterCriteria, _currentProject, _documentFormEntity);
        }

        public async Task<(int count, IReadOnlyDictionary<string, int> localIdsByGlobalIds)> GetDownloadedDocumentCountAsync()
        {
            // The form is loaded only when nothing is cached, so a form already loaded by
            // GetFilteredDocuments is reused.
            if (_documentFormEntity == null)
            {
                _documentFormEntity = await BusinessLogic.GetCurrentDocumentFormWithChildrenAsync();
            }
            var downloadedDocuments = await BusinessLogic.GetDownloadedDocuments(_documentFormEntity);

            // ToDictionary throws if two downloaded documents share a GlobalID.
            return (downloadedDocuments.Count(),
                downloadedDocuments.ToDictionary(e => e.GlobalID, e => e.ID));
        }

        public Task<DownloadResult> DownloadDocumentsAndSaveToLocalDbAsync(
            IEnumerable<string> documentHrefsToDownload,
            IDownloadProgress downloadProgress, CancellationToken cancellationToken = default)
        {
            return BusinessLogic.DownloadAndSaveDocumentsWithProgress(
                documentHrefsToDownload, _documentFormEntity, downloadProgress, cancellationToken);
        }


        [ExcludeFromCodeCoverage]
        public async Task SaveCriteriaToLocalDb(Dictionary<string, FilterCriteria> filterCriteria, bool downloaded)
        {
            var criteria = JsonConvert.SerializeObject(filterCriteria);
            // When downloaded is true, filter_criteria is used, otherwise downloadFilter_criteria.
            // For example, with a form id of F7, the key is F7 followed by the chosen definition
            // text.
            var settingDefinition = downloaded ? SettingsDefinitions.filter_criteria : SettingsDefinitions.downloadFilter_criteria;

            await Settings.Set($"{_docFormGlobalID}{settingDefinition}", criteria);
            Logger.Info($"Save filter Criteria to Db {settingDefinition}");
        }

        [ExcludeFromCodeCoverage]        
        public async Task<Dictionary<string, FilterCriteria>> LoadCriteriaFromLocalDb(bool downloaded)
        {
            var settingDefinition = downloaded ? SettingsDefinitions.filter_criteria : SettingsDefinitions.downloadFilter_criteria;
            Logger.Info($"Load filter Criteria from Db {settingDefinition}");
            var criteria = await Settings.Get($"{_docFormGlobalID}{settingDefinition}");

            // When nothing is stored, an empty dictionary is returned, so FillCellsWithCriteria
            // then changes no cell.
            if (criteria == null)                                 
                return new Dictionary<string, FilterCriteria>();

            var loadedCriteria = JsonConvert.DeserializeObject<Dictionary<string, FilterCriteria>>(criteria);
            return loadedCriteria;
        }
        public void FillCellsWithCriteria(Dictionary<string, FilterCriteria> loadedCriteria)
        {
            // Each key is a field id. Criteria with no matching cell are skipped.
            foreach (var criteria in loadedCriteria)
            {
                var cell = GetCellWithFieldId(criteria.Key);
                if (cell != null)
                {
                    // Selected criterion names are joined with commas. For example, Red and Blue
                    // become "Red, Blue".
                    var selectedCriteria = loadedCriteria[criteria.Key].SelectedCriteria.Select(prop => prop.Name);
                    cell.SelectedOptions = string.Join(", ", selectedCriteria);
                    cell.IsIconVisible = true;
                }
            }
        }

        public DocumentFilterVM GetCellWithFieldId(string fieldId)
        {
            // First finds the group that holds a matching cell, then that cell within it, or null
            // when there is none. Every Vm is cast to SimpleComponentVM, so a cell holding another
            // component type throws during the search.
            var dataCell = DataCellViews.FirstOrDefault(cell => cell.Any(crit => ((SimpleComponentVM)crit.Vm).FieldIdentification.Is(fieldId)))?
                .FirstOrDefault(vm => ((SimpleComponentVM)vm.Vm).FieldIdentification.Is(fieldId));
            return dataCell;
        }

        public async Task DeleteDownloadedDocument(DownloadedDocumentEntity downloadedDocument)
        {
            await BusinessLogic.DeleteDocumentEntity(downloadedDocument);
        }

        public void Add(IComponentVM Vm, string selectedOption, string parentIdentification)
        {
            var cell = DataCellViews.FirstOrDefault(group => group.Header.Is(parentIdentification));
            // A new group is created for the first cell with this parent, so later cells with the
            // same parent join it.
            if(cell == default(GroupedViewModel<DocumentFilterVM>))
            {
                cell = new GroupedViewModel<DocumentFilterVM>()
                {
                    Header = parentIdentification
                };
                DataCellViews.Add(cell);
            }
            cell.Add(new DocumentFilterVM
            {
                Vm = Vm,
                Name = Vm.Name.Replace("[compose_required]", ""),
                SelectedOptions = selectedOption
            });
        }
    }
}
