using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.BusinnessLogic;
using CoreServices.PersistentSettings;
using Newtonsoft.Json.Linq;
using Quality.Services;
using Quality.Tests.VelvoNia;
using VelvoNia.Common;
using VelvoNia.ProjectFetcher;
using Xunit;

namespace Quality.Tests.CoreServices
{
    [Collection("Environment")]
    public class FirstDownloadTests
    {
        [Fact]
        public async Task SignInFillsTheLocalCacheAndAFormIsDownloadedWithItsFieldsAndTheUsersRoles()
        {
            var url = "http://127.0.0.1:" + LocalServer.FreePort();
            var server = await Quality.StandInServer.StandInServer.StartAsync(url);
            var appVersion = BusinessLogic.AppVersion;
            Environment.SetEnvironmentVariable("QUALITY_INSTANCE_SERVER_URL", url + "/");
            Environment.SetEnvironmentVariable("QUALITY_CONFIGURATION_URL", url + "/configurations/documents");
            try
            {
                TestDevice.Register();
                IoC.RegisterConstant<IProjectConfigurationFetcher>(new ProjectConfigurationFetcher(new CurrentServerInstance(), new VelvoNia.App(), new NormalHttpClient(), new Network(true)));
                BusinessLogic.AppVersion = "99.0";
                var businessLogic = new BusinessLogic(null, null, null, false);
                businessLogic.InitSettingsBackend();

                Assert.True((await businessLogic.FetchServers(true)).DownloadedRightNow);
                var instance = JArray.Parse(await Settings.Get(SettingsDefinitions.remote_servers_json)).First(s => s["instance"].ToString() == "956");
                await Settings.Set(SettingsDefinitions.current_server, instance.ToString());
                await businessLogic.ServerInstanceChanged();
                await businessLogic.Login("anna.berger", "quality956", false);
                await Settings.Set(SettingsDefinitions.current_username, "anna.berger");
                await businessLogic.FirstRunInitLocalCache();

                Assert.True(businessLogic.IsLocalCacheFilled);
                var project = (await businessLogic.GetAllProjectsAsync()).First();
                await businessLogic.FetchProjectsDocumentForms(project);
                var forms = (await businessLogic.GetDocumentFormDefForProject(project)).ToList();
                var form = forms.First(f => !f.IsDrawingForm());
                await businessLogic.FullyDownloadDocumentForms(project, new List<string> { form.GlobalID });

                form = await businessLogic.GetDocumentFormWithChildren(form.GlobalID);
                Assert.True(form.FullyDownloaded && forms.Single(f => f.IsDrawingForm()).FullyDownloaded);
                Assert.Contains(form.FieldTypeEntityList, f => f.Type == "code_list" && f.FieldCodesList.codes.Any());
                Assert.NotEmpty(await businessLogic.GetFieldDependencyForDocumentForm(form));
                Assert.False(string.IsNullOrEmpty(project.ProjectMemberList.Single(m => m.Username == "anna.berger").RolesId));
            }
            finally
            {
                Environment.SetEnvironmentVariable("QUALITY_INSTANCE_SERVER_URL", null);
                Environment.SetEnvironmentVariable("QUALITY_CONFIGURATION_URL", null);
                BusinessLogic.AppVersion = appVersion;
                await server.StopAsync();
            }
        }
    }
}
