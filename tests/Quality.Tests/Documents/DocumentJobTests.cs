using System;
using System.IO;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Quality.StandInServer;
using Quality.Tests.App;
using SkiaSharp;
using Xunit;

namespace Quality.Tests.Documents
{
    [Collection("Environment")]
    public class DocumentJobTests : AppSession
    {
        [Fact]
        public void ADocumentCreatedFromAPhotoOnThePhoneIsUploadedWithItsValuesAndTheStartPageCountsIt()
        {
            Environment.SetEnvironmentVariable("QUALITY_INSTANCE_SERVER_URL", Url + "/instances/");
            var photo = Path.Combine(DataFolder, "site.jpg");
            File.WriteAllBytes(photo, SKImage.FromBitmap(new SKBitmap(8, 8)).Encode(SKEncodedImageFormat.Jpeg, 90).ToArray());
            StartPhone(() => new global::Quality.App());
            Do("tap PickServerInstanceCommand", "tap Stand-in 956");
            SignIn();
            Do("tap North bridge", "wait QTY_quality", "tap Quality", "tap DownloadDocumentTypePageTest", "wait CreateButtonCommand", "tap CreateButtonCommand",
                "tap NewFromPhotosCommand", "photo " + photo, "photo", "type QTY_title Crack", "tap QTY_trade Civil works", "tap QTY_defect Crack", "type QTY_due 2026-12-20",
                "tap saveButtonTest", "tap Crack", "type QTY_title Crack at J4");
            Assert.Contains("- Crack at J4 | not sent", Do("tap saveButtonTest"));

            Assert.Contains("The documents were uploaded", Do("tap UploadCommand", "answer yes", ""));
            Assert.Contains("- Crack at J4 | sent", Do("answer OK"));
            Assert.Contains("entry (read-only) #QTY_title: \"Crack at J4\"", Do("tap Crack at J4", "type QTY_title Changed"));
            Assert.Contains("label #CreateCount: 1", Do("tap BackButtonTest", "tap BackButtonTest"));

            var document = Server.Services.GetRequiredService<Store>().Documents.Last();
            Assert.Equal(new[] { "Crack at J4", "[\"open\"]", "[\"civil\"]", "[\"crack\"]", "2026-12-20" },
                new[] { "QTY_title", "QTY_status", "QTY_trade", "QTY_defect", "QTY_due" }.Select(field => document["values"][field].ToJsonString().Trim('"')));
            Assert.Single(document["values"]["QTY_photos"].AsArray());
        }

        [Fact]
        public void AScanFromTheEditorsDialogIsAddedAsOnePdfOfItsPagesAndUploaded()
        {
            var pages = new[] { "page-1.jpg", "page-2.png" }.Select(name => Path.Combine(DataFolder, name)).ToList();
            pages.ForEach(page => File.WriteAllBytes(page, SKImage.FromBitmap(new SKBitmap(8, 8)).Encode(page.EndsWith("png") ? SKEncodedImageFormat.Png : SKEncodedImageFormat.Jpeg, 90).ToArray()));
            SignInAndDownload();
            Assert.DoesNotContain("label: scanned_document_", Do("tap CreateButtonCommand", "tap NewDocumentCommand", "tap showBottomDialogTest", "tap Scan", "scan"));

            Assert.Matches(@"label: scanned_document_[0-9a-f-]{36}\.pdf", Do("tap showBottomDialogTest", "tap Scan", "scan " + string.Join(" ", pages)));
            Do("type QTY_title Scanned", "tap saveButtonTest", "tap UploadCommand", "answer yes");
            Assert.Contains("The documents were uploaded", Do(""));

            var store = Server.Services.GetRequiredService<Store>();
            var pdf = store.Files[(string)Assert.Single(store.Documents.Last()["values"]["QTY_photos"].AsArray())].Bytes;
            Assert.Equal(2, PDFtoImage.Conversion.GetPageCount(pdf));
        }
    }
}
