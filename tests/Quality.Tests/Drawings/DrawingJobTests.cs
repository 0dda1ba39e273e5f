using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreServices;
using Microsoft.Extensions.DependencyInjection;
using Quality.Services;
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
        public void ADrawingForADocumentOpensAloneWhereItsFloorHasOneAndAFloorWithoutDrawingsShowsTheAlert()
        {
            (PinScreenshots Pins, Dictionary<string, string> Location, uint Pop) handed = default;
            Phone.Commands["drawing"] = floor =>
            {
                _ = AddDrawingAsync(floor, (pins, location, pages) => Task.FromResult(handed = (pins, location, pages)));
                return null;
            };

            Assert.Contains("stack: Quality · StartPage > ground-floor.pdf · PdfViewerPage", Do("drawing ground", "wait PdfViewerPage"));
            Do("pin 1 421 297.5", "tap PinOkButton");
            var pin = handed.Pins.Items.Single().SelectedPin;
            Assert.Equal((0, 0.5f, 0.5f, 1u), (pin.PageNumber, pin.normalisedX, pin.normalisedY, handed.Pop));
            Assert.EndsWith("/documents/4", pin.PdfGlobalIdentificator);
            Assert.Equal("ground", (string)Newtonsoft.Json.Linq.JArray.Parse(handed.Location["QTY_floor"]).Single(code => (bool)code["Choose"])["Id"]);

            Assert.Contains("alert: Notice: There are no drawings for this location.", Do("back", "drawing roof", "wait alert"));
            Assert.Contains("stack: Quality · StartPage\n", Do("answer ok").Replace("\r", ""));
        }

        private static async Task AddDrawingAsync(string floor, Func<PinScreenshots, Dictionary<string, string>, uint, Task> documentDelegate)
        {
            var project = await IoC.BusinessLogic.GetCurrentProjectWithChildrenAsync();
            var field = project.DocumentFormEntityList.First(form => form.IsDrawingForm()).FieldTypeEntityList.First(f => f.Identification == "QTY_floor");
            var form = await IoC.BusinessLogic.GetCurrentDocumentFormWithChildrenAsync();
            await new PdfDocumentService().AddDrawingToDocument(form.GlobalID, null, new Dictionary<string, List<string>> { [field.GlobalID] = new List<string> { floor } }, documentDelegate);
        }
    }
}
