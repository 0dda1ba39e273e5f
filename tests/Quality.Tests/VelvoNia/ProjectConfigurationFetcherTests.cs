using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VelvoNia.Common;
using VelvoNia.ProjectFetcher;
using Xunit;

namespace Quality.Tests.VelvoNia
{
    [Collection("Environment")]
    public class ProjectConfigurationFetcherTests
    {
        private const string Configuration = "{\"documenttypes\":[{\"doctype\":\"QTY_defect\"}]}";

        private static LocalServer Store(int total) => new LocalServer(r => r.Path == "/files/config.json"
            ? (200, Configuration)
            : (200, "{\"meta\":{\"total\":" + total + "},\"documents\":[{\"fields\":[{\"value\":[{\"document_file\":{\"href\":\"http://" + r.Headers["Host"] + "/files/config.json\"}}]}]}]}"));

        private static Task<ProjectConfigurationFetchResult> FetchAsync(LocalServer server)
        {
            Environment.SetEnvironmentVariable("QUALITY_CONFIGURATION_URL", server.Url + "/filters/9/documents");
            return new ProjectConfigurationFetcher(new CurrentInstance(), new App(), new NormalHttpClient(), new Network(true)).FetchAsync("A B", CancellationToken.None);
        }

        [Fact]
        public async Task Fetch_FindsTheConfigurationDocument_AndReadsItsFile()
        {
            using var server = Store(1);

            var result = await FetchAsync(server);

            Assert.Equal(ProjectConfigurationFetchStatus.Successful, result.Status);
            Assert.Equal(("A B", Configuration), (result.Configuration.Acronym.Acronym, result.Configuration.ConfigurationJson));
            Assert.Equal(new[]
            {
                "/filters/9/documents?query_document_field_expr=instance%3A956&query_document_field_expr=project%3AA+B&query_document_field_expr=appmember%3Aappconfig_photo&fields_visible=configjson&embedded=1",
                "/files/config.json",
            }, server.Requests.Select(r => r.Path));
            Assert.All(server.Requests, r => Assert.Equal(("<APPLICATION_CODE>", "Basic <BASIC_AUTH_CREDENTIALS>"), (r.Headers["X-TP-APPLICATION-CODE"], r.Headers["Authorization"])));
        }

        [Theory]
        [InlineData(0, ProjectConfigurationFetchStatus.Missing)]
        [InlineData(2, ProjectConfigurationFetchStatus.TooManyConfigurations)]
        public async Task Fetch_NeedsExactlyOneConfiguration(int total, ProjectConfigurationFetchStatus expected)
        {
            using var server = Store(total);

            var result = await FetchAsync(server);

            Assert.Equal(expected, result.Status);
            Assert.Null(result.Configuration);
            Assert.Single(server.Requests);
        }

        private sealed class CurrentInstance : IGetCurrentServerInstance
        {
            public Task<string> GetNumberAsync() => Task.FromResult("956");
        }
    }
}
