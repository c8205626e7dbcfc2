/*
 * Contract for fetching a URL and deserializing the response into a chosen type.
 */
using System.Collections.Generic;

namespace EvriMex.Core.Providers
{
    public interface IApiProvider
    {
        TResultObject GetFromApi<TResultObject>(string url, Dictionary<string, string> headers);
    }
}
