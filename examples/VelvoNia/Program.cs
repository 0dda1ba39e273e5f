// An example of the VelvoNia libraries, run against the backend stand-in (stubs/Server):
// dotnet run --project examples/VelvoNia -- http://127.0.0.1:5080 [user] [password]
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using VelvoNia.API.Client;
using VelvoNia.Authentication;
using VelvoNia.Common;
using VelvoNia.ProjectFetcher;

namespace VelvoNia.Example
{
    public static class Program
    {
        private const string InstanceNumber = "956";

        private const string MembersScript = @"
local names = {}
for name in string.gmatch(that.members, '[^,]+') do names[#names + 1] = string.upper(name) end
return { project = that.project, members = names, count = #names }";

        public static async Task<int> Main(string[] args)
        {
            var server = args.Length > 0 ? args[0].TrimEnd('/') : "http://127.0.0.1:5080";
            var credentials = new Credentials { Username = args.Length > 1 ? args[1] : "anna.berger", Password = args.Length > 2 ? args[2] : "quality956", Rsa = "0" };
            var cancel = CancellationToken.None;
            Environment.SetEnvironmentVariable("QUALITY_INSTANCES_URL", server + "/instances/getkeysfor{0}");

            var http = new NormalHttpClient();
            var network = new Network();
            var instances = await new ServerInstanceFetcher(http, new Application(), network).FetchAvailableInstancesAsync(cancel);
            Console.WriteLine($"Instances: {instances.Status}");
            foreach (var i in instances.Instances)
            {
                Console.WriteLine($"  {i.Instance} {i.Nicename} {i.ApiUrl} ({i.Configuration})");
            }

            var instance = instances.Instances.FirstOrDefault(i => i.Instance == InstanceNumber);
            if (instance == null)
            {
                return 1;
            }

            var authentication = new AuthenticateService(new PasswordProvider(http), new MemoryStorage());
            var signIn = await authentication.AuthenticateAsync(credentials, instance, ServerConfigurationFlag.Enterprise, cancel);
            Console.WriteLine($"Sign-in of {credentials.Username} on {instance.Instance}: {signIn.Status}");
            if (signIn.Status != AuthenticationStatus.Successful)
            {
                return 1;
            }

            var session = await authentication.GetSessionInfoAsync();
            Console.WriteLine($"Session: {session.Status}, {session.Session.Username} on {session.Session.Instance.Nicename} ({session.Session.Configuration})");

            var getApiClient = new ApiClientGetter(http, authentication);
            var projects = await new ProjectFetcher.ProjectFetcher(getApiClient, network).FetchAsync(cancel);
            Console.WriteLine($"Projects: {projects.Status}");
            foreach (var p in projects.Projects)
            {
                Console.WriteLine($"  {p.Acronym} {p.Name} {p.Urn} {p.Href}");
            }

            var project = projects.Projects.FirstOrDefault();
            if (project == null)
            {
                return 1;
            }

            var client = await getApiClient.CreateApiClientAsync(cancel);
            var members = await client.RequestAllAsync(new Uri(project.Href + "/members?page_size=1"), "members", cancel);
            Console.WriteLine($"Members of {project.Acronym}, one a page: {members.Count}");
            foreach (var m in members)
            {
                Console.WriteLine($"  {m["username"]} {m["name_formatted"]}");
            }

            using (var note = new MemoryStream(Encoding.UTF8.GetBytes($"Site visit {project.Acronym}: {members.Count} members")))
            {
                var location = await client.UploadAsync(new AttachmentData("note.txt", "text/plain", note), cancel);
                Console.WriteLine($"Uploaded note.txt: {location}");
            }

            var script = new LuaRequest("members", MembersScript, ("project", (string)project.Acronym), ("members", string.Join(",", members.Select(m => (string)m["username"]))));
            var result = await client.RequestLuaScriptAsync(script, cancel);
            Console.WriteLine($"Lua {script.Name}: {result.ToString(Newtonsoft.Json.Formatting.None)}");

            var logout = await authentication.LogoutAsync(cancel);
            Console.WriteLine($"Logout: {logout.Status}");
            return 0;
        }

        private sealed class Application : IApplication
        {
            public string DevelopmentName => "Quality";
            public string ShortName => "Quality";
            public string FullName => "VelvoNia example";
            public string Version => "1.0";
            public string FullVersion => "1.0.0";
        }

        private sealed class Network : INetworkStatus
        {
            public bool IsNetworkConnectionAvailable() => NetworkInterface.GetIsNetworkAvailable();
        }

        private sealed class MemoryStorage : ISecureStorage
        {
            private readonly ConcurrentDictionary<string, string> _values = new ConcurrentDictionary<string, string>();

            public Task<bool> SetAsync(string key, string value)
            {
                _values[key] = value;
                return Task.FromResult(true);
            }

            public Task<string> GetAsync(string key) => Task.FromResult(_values.TryGetValue(key, out var value) ? value : null);

            public Task<bool> RemoveAsync(string key) => Task.FromResult(_values.TryRemove(key, out _));

            public Task<bool> RemoveAllAsync()
            {
                _values.Clear();
                return Task.FromResult(true);
            }
        }

        private sealed class LuaRequest : ILuaRequest
        {
            public LuaRequest(string name, string luaCode, params (string, string)[] that)
            {
                Name = name;
                LuaCode = luaCode;
                That = that;
            }

            public string Name { get; }
            public IReadOnlyList<(string, string)> That { get; }
            public string LuaCode { get; }
            public string Timeout => null;
        }
    }
}
