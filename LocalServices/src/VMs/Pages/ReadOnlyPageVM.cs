/*
 * Backs a read-only carousel of downloaded documents, with a position counter and a status glyph
 * in the navigation bar. The page subscribes to UpdateCarouselPage messages. Each message
 * refreshes the selected item, from the message's document or from the shared
 * DocumentsController's downloaded data, but only when the RAM setting for the current carousel
 * document agrees with SelectedItem. The controller and the subscribed-page reference are static
 * and so shared by every instance. Unsubscribing runs from the finalizer and is skipped while a
 * different page holds the subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Input;
using System.Linq;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.Base;
using CoreServices.Base.Components.ToolBar;
using CoreServices.Controllers;
using CoreServices.PersistentSettings;
using CoreServices.StorageService.Models;
using CoreServices.VMs;
using CoreServices.VMs.DocumentContent;

namespace LocalServices.VMs.Pages
{
    public class ReadOnlyPageVM : BasePageViewModel, IAsyncInitialization
    {
        /// <summary>
        /// Static, so it is shared by every instance; the constructor and SetDocumentsController
        /// both overwrite it, and the last writer wins for all pages.
        /// </summary>
        private static DocumentsController _documentsController;

        /// <summary>
        /// Weakly tracks the last page that subscribed, so it does not keep that page alive;
        /// Unsubscribe uses it to tell whether this page still owns the handlers.
        /// </summary>
        private static readonly WeakReference<ReadOnlyPageVM> _subscribedPage = new WeakReference<ReadOnlyPageVM>(null);

        public ObservableCollection<DownloadedDocumentVM> Items
        {
            get { return GetValue<ObservableCollection<DownloadedDocumentVM>>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Index into Items of the shown document; also compared with the
        /// current_carousel_document_id setting to decide whether messages are handled.
        /// </summary>
        public int SelectedItem { get; set; }

        public Color ApprovedColor { get; set; }

        public Color RejectedColor { get; set; }

        private ICommand BackPressed;

        private ICommand GreenButtonCommand;

        public Task Initialization { get; } = Task.CompletedTask;

        public bool InitializationError => false;

        public ReadOnlyPageVM(IServicePack servicePack, IEnumerable<DownloadedDocumentVM> docVms,
                              int selected, DocumentsController documentsController) : base(servicePack)
        {
            // Items, SelectedItem and BackPressed are all set before Initialize, because the
            // navigation bar's counter is built from the first two and its back icon is bound to
            // the command.
            Items = new ObservableCollection<DownloadedDocumentVM>(docVms);
            SelectedItem = selected;
            _documentsController = documentsController;
            BackPressed = new SequentialCommand(OnBackButtonPressed, CommandMode.RunOneAtTheTime, double.NaN,
                                                "Back button");

            Initialize();

            // Subscribing last records this page as owner in _subscribedPage before registering
            // the handler.
            Subscribe();
        }

        public Task OnBackButtonPressed()
        {
            MessageService.Send(IoCMessageCodes.HideProgressAtHome);
            // Sends HideProgressAtHome first, then pops exactly one page.
            return NavigationService.PopPageAsync(1);
        }

        public void Subscribe()
        {
            _subscribedPage.SetTarget(this);
            MessageService.Subscribe<DownloadedDocumentVM>(IoCMessageCodes.UpdateCarouselPage, UpdateCarouselPage);
        }

        
        /// <summary>
        /// Unsubscribing by message code removes every handler for UpdateCarouselPage, so an earlier
        /// page leaves them in place once a newer page has subscribed.
        /// </summary>
        ~ReadOnlyPageVM()
        {
            Unsubscribe();
        }

        public void Unsubscribe()
        {
            // Returns early only when another page that is still alive owns the subscription. If
            // the tracked page is this one or has been collected, every UpdateCarouselPage handler
            // is removed.
            if (_subscribedPage.TryGetTarget(out var page) && page != this)
            {
                return;
            }
            MessageService.Unsubscribe<DownloadedDocumentVM>(IoCMessageCodes.UpdateCarouselPage);
        }

        protected override void InitializeCommands()
        {
            // not needed
        }

        protected override void InitializeNavigationBar()
        {
            var backButton = new ToolBarViewModel().AddIcon("\uF060", BackPressed, "BackButtonTest");

            // Shows a one-based position; for example, SelectedItem 2 with 5 items gives "3/5".
            // UpdateCarouselPage later rewrites this same text item.
            var documentNumber = new ToolBarViewModel().AddText($"{SelectedItem + 1}/{Items.Count}", null,
                                                                "DocumentNumberTest");

            NavigationBar = new NavigationBarViewModel
            {
                Title = "",
                LeftToolBar = backButton,
                RightToolBar = documentNumber,
                FontFamily = IoC.Get<IFontService>().GetFontName(FontAwesomeStyle.Solid)
            };
            NavigationBar.Show();
        }

        protected override void InitializeUpperToolBar()
        {
            // not needed
        }

        protected override void InitializeBottomToolBar()
        {
            // not needed
        }

        /// <summary>
        /// async void because it serves as a message handler. With a document argument, that
        /// document's fields, commands and attachments are copied into the selected item; without
        /// one, the shared controller data is used, or failing that only the item's own status.
        /// </summary>
        public async void UpdateCarouselPage(DownloadedDocumentVM documentVM = null)
        {
            // Read before the await; indexing throws if SelectedItem is outside the range of
            // Items.
            var downloadedDocumentVM = Items[SelectedItem];

            var allowedToProcess = await IsAllowedToProcess();
            if (allowedToProcess)
            {
                var status = default(DocumentStatus);
                if (documentVM != null)
                {
                    Items[SelectedItem].GroupedFields = documentVM.GroupedFields;
                    Items[SelectedItem].GreenButtonCommand = documentVM.GreenButtonCommand;
                    Items[SelectedItem].RedButtonCommand = documentVM.RedButtonCommand;
                    var attachment = documentVM.Attachments.FirstOrDefault();
                    // Without attachments the placeholder image name is used; otherwise the first
                    // attachment's full-size path is used.
                    var photoPath = attachment == null ? "noimage2.png" : IoC.PhotoService.GetPathForAttachment(attachment, ImageType.Full);
                    Items[SelectedItem].Attachments = documentVM.Attachments;
                    Items[SelectedItem].PhotoPath = photoPath;
                    Items[SelectedItem].PhotoCount = documentVM.Attachments.Count.ToString();
                    Items[SelectedItem].Status = documentVM.Status;
                    status = documentVM.Status;
                    attachment = null;
                    photoPath = null;
                }
                else if (downloadedDocumentVM != null && _documentsController?.DownloadedData?.Count > 0)
                {
                    // First throws InvalidOperationException if no downloaded document has the
                    // item's DocumentGlobalId, so this branch expects the item to be in the
                    // controller's data.
                    var downloadedDocument = _documentsController.DownloadedData
                                                                 .First(i => i.GlobalID.Is(downloadedDocumentVM.DocumentGlobalId));

                    var allAttachmentStructs = downloadedDocument.ReallyAllAttachmentStructs().ToList();
                    Items[SelectedItem].Attachments = allAttachmentStructs;
                    // Falls back to FirstAttachmentStruct only when the full list is empty; the
                    // placeholder is used whenever the chosen struct has no AdditionalData, even
                    // though a path was computed.
                    var imageStruct = allAttachmentStructs.FirstOrDefault() ?? downloadedDocument.FirstAttachmentStruct();
                    var photoPath = IoC.PhotoService.GetPathForAttachment(imageStruct, ImageType.Full);
                    Items[SelectedItem].PhotoPath =
                        string.IsNullOrEmpty(imageStruct?.AdditionalData) ? "noimage2.png" : photoPath;
                    Items[SelectedItem].PhotoCount = allAttachmentStructs.Count.ToString();
                    Items[SelectedItem].Status = downloadedDocument.Status;
                    status = downloadedDocument.Status;
                    downloadedDocument = null;
                    allAttachmentStructs = null;
                    imageStruct = null;
                    photoPath = null;
                }
                else if (downloadedDocumentVM != null)
                {
                    Items[SelectedItem].Status = downloadedDocumentVM.Status;
                    status = downloadedDocumentVM.Status;
                }

                // CheckOk and CheckNoOk get a glyph in the approved or rejected color; any other
                // status clears the title, including the default value left when no branch ran.
                switch (status)
                {
                    case DocumentStatus.CheckOk:
                        NavigationBar.Title = "\uf00c";
                        NavigationBar.TitleColor = ApprovedColor;
                        break;
                    case DocumentStatus.CheckNoOk:
                        NavigationBar.Title = "\uF12A";
                        NavigationBar.TitleColor = RejectedColor;
                        break;
                    default:
                        NavigationBar.Title = "";
                        NavigationBar.TitleColor = Color.Transparent;
                        break;
                }
                // The first right-toolbar item is the counter text added in
                // InitializeNavigationBar.
                NavigationBar.RightToolBar.Items.First().Title = $"{SelectedItem + 1}/{Items.Count}";
            }
        }

        // we need to prevent the page to process asynchronous messages if it is not the front page
        private async Task<bool> IsAllowedToProcess()
        {
            // Only a parsable number can block processing; an empty or non-numeric value allows
            // it. For example, "2" is allowed with SelectedItem 2 but refused with SelectedItem 0.
            var documentId = await Settings.Get(SettingsDefinitions.current_carousel_document_id, StorageType.Ram);
            if (!string.IsNullOrEmpty(documentId) && Int32.TryParse(documentId, out int currentPageId))
            {
                if (currentPageId != SelectedItem)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Replaces the controller for every page at once, including pages already shown.
        /// </summary>
        public static void SetDocumentsController(DocumentsController documentsController)
        {
            _documentsController = documentsController;
        }
    }
}
