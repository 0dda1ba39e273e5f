using System;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.Utils;
using CoreServices.VMs;
using Xamarin.Forms;

namespace Quality.Views
{
    /// <summary>
    /// The drawing viewer. A platform renderer (009's PdfViewerPageRenderer on Android) draws the PDF
    /// and the pin and fills the delegates; the page drops, puts or locks the pin through them, turns
    /// the locked pin into the drawing's Pin with its screenshot and hands both on.
    /// </summary>
    public class PdfViewerPage : ContentPage
    {
        private const int ScreenshotWidth = 1024;
        private readonly Func<PinScreenshots, Task> _pinsChosen;
        private readonly Label _pinLabel = new Label { AutomationId = "PinLabel" };

        public PdfViewerPage(string pdfFilePath, PdfViewerMode mode, Pin initialPin, Func<PinScreenshots, Task> pinsChosen)
        {
            PdfFilePath = pdfFilePath;
            Mode = mode;
            InitialPin = initialPin;
            _pinsChosen = pinsChosen;
            Title = FileStorageService.FileNameFromPath(pdfFilePath).RemoveAttachmentUniqueID();
            NavigationPage.SetHasNavigationBar(this, false);
            var translation = IoC.TranslationService;
            Content = new StackLayout
            {
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            new Button { Text = "<", AutomationId = "BackButton", Command = new Command(async () => await IoC.NavigationService.PopPageAsync()) },
                            new Label { Text = Title, HorizontalOptions = LayoutOptions.CenterAndExpand },
                            new Button { Text = translation.Localize("drop_pin"), AutomationId = "DropPinButton", Command = new Command(() => DropPinDelegate?.Invoke()) },
                            new Button { Text = translation.Localize("ok"), AutomationId = "PinOkButton", Command = new Command(async () => await ChoosePinAsync()) },
                        }
                    },
                    _pinLabel,
                }
            };
        }

        public string PdfFilePath { get; }

        public PdfViewerMode Mode { get; }

        /// <summary>The pin a reopened drawing shows first.</summary>
        public Pin InitialPin { get; }

        public Func<bool> OnBackPressed { get; set; }

        public Func<string, string> BitmapSaveDelegate { get; set; }

        public Action DropPinDelegate { get; set; }

        /// <summary>Fixes the pin where the user left it and gives its page, its point and the page's size in PDF units.</summary>
        public Func<Pin> LockPinDelegate { get; set; }

        public Action<Pin> PutInitialPinDelegate { get; set; }

        public Func<string> PdfSaveDelegate { get; set; }

        public Action SignupDocumentDelegate { get; set; }

        public Action ToggleDrawingToolsDelegate { get; set; }

        public void PathFailed()
        {
            Device.BeginInvokeOnMainThread(async () => await IoC.NavigationService.PopPageAsync());
        }

        /// <summary>A reopened drawing shows its pin; choosing a place starts with a pin in the middle.</summary>
        public void OnDocumentLoaded()
        {
            if (InitialPin != null)
            {
                PutInitialPinDelegate?.Invoke(InitialPin);
            }
            else if (Mode != PdfViewerMode.Preview)
            {
                DropPinDelegate?.Invoke();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            return OnBackPressed?.Invoke() ?? base.OnBackButtonPressed();
        }

        private async Task ChoosePinAsync()
        {
            var pin = LockPinDelegate?.Invoke();
            if (pin == null || pin.pdfWidth <= 0 || pin.pdfHeight <= 0)
            {
                return;
            }
            var pins = CreatePinScreenshots(pin, PdfFilePath, Mode == PdfViewerMode.Crop);
            _pinLabel.Text = pin.PageNumber + 1 + ": " + pin.normalisedX + ", " + pin.normalisedY;
            await _pinsChosen(pins);
        }

        /// <summary>
        /// Completes the renderer's pin (a page index and a point in PDF units, the origin bottom left)
        /// with its position as fractions of the page from the top left, and renders its page to the
        /// screenshot that becomes the document's photo.
        /// </summary>
        public static PinScreenshots CreatePinScreenshots(Pin pin, string pdfFilePath, bool cropToSquare)
        {
            pin.LocalId = Guid.NewGuid().ToString();
            pin.PdfLocalPath = pdfFilePath;
            pin.normalisedX = pin.pdfCoordinateX / pin.pdfWidth;
            pin.normalisedY = 1 - pin.pdfCoordinateY / pin.pdfHeight;
            var screenshotPath = FileStorageService.AbsolutePath(pin.LocalId + ".png");
            pin.CorrespondingPdfScreenshotId = FileStorageService.FileNameFromPath(screenshotPath);
            IoC.Get<IPdfScreenshot>().CreateScreenshot(pdfFilePath, screenshotPath, pin.PageNumber, ScreenshotWidth, cropToSquare);
            var now = DateTime.Now;
            var pins = new PinScreenshots();
            pins.Items.Add((new PhotoMetaData { Path = screenshotPath, Date = now.ToString("yyyy-MM-dd"), Time = now.ToString("HH:mm") }, pin));
            return pins;
        }
    }
}
