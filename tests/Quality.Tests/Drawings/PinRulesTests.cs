using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.StorageService.Models;
using CoreServices.Utils;
using LocalServices.Interfaces;
using Quality.Services;
using Quality.Tests.LocalServices;
using Quality.Views;
using Xunit;

namespace Quality.Tests.Drawings
{
    [Collection("Environment")]
    public class PinRulesTests
    {
        private class Screenshots : IPdfScreenshot
        {
            public List<string> Made { get; } = new List<string>();

            public void CreateScreenshot(string sourcePdfPath, string screenshotBitmapPath, int pdfPageNumber, int targetBitmapWidth, bool cropToSquare) =>
                Made.Add(sourcePdfPath + " page " + pdfPageNumber + (cropToSquare ? " square" : "") + " to " + FileStorageService.FileNameFromPath(screenshotBitmapPath));
        }

        [Fact]
        public void ThePinKeepsItsPageAndIsPlacedFromTheTopLeftOfThePageItsScreenshotShows()
        {
            var screenshots = new Screenshots();
            IoC.RegisterConstant<IPdfScreenshot>(screenshots);
            var pin = new Pin { PageNumber = 1, pdfCoordinateX = 150, pdfCoordinateY = 600, pdfWidth = 600, pdfHeight = 800 };

            var (photo, chosen) = PdfViewerPage.CreatePinScreenshots(pin, "plan.pdf", false).Items.Single();
            PdfViewerPage.CreatePinScreenshots(new Pin { pdfWidth = 1, pdfHeight = 1 }, "plan.pdf", true);

            Assert.Same(pin, chosen);
            Assert.Equal((1, 0.25f, 0.25f, "plan.pdf"), (pin.PageNumber, pin.normalisedX, pin.normalisedY, pin.PdfLocalPath));
            Assert.Equal(FileStorageService.FileNameFromPath(photo.Path), pin.CorrespondingPdfScreenshotId);
            Assert.Equal("plan.pdf page 1 to " + pin.CorrespondingPdfScreenshotId, screenshots.Made[0]);
            Assert.StartsWith("plan.pdf page 0 square to ", screenshots.Made[1]);
        }

        [Fact]
        public async Task AReopenedDrawingShowsTheDocumentsPinAndTheChosenPinGoesOnWithTheDrawingAndItsLocation()
        {
            IoC.RegisterConstant<IMessageService>(new MessageService());
            var navigation = new Recorder();
            var earlier = new Pin { LocalId = "earlier", PdfGlobalIdentificator = "drawing-A" };
            var helper = new PdfDocumentHelper(earlier);
            var location = new Dictionary<string, string> { ["QTY_floor"] = "[{\"Id\":\"ground\",\"Choose\":true}]" };
            (PinScreenshots Pins, Dictionary<string, string> Location, uint Pop) handed = default;
            PdfDrawingRecord Record(string id)
            {
                var pdf = (AttachementStruct)RuntimeHelpers.GetUninitializedObject(typeof(AttachementStruct));
                pdf.Path = id + ".pdf";
                return new PdfDrawingRecord { DrawingDoc = new DownloadedDocumentEntity { GlobalID = id }, SelectedPdf = pdf, Location = location };
            }

            var (other, same) = (Record("drawing-B"), Record("drawing-A"));
            await helper.HandlePdfPinAndLocation(other, (p, l, n) => Task.CompletedTask, navigation, 2);
            await helper.HandlePdfPinAndLocation(same, (p, l, n) => { handed = (p, l, n); return Task.CompletedTask; }, navigation, 2);
            var pins = new PinScreenshots();
            pins.Items.Add((new global::CoreServices.VMs.PhotoMetaData(), new Pin()));
            IoC.MessageService.Send(PdfDocumentHelper.PinsChosenMessage, pins);

            Assert.Equal(new[] { "GoToPdfViewerPage " + other.SelectedPdf.Path, "GoToPdfViewerPage " + same.SelectedPdf.Path + " pinned earlier" }, navigation.Calls);
            Assert.Same(pins, handed.Pins);
            Assert.Equal("drawing-A", pins.Items.Single().SelectedPin.PdfGlobalIdentificator);
            Assert.Equal((location, 2u), (handed.Location, handed.Pop));
        }

        [Fact]
        public void OnAPhoneWithADecimalCommaThePinsFieldValuesAreWrittenAndReadWithAPoint()
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var pins = new PinList();
                pins.AddPinFromFieldValues("0.75", "0.125");
                Assert.Equal((0.75f, 0.125f), (pins.pins[0].normalisedX, pins.pins[0].normalisedY));

                pins.AddPin(new Pin { PdfGlobalIdentificator = "drawing-A", normalisedX = 0.25f, normalisedY = 0.5f });
                Assert.Equal(("drawing-A", "0.25", "0.5"), pins.ToFieldValues());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
