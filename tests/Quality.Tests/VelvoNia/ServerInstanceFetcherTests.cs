using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VelvoNia.Authentication;
using VelvoNia.Common;
using Xunit;

namespace Quality.Tests.VelvoNia
{
    [Collection("Environment")]
    public class ServerInstanceFetcherTests
    {
        /// <summary>Two instances whose API root is the server that answers.</summary>
        public static (int, string) Instances(Request request) => (200, ("{\"instances\":[" +
            "{\"nice_name\":\"Enterprise\",\"apiendpoint\":\"{0}/api\",\"apikey\":\"key-956\",\"instance\":\"956\"}," +
            "{\"nice_name\":\"Cloud\",\"apiendpoint\":\"{0}/api\",\"apikey\":\"key-7\",\"instance\":\"7\"}]}").Replace("{0}", "http://" + request.Headers["Host"]));

        public static Task<InstanceFetchResult> FetchAsync(string url, bool network = true)
        {
            Environment.SetEnvironmentVariable("QUALITY_INSTANCES_URL", url + "/instances/getkeysfor{0}");
            return new ServerInstanceFetcher(new NormalHttpClient(), new App(), new Network(network)).FetchAvailableInstancesAsync(CancellationToken.None);
        }

        [Fact]
        public async Task Fetch_ParsesTheInstances_AndMarksEnterpriseOnlyOnes()
        {
            using var server = new LocalServer(Instances);

            var result = await FetchAsync(server.Url);

            Assert.Equal(InstanceFetchStatus.Successful, result.Status);
            Assert.Equal("/instances/getkeysforphoto", server.Requests.Single().Path);
            Assert.Null(server.Requests.Single().Headers["Authorization"]);
            Assert.Equal(new[]
            {
                ("Enterprise", server.Url + "/api", "key-956", "956", ServerConfigurationFlag.Enterprise),
                ("Cloud", server.Url + "/api", "key-7", "7", ServerConfigurationFlag.Enterprise | ServerConfigurationFlag.Sso),
            }, result.Instances.Select(i => (i.Nicename, i.ApiUrl, i.ApiKey, i.Instance, i.Configuration)));
        }

        [Theory]
        [InlineData(404, InstanceFetchStatus.CountNotFoundApplicationKeys, 0)]
        [InlineData(503, InstanceFetchStatus.ServerUnavailable, 0)]
        [InlineData(500, InstanceFetchStatus.Unsuccessful, 500)]
        public async Task Fetch_MapsAnErrorStatus(int status, InstanceFetchStatus expected, int errorCode)
        {
            using var server = new LocalServer(r => (status, "{\"error\":\"no\"}"));

            var result = await FetchAsync(server.Url);

            Assert.Equal((expected, errorCode), (result.Status, result.ErrorCode));
            Assert.Empty(result.Instances);
        }

        [Theory]
        [InlineData(false, InstanceFetchStatus.NoInternet)]
        [InlineData(true, InstanceFetchStatus.Unsuccessful)]
        public async Task Fetch_WithoutAServer_ReportsNoInternetWhenOffline(bool network, InstanceFetchStatus expected)
        {
            var result = await FetchAsync("http://127.0.0.1:" + LocalServer.FreePort(), network);

            Assert.Equal(expected, result.Status);
        }
    }
}
