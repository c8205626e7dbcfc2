// Test support for every test that uses the web service or the device:
// - ApiServer.Start() starts stubs/TourApi once per test process on a free 127.0.0.1 port and
//   makes it the process's proxy (the http_proxy variable, for what starts later;
//   HttpClient.DefaultProxy and WebRequest.DefaultWebProxy, for HttpClient and WebClient), so
//   requests for http://tourmaps.example/ reach it unchanged, and local addresses are reached
//   directly. It returns the service's address.
// - using (ApiServer.Down()) { ... }: inside, the service is unreachable (the proxy points at a
//   closed loopback port, also for clients made before); disposing restores it.
// - [Collection(ApiServer.Collection)] on each test class that uses the service or the device:
//   that collection's tests run one at a time, and its fixture calls Start().
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Xunit;

namespace EvriMex.Tests
{
    [CollectionDefinition(Collection, DisableParallelization = true)]
    public class ApiServer : ICollectionFixture<ApiServer>, IDisposable
    {
        public const string Collection = "api";

        private static readonly Lazy<string> _url = new Lazy<string>(Launch);

        private static readonly WebProxy _proxy = new WebProxy { BypassProxyOnLocal = true };

        public ApiServer()
        {
            Start();
        }

        public static string Start()
        {
            return _url.Value;
        }

        public static IDisposable Down()
        {
            var restore = new ApiServer();
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            _proxy.Address = new Uri("http://" + listener.LocalEndpoint);
            listener.Stop();
            return restore;
        }

        /// <summary>
        /// Points the proxy back at the service.
        /// </summary>
        public void Dispose()
        {
            _proxy.Address = new Uri(Start());
        }

        private static string Launch()
        {
            var url = TourApi.Program.Start();
            Environment.SetEnvironmentVariable("http_proxy", url);
            _proxy.Address = new Uri(url);
            HttpClient.DefaultProxy = _proxy;
            WebRequest.DefaultWebProxy = _proxy;
            return url;
        }
    }
}
