using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using VelvoNia.Common;
using Xunit;

namespace Quality.Tests.VelvoNia
{
    public sealed record Request(string Method, string Path, NameValueCollection Headers, string Body);

    /// <summary>
    /// An HTTP listener on 127.0.0.1 that answers each request with the handler's status and JSON
    /// body and records what it was sent.
    /// </summary>
    public sealed class LocalServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Func<Request, (int Status, string Body)> _handler;

        public List<Request> Requests { get; } = new List<Request>();
        public string Url { get; } = "http://127.0.0.1:" + FreePort();

        public LocalServer(Func<Request, (int Status, string Body)> handler)
        {
            _handler = handler;
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            Task.Run(ServeAsync);
        }

        /// <summary>A port nobody listens on, so a request to it fails as if offline.</summary>
        public static int FreePort()
        {
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            var port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            return port;
        }

        private async Task ServeAsync()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                var request = new Request(context.Request.HttpMethod, context.Request.RawUrl, context.Request.Headers, body);
                lock (Requests)
                {
                    Requests.Add(request);
                }
                var (status, reply) = _handler(request);
                var bytes = Encoding.UTF8.GetBytes(reply ?? string.Empty);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }

    /// <summary>Tests that set QUALITY_INSTANCES_URL or QUALITY_CONFIGURATION_URL run here, one at a time.</summary>
    [CollectionDefinition("Environment", DisableParallelization = true)]
    public sealed class EnvironmentCollection
    {
    }

    public sealed class App : IApplication
    {
        public string DevelopmentName => "Photo";
        public string ShortName => "Photo";
        public string FullName => "Photo";
        public string Version => "1.0";
        public string FullVersion => "1.0.0";
    }

    public sealed class Network : INetworkStatus
    {
        private readonly bool _available;

        public Network(bool available)
        {
            _available = available;
        }

        public bool IsNetworkConnectionAvailable() => _available;
    }

    public sealed class MemoryStorage : ISecureStorage
    {
        public Dictionary<string, string> Values { get; } = new Dictionary<string, string>();

        public Task<bool> SetAsync(string key, string value)
        {
            Values[key] = value;
            return Task.FromResult(true);
        }

        public Task<string> GetAsync(string key) => Task.FromResult(Values.GetValueOrDefault(key));

        public Task<bool> RemoveAsync(string key) => Task.FromResult(Values.Remove(key));

        public Task<bool> RemoveAllAsync()
        {
            Values.Clear();
            return Task.FromResult(true);
        }
    }
}
