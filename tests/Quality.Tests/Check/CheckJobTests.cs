using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CoreServices;
using Microsoft.Extensions.DependencyInjection;
using Quality.StandInServer;
using Quality.Tests.App;
using Xunit;

namespace Quality.Tests.Check
{
    /// <summary>
    /// The check of downloaded documents as a user does it on the phone stand-in (the app as the host starts it),
    /// against the backend stand-in on a port of its own, signed in on 956 with BRN's Quality form downloaded.
    /// </summary>
    [Collection("Environment")]
    public class CheckJobTests : AppSession
    {
        private Store Store => Server.Services.GetRequiredService<Store>();

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            StartAndSignIn();
            Do("tap North bridge", "tap Quality", "tap DownloadDocumentTypePageTest", "tap CheckButtonCommand", "tap DownloadButtonTest");
        }

        public override Task DisposeAsync()
        {
            StopPhone();
            IoC.MessageService.UnsubscribeAll();
            return base.DisposeAsync();
        }

        [Fact]
        public void DownloadedByAQRCodeAndACriterion_ARejectionIsUploadedAsANewVersion()
        {
            Assert.Contains("another project", Do("tap QrCodeButtonTest", "qr HLW:QTY_quality;QTY_trade:electrical"));
            Do("answer ok", "tap QrCodeButtonTest", "qr BRN:QTY_quality;QTY_trade:electrical");
            var list = Do("tap Status/Open", "tap downloadIconTest");
            Assert.Contains("Q-0002", list);
            Assert.DoesNotContain("Q-0001", list);
            Assert.True(File.Exists(Directory.GetFiles(DataFolder, "*_cable-report.docx").Single() + ".pdf"));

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
            Assert.Contains("label: Description", page);
            Assert.Single(Regex.Matches(Do("tap Accept", "tap QTY_status Done", "tap BottomButton"), "crack-p3-check.png"));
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

        [Fact]
        public async Task AnUploadOfADocumentWithANewerVersion_NamesIt_AndAnUnreachableServer_IsAnAlert_BothKeepTheDocument()
        {
            Do("tap downloadIconTest", "tap Q-0002 Loose cable in shaft", "tap Accept", "tap QTY_status Done", "tap BottomButton", "back");
            Store.AddDocument(new JsonObject { ["project"] = "BRN", ["form"] = "QTY_quality", ["base"] = "2", ["values"] = Store.Document("2")["values"].DeepClone() });

            var named = Do("tap UploadButtonTest");
            Assert.Contains("Q-0002", named);
            Assert.Contains("newer version", named);
            Assert.Contains("Q-0002 Loose cable in shaft | accepted", Do("back"));

            await Server.StopAsync();
            Assert.Contains("alert: Error", Do("tap UploadButtonTest"));
            Assert.Contains("Q-0002 Loose cable in shaft | accepted", Do("answer ok"));
        }
    }
}
