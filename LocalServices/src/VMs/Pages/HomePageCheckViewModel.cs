using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CoreServices;
using CoreServices.Base;
using CoreServices.Controllers;
using CoreServices.Interfaces;
using CoreServices.Interfaces.Exception;
using CoreServices.QueryManager.Models;
using CoreServices.StorageService.Models;
using CoreServices.VMs.DocumentContent;
using Newtonsoft.Json;

namespace LocalServices.VMs.Pages
{
    /// <summary>
    /// The downloaded documents of a form, narrowed by the local filter: download more by filter, open
    /// one read-only (and accept or reject it there), upload the checked ones, delete the ticked ones.
    /// A long press ticks a document.
    /// </summary>
    public class HomePageCheckViewModel : BasePickListViewModel<ChoosableViewModel>, IAsyncInitialization
    {
        private readonly string _parentDocumentFormId;
        private readonly AddDocumentController _addController;
        private readonly HomePageCheckController _controller;
        private List<DownloadedDocumentEntity> _documents = new List<DownloadedDocumentEntity>();
        private DocumentFormEntity _form;

        public ICommand DownloadCommand { get; protected set; }
        public ICommand FilterCommand { get; protected set; }
        public ICommand UploadCommand { get; protected set; }
        public ICommand DeleteCommand { get; protected set; }
        public Task Initialization { get; private set; } = Task.CompletedTask;
        public bool InitializationError => false;

        public HomePageCheckViewModel(string parentDocumentFormId, IServicePack servicePack) : base(CollectionMode.Normal, servicePack)
        {
            _parentDocumentFormId = parentDocumentFormId;
            _addController = new AddDocumentController(parentDocumentFormId, AlertService);
            _controller = new HomePageCheckController(parentDocumentFormId, _addController);
            ViewRefresh.UpdateController(_controller);

            MessageService.Unsubscribe<List<int>>(IoCMessageCodes.ReloadDocumentsList);
            MessageService.Subscribe<List<int>>(IoCMessageCodes.ReloadDocumentsList, Reload);
            Initialize();
            Reload();
        }

        /// <summary>
        /// Back from the filter, download or read-only pages the list is read again.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();
            Reload();
        }

        /// <summary>
        /// Reads the list again; the read-only page is told the documents checked since (ids).
        /// </summary>
        private void Reload(List<int> ids = null) => Initialization = LoadAsync(Initialization, ids ?? new List<int>());

        private async Task LoadAsync(Task previous, List<int> ids)
        {
            await previous;
            try
            {
                await _addController.Initialization;
                _form = _form ?? await BusinessLogic.GetDocumentFormWithChildren(_parentDocumentFormId);
                TranslationService.FillNonPersistentProperties(_form);
                NavigationBar.Title = _form.DisplayName;
                await _controller.LoadDownloadedDocumentsList();
                var ticked = Items.Where(i => i.Choose).Select(i => i.Id).ToList();
                _documents = await _controller.FilterDocuments(_controller.DownloadedData.ToList());
                Items.Clear();
                foreach (var document in _documents)
                {
                    var status = document.Status == DocumentStatus.None ? "" : TranslationService.Localize(document.Status == DocumentStatus.CheckOk ? "accepted" : "rejected");
                    Items.Add(new ChoosableViewModel(ViewCellType.NormalPicker, document.ID.ToString(), $"{document.FieldValues.ElementAtOrDefault(_form.DocumentNumberPropertyIndex)} {document.Name}",
                        status, TappedCommand, LongPressingCommand) { Payload = document, Choose = ticked.Contains(document.ID.ToString()) });
                }
                MessageService.Send(IoCMessageCodes.UpdateCheckDocumentCount, _controller.DownloadedData.Count);
                _controller.DownloadedData.Where(d => ids.Contains(d.ID)).ToList().ForEach(d => MessageService.Send(IoCMessageCodes.UpdateCarouselPage, ToViewModel(d)));
            }
            catch (Exception exception)
            {
                await HandleException(exception);
            }
        }

        protected override void InitializeCommands()
        {
            TappedCommand = new SequentialCommand(async (object item) =>
            {
                var index = Items.IndexOf((ChoosableViewModel)item);
                await _controller.ReadOnlyDocumentPageAsync(_documents[index].GlobalID, _documents.Select(ToViewModel).ToList(), index);
            }, name: "Downloaded document tapped");
            LongPressingCommand = new SequentialCommand((object item) => ((ChoosableViewModel)item).Choose = !((ChoosableViewModel)item).Choose, name: "Downloaded document ticked");
            DownloadCommand = new SequentialCommand(_controller.ShowDownloadFilterPage, name: "Download by filter");
            FilterCommand = new SequentialCommand(_controller.ShowFilterDownloadedPage, name: "Filter the downloaded documents");
            UploadCommand = new SequentialCommand(Upload, name: "Upload the checked documents");
            DeleteCommand = new SequentialCommand(Delete, name: "Delete the ticked documents");
        }

        protected override void InitializeNavigationBar()
        {
            NavigationBar = new NavigationBarViewModel
            {
                LeftToolBar = new ToolBarViewModel().AddIcon("\uF060", BackButtonPressed, "BackButtonTest"),
                RightToolBar = new ToolBarViewModel()
                    .AddIcon("\uF019", DownloadCommand, "DownloadButtonTest")
                    .AddIcon("\uF0B0", FilterCommand, "FilterButtonTest")
                    .AddIcon("\uF093", UploadCommand, "UploadButtonTest")
                    .AddIcon("\uF1F8", DeleteCommand, "DeleteButtonTest")
            };
            NavigationBar.Show();
        }

        protected override void InitializeUpperToolBar()
        {
        }

        protected override void InitializeBottomToolBar()
        {
        }

        /// <summary>
        /// The ticked documents, or all shown when none is ticked.
        /// </summary>
        private List<DownloadedDocumentEntity> Chosen()
        {
            var ticked = Items.Where(i => i.Choose).Select(i => (DownloadedDocumentEntity)i.Payload).ToList();
            return ticked.Any() ? ticked : _documents.ToList();
        }

        /// <summary>
        /// Sends the accepted and rejected documents as new versions; those sent are removed here, and
        /// those the server refused or holds a newer version of are shown on the exception page.
        /// </summary>
        private async Task Upload()
        {
            var checkedDocuments = Chosen().Where(d => d.Status != DocumentStatus.None).ToList();
            if (!checkedDocuments.Any())
            {
                return;
            }

            ProgressBar.ShowLocalised("wait");
            UploadResult result;
            try
            {
                result = await _controller.SendDocuments(checkedDocuments, ProgressBar, new DownloadParams());
            }
            catch (Exception exception)
            {
                ProgressBar.Hide();
                await HandleException(exception);
                return;
            }
            ProgressBar.Hide();

            await _controller.DeleteDocumentsFromList(checkedDocuments.Where(d => result.UploadedDocumentsIDs.Contains(d.ID)).ToList());
            Reload();
            result.UploadDetailsStructure = result.UploadDetailsStructure ?? new UploadDetailsStructure();
            result.UploadDetailsStructure.NotUploadedDocuments.AddRange(checkedDocuments.Where(d => result.DownloadedDocumentsWithNewVersion?.Contains(d.ID) == true)
                .Select(d => new DetailsStructure { NotUploadedDocument = d, NumberingProperty = d.FieldValues.ElementAtOrDefault(_form.DocumentNumberPropertyIndex), Message = TranslationService.Localize("newerVersionOnServer") }));
            if (result.UploadDetailsStructure.NotUploadedDocuments.Any())
            {
                await NavigationService.GoToExceptionDetailPageAsync(result);
            }
            else
            {
                await AlertService.ShowInfoAlert(TranslationService.Localize("alert"), string.Format(TranslationService.Localize("uploadedDocuments"), result.UploadedCount, checkedDocuments.Count), TranslationService.Localize("ok"));
            }
        }

        private async Task Delete()
        {
            var documents = Chosen();
            if (documents.Any() && await AlertService.ShowLocalisedYesNoSelector("alert", "deleteDocuments", "yes", "no"))
            {
                await _controller.DeleteDocumentsFromList(documents);
                Reload();
            }
        }

        /// <summary>
        /// A document for the read-only pages: its fields grouped by section, accept and reject.
        /// </summary>
        private DownloadedDocumentVM ToViewModel(DownloadedDocumentEntity document)
        {
            var title = document.Name;
            var fields = _form.FieldTypeEntityList.Where(f => f.IsVisible && f.Type != "document_file_list").OrderBy(f => f.DisplayOrder)
                .GroupBy(f => f.ParentSectionIdentifier)
                .Select(section =>
                {
                    var group = new GroupedViewModel<FieldVM> { Id = section.Key, Header = section.Key == null ? "" : TranslationService.Localize(_addController.GetSectionNameTranslated(section.Key)) };
                    foreach (var field in section)
                    {
                        TranslationService.FillNonPersistentProperties(field);
                        group.Add(new FieldVM { Title = field.DisplayName, Value = Text(field, document.FieldValues.ElementAtOrDefault(field.SequenceNumber)) });
                    }
                    return group;
                });
            return new DownloadedDocumentVM
            {
                DocumentGlobalId = document.GlobalID,
                DocumentLocalId = document.ID,
                Status = document.Status,
                Attachments = document.ReallyAllAttachmentStructs().ToList(),
                GroupedFields = new ObservableCollection<GroupedViewModel<FieldVM>>(fields),
                GreenButtonCommand = new SequentialCommand(() => _addController.GoToAcceptPageAsync(_parentDocumentFormId, document.ID, title), name: "Accept"),
                RedButtonCommand = new SequentialCommand(() => _addController.GoToRejectPageAsync(_parentDocumentFormId, document.ID, title), name: "Reject"),
            };
        }

        /// <summary>
        /// A list field's value is the JSON of its options: the chosen ones' names are shown, in the
        /// current language where the field's codes name them.
        /// </summary>
        private string Text(FieldTypeEntity field, string value)
        {
            if (value == null || !value.TrimStart().StartsWith("[") || !ConstSettings.ListTypeConst.Contains(field.Type))
            {
                return value;
            }

            var codes = field.FieldCodesList?.codes ?? new List<CodesClass>();
            var names = codes.Zip(TranslationService.NameInCurentLanguage(codes), (code, name) => (code.identification, name)).ToList();
            return string.Join(", ", JsonConvert.DeserializeObject<List<PropertyViewModel>>(value).Where(p => p.Choose)
                .Select(p => names.FirstOrDefault(n => n.identification == p.Id).name ?? p.Name));
        }
    }
}
