using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VelvoNia.API.Client;
using VelvoNia.Common;
using VelvoNia.ProjectFetcher;
using Xunit;

namespace Quality.Tests.VelvoNia
{
    public class ProjectFetcherTests
    {
        private static Task<ProjectFetchResult> FetchAsync(string url, bool network = true) =>
            new ProjectFetcher(new ClientGetter(url), new Network(network)).FetchAsync(CancellationToken.None);

        [Fact]
        public async Task Fetch_ReadsTheProjectsWithTranslatedNames()
        {
            using var server = new LocalServer(r => r.Path == "/api/"
                ? (200, "{\"links\":[{\"rel\":\"self\",\"href\":\"x\"},{\"rel\":\"project\",\"href\":\"http://" + r.Headers["Host"] + "/api/projects\"}]}")
                : (200, "{\"projects\":[{\"names_translated\":[{\"language\":\"de_DE\",\"text\":\"Brücke\"},{\"language\":\"en_US\",\"text\":\"Bridge\"}],\"acronym\":\"BR\",\"urn\":\"urn:p:1\"}],\"meta\":{\"last_page\":1,\"page_size\":1000}}"));
            CultureInfo.CurrentCulture = new CultureInfo("en-GB");

            var result = await FetchAsync(server.Url);

            Assert.Equal(ProjectFetchStatus.Successful, result.Status);
            var project = result.Projects.Single();
            Assert.Equal(("Bridge", "BR", server.Url + "/api/projects/BR", "urn:p:1"), (project.Name, project.Acronym.Acronym, project.Href, project.Urn));
            Assert.Equal("/api/projects?embedded=1&properties=names_translated,acronym,urn&page_size=1000", server.Requests[1].Path);
            CultureInfo.CurrentCulture = new CultureInfo("de-CH");
            Assert.Equal("Brücke", project.Name);
        }

        [Fact]
        public async Task Fetch_KeepsAProjectNamedInTwoLanguagesTheAppDoesNotKnow()
        {
            using var server = new LocalServer(r => r.Path == "/api/"
                ? (200, "{\"links\":[{\"rel\":\"project\",\"href\":\"http://" + r.Headers["Host"] + "/api/projects\"}]}")
                : (200, "{\"projects\":[{\"names_translated\":[{\"language\":\"ja_JP\",\"text\":\"Hashi\"},{\"language\":\"ko_KR\",\"text\":\"Dari\"}],\"acronym\":\"BR\",\"urn\":\"urn:p:1\"}],\"meta\":{\"last_page\":1,\"page_size\":1000}}"));

            var result = await FetchAsync(server.Url);

            Assert.Equal(ProjectFetchStatus.Successful, result.Status);
            Assert.Equal("BR", result.Projects.Single().Acronym.Acronym);
        }

        [Theory]
        [InlineData(403, ProjectFetchStatus.Forbidden)]
        [InlineData(504, ProjectFetchStatus.ServerUnavailable)]
        [InlineData(500, ProjectFetchStatus.Unsuccessful)]
        public async Task Fetch_MapsAnErrorStatus(int status, ProjectFetchStatus expected)
        {
            using var server = new LocalServer(r => (status, "{\"error\":\"no\"}"));

            Assert.Equal(expected, (await FetchAsync(server.Url)).Status);
        }

        [Fact]
        public async Task Fetch_WithoutAServerWhileOffline_IsNoInternet()
        {
            Assert.Equal(ProjectFetchStatus.NoInternet, (await FetchAsync("http://127.0.0.1:" + LocalServer.FreePort(), false)).Status);
        }

        private sealed class ClientGetter : IGetApiClient
        {
            private readonly string _url;

            public ClientGetter(string url)
            {
                _url = url;
            }

            public Task<ApiClient> CreateApiClientAsync(CancellationToken token) =>
                Task.FromResult(new ApiClient(_url + "/api", "app-key", "token-1", new NormalHttpClient(), null));
        }
    }
}
