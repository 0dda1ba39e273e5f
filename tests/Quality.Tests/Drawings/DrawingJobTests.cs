using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Quality.StandInServer;
using Quality.Tests.App;
using Xunit;

namespace Quality.Tests.Drawings
{
    /// <summary>
    /// The drawings as a user reaches them on the phone stand-in (the app as the host starts it), against
    /// the backend stand-in on a port of its own, from a fresh data folder.
    /// </summary>
    [Collection("Environment")]
    public class DrawingJobTests : AppSession
    {
        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            SignInAndDownload();
        }

        [Fact]
        public void ADrawingNarrowedByItsFloorOpensAndAPinOnItsFirstPageMakesADocumentThatUploadsWithThePin()
        {
            var drawings = Do("tap menu", "tap Drawing locations");
            Assert.Contains("- first-floor.pdf", drawings);
            var narrowed = Do("tap Floor", "tap Ground floor", "tap BackButtonTest");
            Assert.Contains("- Floor | Ground floor", narrowed);
            Assert.DoesNotContain("first-floor.pdf", narrowed);

            Assert.Contains("stack: Quality · StartPage > Drawings · DrawingFilterPage > ground-floor.pdf · PdfViewerPage", Do("tap ground-floor.pdf"));
            Assert.Contains("(pin on page 1 at 150, 200 of 842 x 595)", Do("pin 1 150 200"));
            var editor = Do("tap PinOkButton");
            Assert.Contains("stack: Quality · StartPage > Drawings · DrawingFilterPage > AddDocumentPage", editor);
            Assert.Contains("label: Ground floor", editor);

            Do("type QTY_title Crack at the pin", "tap saveButtonTest", "tap BackButtonTest", "tap CreateButtonCommand", "tap UploadCommand", "answer yes");
            Assert.Contains("The documents were uploaded", Do(""));
            var values = Server.Services.GetRequiredService<Store>().Documents.Last()["values"];
            Assert.Equal(new[] { "Crack at the pin", "[\"ground\"]", "1", "0.17814727", "0.33613443" },
                new[] { "QTY_title", "QTY_floor", "QTY_pin_page", "QTY_pin_x", "QTY_pin_y" }.Select(field => values[field].ToJsonString().Trim('"')));
            Assert.EndsWith("/documents/4", values["QTY_pin_drawing"].ToString());
            Assert.Single(values["QTY_photos"].AsArray());
        }

        [Fact]
        public void TheEditorsDrawingShowsTheAlertForAFloorWithoutDrawingsAndAddsThePinsScreenshotOfTheFloorsOnlyDrawing()
        {
            Start();
            Do("tap CreateButtonCommand", "tap NewDocumentCommand", "tap QTY_floor Roof", "tap showBottomDialogTest");
            Assert.Contains("alert: Notice: There are no drawings for this location.", Do("tap Drawing", "wait alert"));

            Do("answer ok", "tap QTY_floor Ground floor", "tap showBottomDialogTest");
            Assert.Contains("stack: Quality · StartPage > Documents · HomePage > AddDocumentPage > ground-floor.pdf · PdfViewerPage", Do("tap Drawing", "wait PdfViewerPage"));
            var editor = Do("pin 1 421 297.5", "tap PinOkButton").Replace("\r", "");
            Assert.Contains("stack: Quality · StartPage > Documents · HomePage > AddDocumentPage\n", editor);
            Assert.Matches(@"label: [0-9a-f-]{36}\.png", editor);

            Do("type QTY_title Crack at the pin", "tap saveButtonTest", "tap UploadCommand", "answer yes");
            Assert.Contains("The documents were uploaded", Do(""));
            var values = Server.Services.GetRequiredService<Store>().Documents.Last()["values"];
            Assert.Equal(new[] { "[\"ground\"]", "1", "0.5", "0.5" }, new[] { "QTY_floor", "QTY_pin_page", "QTY_pin_x", "QTY_pin_y" }.Select(field => values[field].ToJsonString().Trim('"')));
            Assert.EndsWith("/documents/4", values["QTY_pin_drawing"].ToString());
            Assert.Single(values["QTY_photos"].AsArray());
        }
    }
}
