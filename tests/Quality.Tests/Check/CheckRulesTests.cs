using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using CoreServices.Interfaces;
using CoreServices.QueryManager.Models;
using CoreServices.StorageService.Models;
using Quality.StandInServer;
using Quality.Tests.Server;
using Xunit;

namespace Quality.Tests.Check
{
    [Collection("Environment")]
    public class CheckRulesTests : IClassFixture<CachedSession>
    {
        private readonly CachedSession _s;

        public CheckRulesTests(CachedSession session)
        {
            _s = session;
        }

        private static FilterCriteria Codes(params string[] ids) =>
            new FilterCriteria { SelectedCriteria = ids.Select(id => new PropertyViewModel { Id = id, Choose = true }).ToList() };

        [Fact]
        public async Task Criteria_AreAnAndOfTheFields_AndAnOrOfAFieldsValues_OverTheLatestVersions()
        {
            var form = await _s.FormAsync("QTY_quality");
            async Task<List<string>> Numbers(Dictionary<string, FilterCriteria> criteria) =>
                (await _s.Logic.GetFilteredDocuments(criteria, _s.Project, form)).DocumentHrefs
                .Select(href => (string)_s.Store.Document(href.Split('/').Last())["number"] + "v" + _s.Store.Document(href.Split('/').Last())["version"]).OrderBy(n => n).ToList();

            Assert.Equal(new[] { "Q-0001v2", "Q-0002v1" }, await Numbers(new Dictionary<string, FilterCriteria>()));
            Assert.Equal(new[] { "Q-0001v2", "Q-0002v1" }, await Numbers(new Dictionary<string, FilterCriteria> { ["QTY_trade"] = Codes("civil", "electrical") }));
            Assert.Equal(new[] { "Q-0002v1" }, await Numbers(new Dictionary<string, FilterCriteria> { ["QTY_trade"] = Codes("civil", "electrical"), ["QTY_status"] = Codes("open") }));
            Assert.Empty(await Numbers(new Dictionary<string, FilterCriteria> { ["QTY_trade"] = Codes("civil"), ["QTY_status"] = Codes("open") }));
            var tom = _s.Project.ProjectMemberList.Single(m => m.Username == "tom.keller").GlobalId;
            Assert.Equal(new[] { "Q-0002v1" }, await Numbers(new Dictionary<string, FilterCriteria> { ["QTY_responsible"] = Codes(tom) }));
        }

        [Fact]
        public async Task TheStatusesOfACheck_AreThoseTheConfigurationGivesTheUsersRole()
        {
            var form = await _s.FormAsync("QTY_quality");

            Assert.Equal("QTY_status", form.FindStatusField());
            Assert.Equal(("open", "done", "rejected"), (form.StatusesNewCreated["QTY_status"].Single(), form.StatusesCheckOk["QTY_status"].Single(), form.StatusesCheckNotOk["QTY_status"].Single()));
            Assert.Equal("open", form.StatusDefaults["QTY_status"]);
        }

        [Fact]
        public async Task AnUpload_TheServerRefuses_IsReportedWithItsNumberAndReason_AndAnOutdatedOneIsNotSent()
        {
            var form = await _s.FormAsync("QTY_quality");
            var hrefs = _s.Store.Documents.Where(d => (string)d["form"] == "QTY_quality" && (string)d["project"] == "BRN")
                .Select(d => _s.Url + "/services/api/documents/" + d["id"]).ToList();
            await _s.Logic.DownloadAndSaveDocumentsWithProgress(hrefs.Where(h => !h.EndsWith("/3")), form, null, default);
            var documents = (await _s.Logic.GetDownloadedDocuments(form)).ToList();
            var cable = Store.ByKey(Store.Field(_s.Store.Form("QTY_quality"), "QTY_defect")["codes"], "id", "cable");
            cable["restricted"] = true;
            try
            {
                var result = await _s.Logic.UpdateDocuments(new DownloadParams { DocumentFormEntity = form }, documents, _s);

                var refused = Assert.Single(result.UploadDetailsStructure.NotUploadedDocuments);
                Assert.Equal("Q-0002", refused.NumberingProperty);
                Assert.Contains("QTY_defect", refused.Message);
                Assert.Equal(new[] { documents.Single(d => _s.Values(form, d)["basis_number"] == "Q-0001").ID }, result.DownloadedDocumentsWithNewVersion);
                Assert.Empty(result.UploadedDocumentsIDs);
            }
            finally
            {
                cable.Remove("restricted");
                await _s.Logic.DeleteDocumentEntities(documents);
            }
        }
    }
}
