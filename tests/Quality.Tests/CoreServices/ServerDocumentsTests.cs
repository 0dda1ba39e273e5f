using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.Base;
using CoreServices.BusinnessLogic;
using CoreServices.Interfaces;
using CoreServices.PersistentSettings;
using CoreServices.QueryManager.Models;
using CoreServices.StorageService.Models;
using Newtonsoft.Json.Linq;
using Quality.Tests.VelvoNia;
using Xunit;
using static Quality.Tests.CoreServices.Seed;

namespace Quality.Tests.CoreServices
{
    [Collection("CoreServices")]
    public class ServerDocumentsTests
    {
        private sealed class Capabilities : ICapabilities, ICapabilitiesBase
        {
            public bool CanShowBigImages => true;
            public int MaxTextureSize() => 4096;
            public MemorySize GetDeviceRamSize() => new MemorySize(1L << 30);
            public List<string> SupportedMimeTypes { get; } = new List<string> { "image/png", "image/jpeg", "application/pdf" };
            public List<string> SupportedImageMimeTypes { get; } = new List<string> { "image/png", "image/jpeg" };
            public List<string> SupportedOfficeMimeTypes { get; } = new List<string>();
            public List<string> SupportedUtIsOfficeMimeTypes { get; } = new List<string>();
            public List<(string extension, string mimeType)> OfficeExtensionAndMimeTypes { get; } = new List<(string, string)>();
            public OfficeType CheckOfficeType(string mime, string filename) => OfficeType.NotRecognised;
        }

        private static (int, string) Answer(string url, Request request)
        {
            var links = "\"links\":[{\"rel\":\"self\",\"href\":\"" + url + request.Path + "\"},{\"rel\":\"finalize\",\"href\":\"" + url + "/drafts/1/finalize\"},"
                + "{\"rel\":\"filters\",\"href\":\"" + url + "/filters\"},{\"rel\":\"draft_documents\",\"href\":\"" + url + "/drafts\"},{\"rel\":\"new_version\",\"href\":\"" + url + "/documents/1/versions\"}]";
            var document = "{\"document\":{\"number\":\"Q-1\",\"title\":\"Crack\",\"fields\":["
                + "{\"definition\":{\"href\":\"http://x/fields/title\"},\"value\":\"Crack\"},{\"definition\":{\"title\":\"count\"},\"value\":3},"
                + "{\"definition\":{\"href\":\"http://x/fields/trade\"},\"value\":[\"B\"]},{\"definition\":{\"href\":\"http://x/fields/basis_number\"},\"value\":\"Q-1\"},"
                + "{\"definition\":{\"href\":\"http://x/fields/photos\"},\"value\":[{\"document_file\":{\"href\":\"" + url + "/files/1\",\"name\":\"a.png\",\"mime_type\":\"image/png\"}}]}]},";
            return request.Path switch
            {
                "/files/1" => (200, "PNGDATA"),
                "/services/api/clipboard_files" => (201, "{\"clipboard_file\":{\"name\":\"c1\"}}"),
                var p when p.StartsWith("/filters?") => (200, "{\"filters\":[{\"name\":\"f\",\"links\":[{\"rel\":\"documents\",\"href\":\"" + url + "/found\"}]}]}"),
                var p when p.StartsWith("/found?") => (200, "{\"documents\":[{\"href\":\"" + url + "/documents/1\"}],\"meta\":{\"last_page\":1},\"links\":[]}"),
                "/drafts" or "/documents/1/versions" => (201, "{\"draft_document\":{\"invalid\":false}," + links.Replace(request.Path + "\"", "/drafts/1\"") + "}"),
                "/drafts/1" => (200, "{\"draft_document\":{\"invalid\":false,\"fields\":[]}," + links + "}"),
                _ => (200, document + links + "}")
            };
        }

        private static async Task<(BusinessLogic, DocumentFormEntity, LocalServer)> Start(string identification)
        {
            LocalServer server = null;
            server = new LocalServer(request => Answer(server.Url, request));
            var (businessLogic, form) = await Form(identification, Field(0, "title", "text"), Field(1, "count", "integer", "integer"), Field(2, "trade", "code_list"),
                Field(3, "basis_number", "text"), Field(4, "photos", "document_file_list"));
            form.GlobalID = server.Url + "/forms/F";
            form.NumberingProperties = new Dictionary<string, string> { { "noneditable_number", "basis_number" } };
            form.DownloadFilterId = "QTY_download";
            form.FieldTypeEntityList[2].FieldCodesList = new FieldCodes { codes = new List<CodesClass> { new CodesClass { identification = "A" }, new CodesClass { identification = "B" } } };
            form.FieldTypeEntityList[3].VisibleOnlyPreview = true;
            await businessLogic.SaveEntity(form);
            IoC.RegisterConstant<ICapabilities>(new Capabilities());
            await Settings.Set(SettingsDefinitions.current_server, "{\"apiendpoint\":\"" + server.Url + "/services/api\",\"apikey\":\"key\"}");
            await businessLogic.ServerInstanceChanged();
            businessLogic.SetUserCredentials("u", "token");
            return (businessLogic, form, server);
        }

        private static JObject SentValues(LocalServer server) =>
            new JObject(JToken.Parse(server.Requests.Single(r => r.Method == "PUT").Body)["draft_document"]["fields"].Select(f => new JProperty(f["definition"]["href"].ToString(), f["value"])));

        [Fact]
        public async Task ADownloadedDrawingIsStoredWithItsFileAndItsCheckIsSentAsANewVersion()
        {
            var (businessLogic, form, server) = await Start("QTY_drawings");
            using (server)
            {
                var result = await businessLogic.DownloadAndSaveDocumentsWithProgress(new[] { server.Url + "/documents/1" }, form, null, CancellationToken.None);
                var document = (await businessLogic.GetDownloadedDocuments(form)).Single();

                Assert.Equal((1, "Crack", "3"), (result.DownloadedCount, document.Name, document.FieldValues[1]));
                Assert.Equal(Codes(("A", false), ("B", true)), document.FieldValues[2]);
                Assert.Equal("PNGDATA", File.ReadAllText(JArray.Parse(document.FieldValues[4])[0].ToString()));

                var upload = await businessLogic.UpdateDocuments(new DownloadParams { DocumentFormEntity = form }, new List<DownloadedDocumentEntity> { document }, null);

                Assert.Equal(new[] { document.ID }, upload.UploadedDocumentsIDs);
                var values = SentValues(server);
                Assert.Equal((3, "B", server.Url + "/files/1"), (values["http://x/fields/count"].Value<int>(), values["http://x/fields/trade"][0].ToString(), values["http://x/fields/photos"][0]["document_file"]["href"].ToString()));
                Assert.Null(values["http://x/fields/basis_number"]);
                Assert.Contains(server.Requests, r => r.Method == "POST" && r.Path == "/drafts/1/finalize");
            }
        }

        [Fact]
        public async Task ANewDocumentIsSentThroughADraftWithItsPhotoUploaded()
        {
            var (businessLogic, form, server) = await Start("QTY");
            using (server)
            {
                var photo = FileStorageService.AbsolutePath("p.jpg");
                File.WriteAllText(photo, "JPG");
                var document = businessLogic.CreateDocument("new", new List<string> { "Wall", "", Codes(("A", true)), "", "[\"" + photo + "\"]" }, null);
                var upload = new UploadParams { DocumentForm = form, Documents = new List<DocumentEntity> { document }, ProgressBar = new ProgressBarViewModel(null) };

                await businessLogic.SendDocumentsAll(upload);

                Assert.Single(upload.RealUploadedDocs);
                var values = SentValues(server);
                Assert.Equal(("Wall", JTokenType.Null, "c1"), (values["http://x/fields/title"].ToString(), values["http://x/fields/count"].Type, values["http://x/fields/photos"][0]["clipboard_file"]["name"].ToString()));
                Assert.Contains(server.Requests, r => r.Path == "/services/api/clipboard_files" && r.Body.Contains("JPG"));
            }
        }
    }
}
