/*
 * Contract for paged news lists and single news items, each fetched in a given language.
 */
using System.Collections.Generic;
using EvriMex.Core.Models.BusinessModels;

namespace EvriMex.Core.Services.Abstract
{
    public interface INewsService
    {
        List<NewsModel> GetNews(string language, int take, int? last = null);

        NewsModel GetNewsDetails(string language, int newsId);
    }
}
