/*
 * Builds news request addresses from the base API address and fetches them through IApiProvider
 * without extra headers.
 */
using System.Collections.Generic;
using EvriMex.Core.Helpers;
using EvriMex.Core.Models.BusinessModels;
using EvriMex.Core.Providers;
using EvriMex.Core.Services.Abstract;

namespace EvriMex.Core.Services.Concrete
{
    public class NewsService : INewsService
    {
        private IApiProvider _apiProvider;

        public NewsService(IApiProvider apiProvider)
        {
            _apiProvider = apiProvider;
        }

        public List<NewsModel> GetNews(string language, int take, int? last = null)
        {
            // A null last is interpolated as an empty string, so the first page asks for "&last="
            // with no value; take sets the page size.
            string url = $"{Constants.APIUrl}news?lang={language}&take={take}&last={last}";
            return _apiProvider.GetFromApi<List<NewsModel>>(url, null);
        }

        public NewsModel GetNewsDetails(string language, int newsId)
        {
            string url = $"{Constants.APIUrl}news?lang={language}&id={newsId}";
            return _apiProvider.GetFromApi<NewsModel>(url, null);
        }
    }
}
