using System;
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

namespace Quality.Tests.Check
{
    /// <summary>
    /// The check of downloaded documents as a user does it on the phone stand-in (the app as the host starts it),
    /// against the backend stand-in on a port of its own, signed in on 956 with BRN's Quality form downloaded.
    /// </summary>
    [Collection("Environment")]
    public class CheckJobTests : IAsyncLifetime
    {
        private WebApplication _server;
        private Phone _phone;

        private Store Store => _server.Services.GetRequiredService<Store>();

        public async Task InitializeAsync()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _server = await StandInServer.StandInServer.StartAsync(url, Path.Combine(AppContext.BaseDirectory, "data"));
            Environment.SetEnvironmentVariable("QUALITY_INSTANCE_SERVER_URL", url + "/");
            Environment.SetEnvironmentVariable("QUALITY_CONFIGURATION_URL", url + "/configurations/documents");
            Environment.SetEnvironmentVariable(DeviceService.DataDirVariable, Directory.CreateTempSubdirectory("quality").FullName);
            _phone = new Phone();
            _phone.Start(() => Program.CreateApp(_ => { }));
            Do("tap PickServerInstanceCommand", "tap Stand-in 956", "type UserName anna.berger", "type Password quality956", "tap LoginCommand",
                "tap North bridge", "tap Quality", "tap DownloadDocumentTypePageTest", "tap CheckButtonCommand", "tap DownloadButtonTest");
        }

        public async Task DisposeAsync()
        {
            _phone.Execute("");
            _phone.Dispose();
            IoC.MessageService.UnsubscribeAll();
            ConfigurableSettings.SupportedBackend = SupportedBackends.Fieldapp;
            BusinessLogic.AppVersion = "0.0.0";
            await _server.StopAsync();
        }

        private string Do(params string[] commands) => commands.Aggregate("", (_, command) => _phone.Execute(command));

        [Fact]
        public void DownloadedByAQRCodeAndACriterion_ARejectionIsUploadedAsANewVersion()
        {
            Assert.Contains("another project", Do("tap QrCodeButtonTest", "qr HLW:QTY_quality;QTY_trade:electrical"));
            Do("answer ok", "tap QrCodeButtonTest", "qr BRN:QTY_quality;QTY_trade:electrical");
            var list = Do("tap Status/Open", "tap downloadIconTest");
            Assert.Contains("Q-0002", list);
            Assert.DoesNotContain("Q-0001", list);

            var photo = Path.Combine(Directory.CreateTempSubdirectory("photo").FullName, "loose.png");
            File.WriteAllBytes(photo, Store.Files["cable-1.png"].Bytes);
            Assert.Contains("Q-0002 Loose cable in shaft | rejected", Do("tap Q-0002 Loose cable in shaft", "tap Reject", "tap QTY_status Rejected",
                "type QTY_check_comment Cable still loose", "tap TakePhoto", "photo " + photo, "tap BottomButton", "back"));
            Assert.Contains("1 of 1", Do("tap UploadButtonTest"));

            var latest = Store.LatestDocuments("BRN", "QTY_quality").Single(d => (string)d["number"] == "Q-0002");
            Assert.Equal((2, "rejected", "Cable still loose"), ((int)latest["version"], (string)latest["values"]["QTY_status"][0], (string)latest["values"]["QTY_check_comment"]));
            Assert.Equal(File.ReadAllBytes(photo), Store.Files[(string)Assert.Single(latest["values"]["QTY_check_photos"].AsArray())].Bytes);
        }

        [Fact]
        public void TheDownloadedList_IsPagedFilteredAndChecked_AndARefusedUploadIsShownWithWhy()
        {
            Do("tap downloadIconTest");
            var page = Do("tap Q-0001 Crack in pillar P3");
            Assert.Contains("Number: Q-0002", Do(page.Contains("1/2") ? "tap Next" : "tap Previous"));
            var filtered = Do("back", "tap FilterButtonTest", "tap Trade/Electrical", "tap LocalFilterTest");
            Assert.DoesNotContain("Q-0001", filtered);

            Do("tap Q-0002 Loose cable in shaft", "tap Accept", "tap QTY_status Done", "tap BottomButton", "back");
            Store.ByKey(Store.Field(Store.Form("QTY_quality"), "QTY_defect")["codes"], "id", "cable")["restricted"] = true;
            var refused = Do("tap UploadButtonTest");

            Assert.Contains("ExceptionDetailPage", refused);
            Assert.Contains("QTY_defect", refused);
            Assert.Equal(1, (int)Store.LatestDocuments("BRN", "QTY_quality").Single(d => (string)d["number"] == "Q-0002")["version"]);
        }
    }
}
