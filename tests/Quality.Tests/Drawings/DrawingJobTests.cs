using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.BusinnessLogic;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Quality.Host;
using Quality.Services;
using Quality.StandInServer;
using Xunit;

namespace Quality.Tests.Drawings
{
    /// <summary>
    /// The drawings as a user reaches them on the phone stand-in (the app as the host starts it), against
    /// the backend stand-in on a port of its own, from a fresh data folder.
    /// </summary>
    [Collection("Environment")]
    public class DrawingJobTests : IAsyncLifetime
    {
        private WebApplication _server;
        private Phone _phone;

        public async Task InitializeAsync()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _server = await global::Quality.StandInServer.StandInServer.StartAsync(url, Path.Combine(AppContext.BaseDirectory, "data"));
            Environment.SetEnvironmentVariable("QUALITY_INSTANCE_SERVER_URL", url + "/");
            Environment.SetEnvironmentVariable("QUALITY_CONFIGURATION_URL", url + "/configurations/documents");
            Environment.SetEnvironmentVariable(DeviceService.DataDirVariable, Directory.CreateTempSubdirectory("quality").FullName);
            _phone = new Phone();
            _phone.Start(() => Program.CreateApp(_ => { }));
            Do("tap PickServerInstanceCommand", "tap Stand-in 956", "type UserName anna.berger", "type Password quality956", "tap LoginCommand",
                "tap North bridge", "tap Quality", "tap DownloadDocumentTypePageTest", "wait Check");
        }

        public async Task DisposeAsync()
        {
            _phone.Execute("");
            _phone.Dispose();
            ConfigurableSettings.SupportedBackend = SupportedBackends.Fieldapp;
            BusinessLogic.AppVersion = "0.0.0";
            await _server.StopAsync();
        }

        private string Do(params string[] commands) => commands.Aggregate("", (_, command) => _phone.Execute(command));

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
            var values = _server.Services.GetRequiredService<Store>().Documents.Last()["values"];
            Assert.Equal(new[] { "Crack at the pin", "[\"ground\"]", "1", "0.17814727", "0.33613443" },
                new[] { "QTY_title", "QTY_floor", "QTY_pin_page", "QTY_pin_x", "QTY_pin_y" }.Select(field => values[field].ToJsonString().Trim('"')));
            Assert.EndsWith("/documents/4", values["QTY_pin_drawing"].ToString());
            Assert.Single(values["QTY_photos"].AsArray());
        }

        [Fact]
        public void ADrawingForADocumentOpensAloneWhereItsFloorHasOneAndAFloorWithoutDrawingsShowsTheAlert()
        {
            (PinScreenshots Pins, Dictionary<string, string> Location, uint Pop) handed = default;
            _phone.Commands["drawing"] = floor =>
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
