using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.BusinnessLogic;
using CoreServices.Controllers;
using CoreServices.Interfaces;
using CoreServices.Interfaces.Exception;
using CoreServices.PersistentSettings;
using CoreServices.QueryManager.Models;
using CoreServices.RestServices;
using CoreServices.StorageService.Models;
using CoreServices.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Quality.Tests.VelvoNia;
using Xunit;

namespace Quality.Tests.Server
{
    /// <summary>Signed in on 956, projects cached, BRN's quality form (and with it the drawings form) fully downloaded.</summary>
    public class CachedSession : StandIn
    {
        public ProjectEntity Project { get; private set; }

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            await Logic.FirstRunInitLocalCache();
            Project = await ProjectAsync("BRN");
            await Logic.FetchProjectsDocumentForms(Project);
            var form = (await Logic.GetDocumentFormDefForProject(Project)).Single(f => f.Identification == "QTY_quality");
            await Logic.FullyDownloadDocumentForms(Project, new List<string> { form.GlobalID });
        }

        public Task<DocumentFormEntity> FormAsync(string identification) => FormAsync(Project, identification);

        public Dictionary<string, string> Values(DocumentFormEntity form, DocumentEntity document) =>
            form.FieldTypeEntityList.ToDictionary(f => f.Identification, f => document.FieldValues[f.SequenceNumber]);

        public string Set(DocumentFormEntity form, DocumentEntity document, string field, string value)
        {
            var values = document.FieldValues;
            var index = form.FieldTypeEntityList.Single(f => f.Identification == field).SequenceNumber;
            values[index] = value.StartsWith("[") || !ListTypes(form, field) ? value
                : JsonConvert.SerializeObject(JsonConvert.DeserializeObject<List<PropertyViewModel>>(values[index]).Select(c => { c.Choose = c.Id == value; return c; }));
            document.FieldValues = values;
            return values[index];
        }

        private static bool ListTypes(DocumentFormEntity form, string field) => form.FieldTypeEntityList.Single(f => f.Identification == field).Type == "code_list";
    }

    [Collection("Environment")]
    public class ServerJobsTests : IClassFixture<CachedSession>
    {
        private readonly CachedSession _s;

        public ServerJobsTests(CachedSession session)
        {
            _s = session;
        }

        [Fact]
        public async Task FetchServers_StoresTheInstancesOfTheInstanceServer()
        {
            Assert.True((await _s.Logic.FetchServers(true)).DownloadedRightNow);
            var servers = JArray.Parse(await Settings.Get(SettingsDefinitions.remote_servers_json));
            Assert.Equal(new[] { "956", "957" }, servers.Select(s => (string)s["instance"]));
            Assert.All(servers, s => Assert.Equal(_s.Url + "/services/api", (string)s["apiendpoint"]));
        }

        [Fact]
        public async Task Login_GivesTheSessionOfTheSignedInMember()
        {
            var session = await _s.Logic.GetSessionInfo();
            Assert.Equal("Berger, Anna", session.session.member.title);
            Assert.Equal(StandIn.User, (await _s.Logic.GetUserLoginFromSession()).Username);
        }

        [Fact]
        public async Task FirstRun_CachesProjectsFormsFieldsCodesDependenciesMembersRolesAndConfiguration()
        {
            Assert.Equal(new[] { "BRN", "HLW" }, (await _s.Logic.GetAllProjectsAsync()).Select(p => p.Acronym).OrderBy(a => a));
            var project = await _s.ProjectAsync("BRN");
            Assert.True(project.ContentDownloaded);
            Assert.Contains("\"doctype\"", project.AuxiliaryTemplateDescription);
            Assert.Equal("QTY_site_manager,QTY_all", project.ProjectMemberList.Single(m => m.Username == StandIn.User).RolesId);
            var form = await _s.FormAsync("QTY_quality");
            Assert.True(form.FullyDownloaded);
            Assert.Equal("basis_number", form.NumberingProperties["noneditable_number"]);
            Assert.Equal(19, form.FieldTypeEntityList.Count);
            Assert.Equal(new[] { "open", "done", "rejected" }, form.FieldTypeEntityList.Single(f => f.Identification == "QTY_status").FieldCodesList.codes.Select(c => c.identification));
            Assert.Contains(form.FieldDependencyEntityList, d => d.RootValue == "civil");
            Assert.True((await _s.FormAsync("QTY_drawings")).FullyDownloaded);
        }

        [Fact]
        public async Task RefreshProjectWithChildren_DownloadsTheFormsAgainAndKeepsTheLocalDocuments()
        {
            var form = await _s.FormAsync("QTY_quality");
            var document = await _s.Logic.AddDocumentForDocumentForm(form, _s.Logic.CreateDocument("kept", _s.Logic.CreateDocumentPrototype(form).FieldValues, null));
            _s.Set(form, document, "QTY_title", "Kept");
            await _s.Logic.SaveEntity(document);

            Assert.True(await _s.Logic.RefreshProjectWithChildren(_s.Project));

            form = await _s.FormAsync("QTY_quality");
            Assert.Equal(19, form.FieldTypeEntityList.Count);
            Assert.Equal("Kept", _s.Values(form, (await _s.Logic.GetDocuments(form)).Single(d => d.ID == document.ID))["QTY_title"]);
            await _s.Logic.DeleteDocumentEntity(document);
        }

        [Fact]
        public async Task DownloadedDocumentsWithFiles_CheckedAndSent_BecomeNewVersions()
        {
            var form = await _s.FormAsync("QTY_quality");
            var found = await _s.Logic.GetFilteredDocuments(new Dictionary<string, FilterCriteria>(), _s.Project, form);
            Assert.NotEmpty(found.DocumentHrefs);
            var criteria = new FilterCriteria { SelectedCriteria = new List<PropertyViewModel> { new PropertyViewModel { Id = "electrical", Choose = true } } };
            var electrical = await _s.Logic.GetFilteredDocuments(new Dictionary<string, FilterCriteria> { ["QTY_trade"] = criteria }, _s.Project, form);
            Assert.EndsWith("/documents/2", Assert.Single(electrical.DocumentHrefs));

            var result = await _s.Logic.DownloadAndSaveDocumentsWithProgress(found.DocumentHrefs, form, null, default);

            var downloaded = (await _s.Logic.GetDownloadedDocuments(form)).ToList();
            Assert.Equal(found.DocumentHrefs.Count, downloaded.Count);
            var first = downloaded.Single(d => _s.Values(form, d)["basis_number"] == "Q-0001");
            Assert.Equal("Crack in pillar P3", _s.Values(form, first)["QTY_title"]);
            Assert.Equal(2, first.ReallyAllAttachmentStructs().Count(a => new FileInfo(FileStorageService.AbsolutePath(a.Path)).Length > 0));
            var version = (int)_s.Store.LatestDocuments("BRN", "QTY_quality").Single(d => (string)d["number"] == "Q-0001")["version"];

            _s.Set(form, first, "QTY_status", "done");
            _s.Set(form, first, "QTY_check_comment", "Repaired");
            var upload = await _s.Logic.UpdateDocuments(new DownloadParams { DocumentFormEntity = form }, new List<DownloadedDocumentEntity> { first }, _s);

            Assert.Equal(new[] { first.ID }, upload.UploadedDocumentsIDs);
            var latest = _s.Store.LatestDocuments("BRN", "QTY_quality").Single(d => (string)d["number"] == "Q-0001");
            Assert.Equal((version + 1, "done", "Repaired", "crack-p3.png"), ((int)latest["version"], (string)latest["values"]["QTY_status"][0], (string)latest["values"]["QTY_check_comment"], (string)latest["values"]["QTY_photos"][0]));
        }

        [Fact]
        public async Task SendDocumentsAll_UploadsACreatedDocumentWithItsPhoto_AndMarksItSent()
        {
            var form = await _s.FormAsync("QTY_quality");
            var photo = Path.Combine(_s.Folder, "new-photo.jpg");
            await File.WriteAllBytesAsync(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 0xFF, 0xD9 });
            var document = _s.Logic.CreateDocument("new", _s.Logic.CreateDocumentPrototype(form).FieldValues, null);
            _s.Set(form, document, "QTY_title", "Loose railing");
            _s.Set(form, document, "QTY_status", "open");
            _s.Set(form, document, "QTY_photos", JsonConvert.SerializeObject(new[] { photo }));
            document = await _s.Logic.AddDocumentForDocumentForm(form, document);
            BaseController.BusinessLogic = _s.Logic;
            var uploadParams = new UploadParams { DocumentForm = form, Documents = new List<DocumentEntity> { document }, ProgressBar = _s };

            var result = await new DocumentsController(form.GlobalID, null).SendDocumentsAll(uploadParams);

            Assert.Equal(DocumentsController.AlertsUploading.UploadSuccessful, result.Item1);
            var sent = _s.Store.LatestDocuments("BRN", "QTY_quality").Single(d => (string)d["values"]["QTY_title"] == "Loose railing");
            Assert.Equal(File.ReadAllBytes(photo), _s.Store.Files[(string)sent["values"]["QTY_photos"][0]].Bytes);
            Assert.NotEmpty((await _s.Logic.GetDocuments(form)).Single(d => _s.Values(form, d)["QTY_title"] == "Loose railing").SentDate);
        }

        [Fact]
        public async Task Drawings_AreFoundAndDownloadedWithTheirPdfs()
        {
            var form = await _s.FormAsync("QTY_drawings");
            var found = await _s.Logic.FetchDrawingsDocuments(_s.Project, form);

            await _s.Logic.DownloadDrawingsFromHref(found.DocumentHrefs, form);

            var drawings = (await _s.Logic.GetDownloadedDocuments(form)).ToList();
            Assert.Equal(2, drawings.Count);
            Assert.All(drawings.SelectMany(d => d.ReallyAllAttachmentStructs()), a => Assert.StartsWith("%PDF", File.ReadAllText(FileStorageService.AbsolutePath(a.Path)).Substring(0, 4)));
        }

        [Fact]
        public async Task Logout_EndsTheSessionOnTheServer()
        {
            var logic = new BusinessLogic(_s, _s, null, false);
            await logic.ServerInstanceChanged();
            await logic.Login(StandIn.User, StandIn.Password, false);
            var tokens = _s.Store.Tokens.Keys.ToList();

            await logic.Logout();

            Assert.Single(tokens.Except(_s.Store.Tokens.Keys));
        }

        [Fact]
        public async Task ExpiredToken_SignsInAgainWithTheStoredPassword_AndResends()
        {
            _s.Store.Tokens.Clear();

            Assert.Equal("Berger, Anna", (await _s.Logic.GetSessionInfo()).session.member.title);
            Assert.Single(_s.Store.Tokens);
        }

        [Fact]
        public async Task ATokenStillRefusedAfterSigningInAgain_IsRefusedAfterOneResend()
        {
            var calls = 0;
            using var server = new LocalServer(r => (++calls < 4 ? 401 : 200, "{}"));
            var backend = new RestServiceBackend(server.Url + "/", null, null, IoC.Get<ISecureStorageService>(), _ => Task.FromResult("token-2"));

            await Assert.ThrowsAsync<UnauthorizedException>(() => backend.RequestAsync(server.Url + "/api/items", HttpMethod.Get, new RestUser { Token = "token-1" }));
            Assert.Equal(new[] { "Bearer token-1", "Bearer token-2" }, server.Requests.Select(r => r.Headers["Authorization"]));
        }
    }
}
