/*
 * Sends blocking HTTP GET calls and turns the JSON bodies into typed objects with Json.NET. All
 * calls on an instance share one HttpClient, which has a 30-second timeout. Each call waits on the
 * async send and on the body read before it returns. A non-success status code throws an exception
 * instead of returning a value.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
   
namespace EvriMex.Core.Providers
{
    public class ApiProvider : IApiProvider
    {
        private HttpClient _httpClient;

        public ApiProvider()
        {
            _httpClient = new HttpClient();
            _httpClient.Timeout = TimeSpan.FromMilliseconds(30000);
        }

        public TResultObject GetFromApi<TResultObject>(string url, Dictionary<string, string> headers)
        {
            // The lock makes calls run one at a time, because they share the client.
            lock (_httpClient)
            {
                var request = new HttpRequestMessage(HttpMethod.Get, url);
                if (null != headers && headers.Count > 0)
                {
                    foreach (var header in headers)
                    {
                        // The headers go with this request only.
                        request.Headers.Add(header.Key, header.Value);
                    }
                }

                // Waiting on .Result makes the call synchronous, so a timeout or network failure
                // surfaces here, wrapped in an AggregateException.
                var response = _httpClient.SendAsync(request).Result;
                if (response.IsSuccessStatusCode)
                {
                    return JsonConvert.DeserializeObject<TResultObject>(response.Content.ReadAsStringAsync().Result);
                }
                else
                {
                    throw new Exception("Result Wasn't Successfull");
                }
            }
        }
    }
}
