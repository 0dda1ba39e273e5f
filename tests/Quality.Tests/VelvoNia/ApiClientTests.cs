using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using VelvoNia.API.Client;
using VelvoNia.Authentication;
using VelvoNia.Common;
using Xunit;

namespace Quality.Tests.VelvoNia
{
    public class ApiClientTests
    {
        private static ApiClient Client(LocalServer server, IRefreshAuthToken refresher = null) =>
            new ApiClient(server.Url + "/api", "app-key", "token-1", new NormalHttpClient(), refresher);

        [Fact]
        public async Task Request_SendsHeadersAndBody_AndReadsTheExpectedStatus()
        {
            using var server = new LocalServer(r => (201, "{\"id\":5}"));

            var result = await Client(server).RequestAsync<JToken>(HttpMethod.Post, HttpStatusCode.Created, new Uri("api/items", UriKind.Relative), CancellationToken.None, "{\"name\":\"a\"}");

            Assert.Equal(5, result["id"].Value<int>());
            var request = server.Requests.Single();
            Assert.Equal(("POST", "/api/items", "{\"name\":\"a\"}"), (request.Method, request.Path, request.Body));
            Assert.Equal("app-key", request.Headers["X-TP-APPLICATION-CODE"]);
            Assert.Equal("1", request.Headers["X-TP-OIDC-AUTH"]);
            Assert.Equal("Bearer token-1", request.Headers["Authorization"]);
            Assert.Equal("TURBO", request.Headers["X-TP-SERIALIZER"]);
            Assert.StartsWith("application/json", request.Headers["Content-Type"]);
        }

        [Fact]
        public async Task RequestAll_FollowsPageOffsetUntilTheLastPage()
        {
            using var server = new LocalServer(r =>
            {
                var offset = r.Path.Contains("page_offset=") ? int.Parse(r.Path.Split("page_offset=")[1]) : 0;
                return (200, $"{{\"items\":[{offset},{offset + 1}],\"meta\":{{\"last_page\":{(offset == 2000 ? 1 : 0)},\"page_size\":1000}}}}");
            });

            var items = await Client(server).RequestAllAsync(new Uri(server.Url + "/api/items?embedded=1"), "items", CancellationToken.None);

            Assert.Equal(new[] { 0, 1, 1000, 1001, 2000, 2001 }, items.Select(i => i.Value<int>()));
            Assert.Equal(new[]
            {
                "/api/items?embedded=1&page_size=1000",
                "/api/items?embedded=1&page_size=1000&page_offset=1000",
                "/api/items?embedded=1&page_size=1000&page_offset=2000",
            }, server.Requests.Select(r => r.Path));
        }

        [Fact]
        public async Task Unauthorized_RefreshesTheTokenAndRetries()
        {
            using var server = new LocalServer(r => r.Headers["Authorization"] == "Bearer token-2" ? (200, "{\"ok\":1}") : (401, "{\"error\":\"expired\"}"));
            var refresher = new Refresher(RefreshResult.Successful("token-2"));
            var client = Client(server, refresher);

            var result = await client.RequestAsync<JToken>(HttpMethod.Get, new Uri(server.Url + "/api/a"), CancellationToken.None);
            await client.RequestAsync<JToken>(HttpMethod.Get, new Uri(server.Url + "/api/b"), CancellationToken.None);

            Assert.Equal(1, result["ok"].Value<int>());
            Assert.Equal(new[] { "token-1" }, refresher.Tokens);
            Assert.Equal(new[] { "Bearer token-1", "Bearer token-2", "Bearer token-2" }, server.Requests.Select(r => r.Headers["Authorization"]));
        }

        [Theory]
        [InlineData(503, HttpStatusCode.OK, true)]
        [InlineData(401, HttpStatusCode.OK, false)]
        [InlineData(200, HttpStatusCode.Created, false)]
        public async Task OtherStatus_ThrowsApiExceptionWithTheBody(int status, HttpStatusCode expected, bool unavailable)
        {
            using var server = new LocalServer(r => (status, "{\"error\":\"no\"}"));
            var uri = new Uri(server.Url + "/api/items");

            var exception = await Assert.ThrowsAsync<ApiException>(() => Client(server, new Refresher(RefreshResult.Unsuccessful())).RequestAsync<JToken>(HttpMethod.Get, expected, uri, CancellationToken.None));

            Assert.Equal((status, "{\"error\":\"no\"}", unavailable, uri), (exception.StatusCode, exception.Content, exception.IsServerUnavailable, exception.Uri));
            Assert.Single(server.Requests);
        }

        [Theory]
        [InlineData("30", "{\"that\":{\"project\":\"BR\",\"form\":\"F1\"},\"timeout\":\"30\",\"lua_code\":\"local a = 1\\nreturn a\"}")]
        [InlineData("180", "{\"lua_code\":\"local a = 1\\nreturn a\"}")]
        public async Task LuaScript_PostsTheParsedRequest(string timeout, string expectedBody)
        {
            using var server = new LocalServer(r => (200, "{\"result\":\"done\"}"));
            var that = timeout == "180" ? new List<(string, string)>() : new List<(string, string)> { ("project", "BR"), ("form", "F1") };

            var result = await Client(server).RequestLuaScriptAsync(new LuaRequest(that, "local a = 1\r\nreturn a", timeout), CancellationToken.None);

            Assert.Equal("done", result["result"].Value<string>());
            var request = server.Requests.Single();
            Assert.Equal(("POST", "/api/instance/script_run"), (request.Method, request.Path));
            Assert.True(JToken.DeepEquals(JToken.Parse(expectedBody), JToken.Parse(request.Body)), request.Body);
        }

        [Theory]
        [InlineData("token-1")]
        [InlineData("token-2")]
        public async Task Upload_SendsTheFileAsFiledata_AndReturnsItsLocation(string acceptedToken)
        {
            using var server = new LocalServer(r => r.Headers["Authorization"] == "Bearer " + acceptedToken ? (201, "{\"location\":\"http://127.0.0.1/files/7\"}") : (401, ""));

            var location = await Client(server, new Refresher(RefreshResult.Successful("token-2"))).UploadAsync(new AttachmentData("photo.jpg", "image/jpeg", new MemoryStream(Encoding.ASCII.GetBytes("JPEGDATA"))), CancellationToken.None);

            Assert.Equal(new Uri("http://127.0.0.1/files/7"), location);
            var request = server.Requests.Last();
            Assert.Equal(("POST", "/api/clipboard_files"), (request.Method, request.Path));
            Assert.StartsWith("multipart/form-data", request.Headers["Content-Type"]);
            Assert.Contains("name=\"Filedata\"; filename=\"photo.jpg\"", request.Body);
            Assert.Contains("Content-Type: image/jpeg\r\n", request.Body);
            Assert.Contains("\r\n\r\nJPEGDATA\r\n--", request.Body);
        }

        private sealed class Refresher : IRefreshAuthToken
        {
            private readonly RefreshResult _result;

            public List<string> Tokens { get; } = new List<string>();

            public Refresher(RefreshResult result)
            {
                _result = result;
            }

            public Task<RefreshResult> RefreshTokenAsync(string token, CancellationToken cancellationToken)
            {
                Tokens.Add(token);
                return Task.FromResult(_result);
            }
        }

        private sealed record LuaRequest(IReadOnlyList<(string, string)> That, string LuaCode, string Timeout) : ILuaRequest
        {
            public string Name => "test";
        }
    }
}
