using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CoreServices;
using CoreServices.Base;
using CoreServices.Controllers;
using CoreServices.FilePicker;
using CoreServices.Interfaces;
using CoreServices.QueryManager.Models;
using CoreServices.StorageService.Models;
using CoreServices.VMs;
using static CoreServices.Controllers.DocumentsController;

namespace LocalServices.VMs.Pages
{
    /// <summary>
    /// The documents created for a form, sent or not: new ones (from photos, from files or empty),
    /// edit, multi-edit of the selected ones, delete, and the upload of all not sent.
    /// </summary>
    public class HomePageViewModel : BasePickListViewModel<ChoosableViewModel>, IAsyncInitialization
    {
        private readonly string _parentDocumentFormId;
        private readonly DocumentsController _controller;

        public bool IsMultiselect { get => GetValue<bool>("IsMultiselect"); set => SetValue(value, "IsMultiselect"); }
        public ICommand NewDocumentCommand { get; protected set; }
        public ICommand NewFromPhotosCommand { get; protected set; }
        public ICommand NewFromFileCommand { get; protected set; }
        public ICommand EditSelectedCommand { get; protected set; }
        public ICommand DeleteCommand { get; protected set; }
        public ICommand UploadCommand { get; protected set; }
        public Task Initialization { get; private set; }
        public bool InitializationError => false;

        public HomePageViewModel(string parentDocumentFormId, IServicePack servicePack) : base(CollectionMode.Normal, servicePack)
        {
            _parentDocumentFormId = parentDocumentFormId;
            _controller = new DocumentsController(parentDocumentFormId, AlertService);
            ViewRefresh.UpdateController(_controller);

            MessageService.Unsubscribe<List<int>>(IoCMessageCodes.ReloadDocumentsList);
            MessageService.Unsubscribe(IoCMessageCodes.DisableMultiselectMode);
            MessageService.Unsubscribe(IoCMessageCodes.HideProgressAtHome);
            MessageService.Subscribe<List<int>>(IoCMessageCodes.ReloadDocumentsList, ids => Initialization = LoadAsync());
            MessageService.Subscribe(IoCMessageCodes.DisableMultiselectMode, () => SetMultiselect(false));
            MessageService.Subscribe(IoCMessageCodes.HideProgressAtHome, () => ActivityIndicator.HideIfVisible());

            Initialize();
            Initialization = LoadAsync();
        }

        private async Task LoadAsync()
        {
            await _controller.LoadDocumentsList();
            Items.Clear();
            _controller.Data.ForEach(doc => Items.Add(new ChoosableViewModel(ViewCellType.NormalPicker, doc.ID.ToString(), doc.DisplayName,
                    TranslationService.Localize(doc.SentDate != null ? "sent" : doc.LastDraftInvalid || !doc.Valid ? "invalid" : "notSent"),
                    TappedCommand, LongPressingCommand) { Payload = doc }));
            MessageService.Send(IoCMessageCodes.UpdateCreateDocumentCount, Items.Count);
        }

        protected override void InitializeCommands()
        {
            TappedCommand = new SequentialCommand(async (object parameter) =>
            {
                var item = (ChoosableViewModel)parameter;
                if (IsMultiselect)
                {
                    item.Choose = !item.Choose;
                    return;
                }

                await Create(() => _controller.EditDocumentAsync(((DocumentEntity)item.Payload).ID));
            }, CommandMode.RunOneAtTheTime, name: "Document tapped");
            LongPressingCommand = new SequentialCommand((object item) =>
            {
                SetMultiselect(true);
                ((ChoosableViewModel)item).Choose = !((ChoosableViewModel)item).Choose;
            }, CommandMode.RunOneAtTheTime, name: "Document long pressed");
            NewDocumentCommand = new SequentialCommand(() => Create(() => _controller.CreateNewDocumentAsync((PhotoMetaData)null)), CommandMode.RunOneAtTheTime, name: "New document");
            NewFromPhotosCommand = new SequentialCommand(CreateFromPhotos, CommandMode.RunOneAtTheTime, name: "New document from photos");
            NewFromFileCommand = new SequentialCommand(CreateFromFiles, CommandMode.RunOneAtTheTime, name: "New document from file");
            EditSelectedCommand = new SequentialCommand(async () =>
            {
                var ids = Selected().Select(doc => doc.ID).ToList();
                if (ids.Any())
                {
                    await Create(() => _controller.EditMultipleDocumentsAsync(_parentDocumentFormId, ids));
                }
            }, CommandMode.RunOneAtTheTime, name: "Edit selected documents");
            DeleteCommand = new SequentialCommand(DeleteAsync, CommandMode.RunOneAtTheTime, name: "Delete documents");
            UploadCommand = new SequentialCommand(UploadAsync, CommandMode.RunOneAtTheTime, name: "Upload documents");
        }

        protected override void InitializeNavigationBar()
        {
            NavigationBar = new NavigationBarViewModel { Title = TranslationService.Localize("documents") };
            NavigationBar.LeftToolBar = new ToolBarViewModel().AddText(TranslationService.Localize("back"), BackButtonPressed, "BackButtonTest");
            NavigationBar.Show();
        }

        protected override void InitializeUpperToolBar()
        {
        }

        protected override void InitializeBottomToolBar()
        {
        }

        public override void OnAppearing()
        {
            ActivityIndicator.HideIfVisible();
        }

        private List<DocumentEntity> Selected() => Items.Where(item => item.Choose).Select(item => (DocumentEntity)item.Payload).ToList();

        private void SetMultiselect(bool on)
        {
            IsMultiselect = on;
            if (!on)
            {
                Items.ToList().ForEach(item => item.Choose = false);
            }
        }

        private async Task Create(Func<Task> open)
        {
            try
            {
                ActivityIndicator.Show(TranslationService.Localize("wait"));
                await open();
            }
            catch (Exception ex)
            {
                await HandleException(ex);
            }
        }

        /// <summary>
        /// The camera opens again after each photo until the user closes it.
        /// </summary>
        private async Task CreateFromPhotos()
        {
            var photos = new List<string>();
            for (var photo = await IoC.Get<ICameraService>().TakePhotoAsync(); photo != null; photo = await IoC.Get<ICameraService>().TakePhotoAsync())
            {
                photos.Add(photo);
            }

            if (photos.Any())
            {
                await Create(() => _controller.CreateNewDocumentAsync(photos.Select(ReadPhotoMetaData).ToList()));
            }
        }

        private async Task CreateFromFiles()
        {
            var result = await IoC.Get<IFilePickerService>().GetFilesAsync();
            if (result.Status == FilePickerServiceStatus.Successful && result.Paths.Any())
            {
                await Create(() => _controller.CreateNewDocumentAsync(result.Paths));
            }
        }

        public static PhotoMetaData ReadPhotoMetaData(string path)
        {
            var exif = IoC.Get<IExifManager>()?.ReadPhotoMetaData(path);
            return exif == null ? new PhotoMetaData { Path = path } : new PhotoMetaData
            {
                Path = path, Date = exif.CreationDate, Time = exif.CreationTime,
                Latitude = exif.Latitude == 0 ? null : exif.Latitude.ToString(), Longitude = exif.Longitude == 0 ? null : exif.Longitude.ToString()
            };
        }

        private async Task DeleteAsync()
        {
            var selected = Selected();
            if (!await AlertService.ShowLocalisedYesNoSelector("alert", selected.Any() ? "deleteSelectedDocuments" : "deleteSentDocuments", "yes", "no"))
            {
                return;
            }

            if (selected.Any())
            {
                await _controller.DeleteDocuments(selected);
            }
            else
            {
                await _controller.DeleteSentDocuments(_controller.Data.ToList());
            }

            SetMultiselect(false);
            await LoadAsync();
        }

        private async Task UploadAsync()
        {
            var documents = _controller.Data.ToList();
            var validation = _controller.ValidateNotSentDocs(documents);
            if (validation != AlertsUploading.WantStartUploading)
            {
                await AlertService.ShowLocalisedInfoAlert("alert", validation.ToString(), "ok");
                return;
            }

            if (!await AlertService.ShowLocalisedYesNoSelector("alert", validation.ToString(), "yes", "no"))
            {
                return;
            }

            var invalidFields = new List<KeyValuePair<Tuple<int, string>, Tuple<string, string, string>>>();
            ProgressBar.Mode = ProgressMode.Counter;
            ProgressBar.ShowLocalised("uploading", documents.Count(doc => string.IsNullOrEmpty(doc.SentDate)));
            var (result, uploadedText) = await _controller.SendDocumentsAll(new UploadParams
            {
                DocumentForm = await BusinessLogic.GetDocumentFormWithChildren(_parentDocumentFormId),
                Documents = documents,
                ProgressBar = ProgressBar,
                DraftValidationDict = invalidFields.AddRange,
                UploadSubject = TranslationService.Localize("uploadSubject")
            });
            ProgressBar.Hide();

            foreach (var document in invalidFields.GroupBy(invalid => invalid.Key.Item1))
            {
                await _controller.SaveDraftInvalidDoc(document.Key, document.Select(invalid => Tuple.Create(invalid.Value.Item1, invalid.Value.Item3)).ToList());
            }

            await LoadAsync();
            if (result == AlertsUploading.UnsuccessfulUpload)
            {
                await AlertService.ShowClipboardSelectorLocalised("error", result.ToString(), uploadedText);
                return;
            }

            var fields = string.Concat(invalidFields.Select(invalid => $"\n{invalid.Key.Item2}: {invalid.Value.Item2} = {invalid.Value.Item3}"));
            await AlertService.ShowInfoAlert(TranslationService.Localize("alert"), TranslationService.Localize(result.ToString()) + uploadedText + fields, TranslationService.Localize("ok"));
        }
    }
}
