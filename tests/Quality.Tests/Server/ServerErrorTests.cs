using System;
using System.IO;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using CoreServices.BusinnessLogic;
using CoreServices.Interfaces.Exception;
using Xunit;

namespace Quality.Tests.Server
{
    /// <summary>Signed in and projects cached; HLW asks for app version 99.0, BRN has no configuration.</summary>
    public class GatedSession : StandIn
    {
        protected override void EditData(string folder)
        {
            var config = Path.Combine(folder, "config-HLW.json");
            var json = JsonNode.Parse(File.ReadAllText(config));
            json["min_app_version"] = "99.0";
            File.WriteAllText(config, json.ToJsonString());
            var seed = Path.Combine(folder, "seed.json");
            json = JsonNode.Parse(File.ReadAllText(seed));
            json["configurations"].AsArray().RemoveAt(0);
            File.WriteAllText(seed, json.ToJsonString());
        }

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            await Logic.FirstRunInitLocalCache();
        }
    }

    [Collection("Environment")]
    public class ServerErrorTests : IClassFixture<GatedSession>
    {
        private readonly GatedSession _s;

        public ServerErrorTests(GatedSession session)
        {
            _s = session;
        }

        [Fact]
        public async Task Login_WithAWrongPassword_IsRefused()
        {
            var logic = new BusinessLogic(_s, _s, null, false);
            await logic.ServerInstanceChanged();

            await Assert.ThrowsAsync<UnauthorizedException>(() => logic.Login(StandIn.User, "wrong", false));
        }

        [Fact]
        public async Task Project_AskingForANewerApp_RequiresAnUpgrade()
        {
            await Assert.ThrowsAsync<UpgradeRequiredException>(async () => await _s.Logic.FetchProjectsDocumentForms(await _s.ProjectAsync("HLW")));
        }

        [Fact]
        public async Task Project_WithoutConfiguration_ReportsTheMissingTemplate()
        {
            var e = await Assert.ThrowsAsync<AuxiliaryTemplateException>(async () => await _s.Logic.FetchProjectsDocumentForms(await _s.ProjectAsync("BRN")));
            Assert.Equal(AuxiliaryTemplateException.ErrorCodes.MissingTemplate, e.ErrorCode);
        }

        [Fact]
        public async Task ServerRefusal_ShowsTheServersErrorMessage()
        {
            var logic = new BusinessLogic(_s, _s, null, false);
            await logic.ServerInstanceChanged();
            await logic.Login("tom.keller", "sso956", false);

            var e = await Assert.ThrowsAsync<Exception>(async () => await logic.FetchProjectsDocumentForms(await _s.ProjectAsync("HLW")));
            Assert.Equal("You are not a member of project HLW", e.Message);
        }
    }
}
