using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CoreServices;
using CoreServices.Base;
using CoreServices.BusinnessLogic.QRCode;
using CoreServices.Interfaces;
using CoreServices.QueryManager.Models;
using CoreServices.StorageService.Models;
using CoreServices.VMs.DocumentContent;
using LocalServices.Controlers;
using LocalServices.Strategies;

namespace LocalServices.VMs.Pages
{
    /// <summary>
    /// The criteria: one group per code field of the form, its codes ticked or not (an AND of the
    /// fields, an OR of a field's codes), set by taps or by a scanned QR code; the download filter
    /// also counts the matching documents on the server and downloads them.
    /// </summary>
    public partial class FilterPageViewModel
    {
        /// <summary>
        /// The key of the local filter's group of check states (new, accepted, rejected).
        /// </summary>
        public const string CheckingStatusKey = "development_custom_checking_status";

        private Func<Task> _criteriaChanged = () => Task.CompletedTask;

        public ObservableCollection<GroupedViewModel<ChoosableViewModel>> Criteria { get; } = new ObservableCollection<GroupedViewModel<ChoosableViewModel>>();

        public string MatchingDocumentsText
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public ICommand ResetAllCommand => new SequentialCommand(() =>
        {
            Criteria.SelectMany(g => g).ToList().ForEach(option => option.Choose = false);
            return _criteriaChanged();
        }, name: "Reset all criteria");

        /// <summary>
        /// The ticked codes by field; a field without a ticked code is left out.
        /// </summary>
        public Dictionary<string, FilterCriteria> SelectedCriteria()
        {
            return Criteria.Where(group => group.Any(option => option.Choose)).ToDictionary(group => group.Id, group => new FilterCriteria
            {
                FieldIdentyfication = group.Id,
                NumberOfCriteria = group.Count,
                SelectedCriteria = group.Where(option => option.Choose).Select(option => new PropertyViewModel { Id = option.Id, Name = option.DisplayName, Choose = true }).ToList()
            });
        }

        /// <summary>
        /// The download filter: criteria kept under the form's download key, the count of the server's
        /// matching documents, the download with progress back to the check list.
        /// </summary>
        public static async Task<FilterPageViewModel> ForDownloadAsync(string parentDocumentFormId, IServicePack servicePack)
        {
            FilterPageViewModel page = null;
            var controller = new DownloadFilterPageController(IoC.Get<IConnectionService>());
            var saved = await controller.LoadCriteriaFromLocalDb(false);
            var strategy = new DownloadFilterStrategy(
                new SequentialCommand(() => page.Guard(() => page.DownloadAsync(controller)), name: "Download the matching documents"),
                new SequentialCommand(() => page.ScanAsync(parentDocumentFormId), name: "Scan a QR code"),
                servicePack.TranslationService.Localize("download"));
            page = new FilterPageViewModel(new SequentialCommand(() => servicePack.NavigationService.PopPageAsync(true), name: "Back button"),
                strategy, servicePack, servicePack.TranslationService, saved.Count);
            var form = await servicePack.BusinessLogic.GetDocumentFormWithChildren(parentDocumentFormId);
            page.AddCodeFields(form, saved);
            page._criteriaChanged = () => page.Guard(async () =>
                page.MatchingDocumentsText = string.Format(page.TranslationService.Localize("matchingDocuments"), (await controller.GetFilteredDocuments(page.SelectedCriteria())).DocumentHrefs.Count));
            await page._criteriaChanged();
            return page;
        }

        /// <summary>
        /// The filter of the downloaded list: criteria kept under the form's filter key, which the check
        /// list reads.
        /// </summary>
        public static async Task<FilterPageViewModel> ForDownloadedAsync(string parentDocumentFormId, IServicePack servicePack)
        {
            FilterPageViewModel page = null;
            var controller = new DownloadFilterPageController(IoC.Get<IConnectionService>());
            var saved = await controller.LoadCriteriaFromLocalDb(true);
            var strategy = new LocalFilterStrategy(
                new SequentialCommand(async () =>
                {
                    await controller.SaveCriteriaToLocalDb(page.SelectedCriteria(), true);
                    await page.NavigationService.PopPageAsync(true);
                }, name: "Filter the downloaded documents"),
                new SequentialCommand(() => page.ScanAsync(parentDocumentFormId), name: "Scan a QR code"),
                servicePack.TranslationService.Localize("filter"));
            page = new FilterPageViewModel(new SequentialCommand(() => servicePack.NavigationService.PopPageAsync(true), name: "Back button"),
                strategy, servicePack, servicePack.TranslationService, saved.Count);
            var form = await servicePack.BusinessLogic.GetDocumentFormWithChildren(parentDocumentFormId);
            var status = form.FieldTypeEntityList.First(f => f.Identification == form.FindStatusField());
            var names = status.FieldCodesList.codes.ToDictionary(c => c.identification, c => c.descriptions_translated);
            List<LanguageJsonStruct> Names(List<string> codes) => codes.SelectMany(c => names.GetValueOrDefault(c) ?? new List<LanguageJsonStruct>()).ToList();
            var checkCodes = new FilterPageController(form).GetCheckCodes(Names(form.StatusesNewCreated[status.Identification]),
                Names(form.StatusesCheckOk[status.Identification]), Names(form.StatusesCheckNotOk[status.Identification]));
            page.AddCriterion(CheckingStatusKey, page.TranslationService.Localize("checkStatus"), checkCodes.codes, saved);
            page.AddCodeFields(form, saved);
            return page;
        }

        private void AddCodeFields(DocumentFormEntity form, Dictionary<string, FilterCriteria> saved)
        {
            foreach (var field in form.FieldTypeEntityList.Where(f => f.IsVisible && f.FieldCodesList?.codes?.Any() == true).OrderBy(f => f.DisplayOrder))
            {
                TranslationService.FillNonPersistentProperties(field);
                AddCriterion(field.Identification, field.DisplayName ?? field.Identification, field.FieldCodesList.codes, saved);
            }
        }

        private void AddCriterion(string key, string name, List<CodesClass> codes, Dictionary<string, FilterCriteria> saved)
        {
            var tapped = new SequentialCommand((object item) =>
            {
                ((ChoosableViewModel)item).Choose = !((ChoosableViewModel)item).Choose;
                return _criteriaChanged();
            }, name: "Criterion tapped");
            var chosen = saved.GetValueOrDefault(key)?.SelectedCriteria?.Select(c => c.Id).ToList() ?? new List<string>();
            var group = new GroupedViewModel<ChoosableViewModel> { Id = key, Header = name };
            foreach (var (code, text) in codes.Zip(TranslationService.NameInCurentLanguage(codes)))
            {
                group.Add(new ChoosableViewModel(ViewCellType.FilterNormal, code.identification, string.IsNullOrEmpty(text) ? code.identification : text, tapped)
                {
                    Choose = chosen.Contains(code.identification)
                });
            }
            Criteria.Add(group);
        }

        private async Task DownloadAsync(DownloadFilterPageController controller)
        {
            var criteria = SelectedCriteria();
            await controller.SaveCriteriaToLocalDb(criteria, false);
            ProgressBar.ShowLocalised("wait");
            try
            {
                var found = await controller.GetFilteredDocuments(criteria);
                ProgressBar.OverrideNumberOfSteps(found.DocumentHrefs.Count, true);
                await controller.DownloadDocumentsAndSaveToLocalDbAsync(found.DocumentHrefs, ProgressBar, ProgressBar.CancellationToken);
            }
            finally
            {
                ProgressBar.Hide();
            }

            await NavigationService.PopPageAsync(true);
        }

        /// <summary>
        /// A scanned code of the current project and form sets the criteria of the fields it names and
        /// clears the others; another code is refused with its alert.
        /// </summary>
        private async Task ScanAsync(string parentDocumentFormId)
        {
            var scan = await NavigationService.GoToQRCodeScanPage();
            if (scan != null)
            {
                scan.OnScanResult += text => _ = Guard(() => ApplyQRCodeAsync(parentDocumentFormId, text));
            }
        }

        public async Task ApplyQRCodeAsync(string parentDocumentFormId, string text)
        {
            var form = await BusinessLogic.GetDocumentFormWithChildren(parentDocumentFormId);
            var project = await BusinessLogic.GetCurrentProjectWithChildrenAsync();
            var fields = form.FieldTypeEntityList.ToList();
            var result = QRCodeParser.Parse(text, new QRCodeQualityFilterValidator(project.Acronym, form.Identification, fields), fields);
            if (result.Error != QRCodeError.Ok)
            {
                await AlertService.ShowLocalisedInfoAlert("error", QRCodeParser.scanningErrors[result.Error], "ok");
                return;
            }

            foreach (var group in Criteria)
            {
                var values = result.Data.GetValueOrDefault(group.Id)?.ToList() ?? new List<string>();
                group.ToList().ForEach(option => option.Choose = values.Contains(option.Id) || values.Contains(option.DisplayName));
            }
            await _criteriaChanged();
        }

        private async Task Guard(Func<Task> job)
        {
            try
            {
                await job();
            }
            catch (Exception exception)
            {
                ProgressBar.Hide();
                await HandleException(exception);
            }
        }
    }
}
