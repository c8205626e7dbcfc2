/*
 * Checks that ApiProvider.GetFromApi sends the headers given to one call only with that call. A
 * local HttpListener answers three requests with the body 1 and records each request's X-Lang
 * header. It expects ka, then en, then no header at all.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using EvriMex.Core.Providers;
using Xunit;

namespace EvriMex.Tests
{
    /// <summary>
    /// Runs with the web service's collection, so that the process's proxy is set as the app has
    /// it; a loopback address is reached directly.
    /// </summary>
    [Collection(ApiServer.Collection)]
    public class ApiProviderTests
    {
        [Fact]
        public async Task HeadersGoWithTheirOwnRequestOnly()
        {
            // Binding port 0 lets the system choose a free loopback port. The TcpListener is
            // stopped at once so that HttpListener can take that port. A loopback address bypasses
            // the proxy that the api collection sets.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)port.LocalEndpoint).Port}/";
            port.Stop();
            var seen = new List<string>();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                var server = Task.Run(() =>
                {
                    // The listener serves one request for each of the three GetFromApi calls
                    // below, so awaiting server returns only after all three have arrived.
                    for (var i = 0; i < 3; i++)
                    {
                        var context = listener.GetContext();
                        seen.Add(context.Request.Headers["X-Lang"]);
                        context.Response.OutputStream.Write(Encoding.UTF8.GetBytes("1"));
                        context.Response.Close();
                    }
                });
                var api = new ApiProvider();
                api.GetFromApi<int>(url, new Dictionary<string, string> { { "X-Lang", "ka" } });
                api.GetFromApi<int>(url, new Dictionary<string, string> { { "X-Lang", "en" } });
                // With null headers the request must carry no X-Lang, so null is recorded. An
                // X-Lang kept from the en call would show up here instead.
                api.GetFromApi<int>(url, null);
                await server;
            }
            Assert.Equal(new[] { "ka", "en", null }, seen);
        }
    }
}
