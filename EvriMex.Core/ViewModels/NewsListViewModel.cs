/*
 * Pages through news ten items at a time. GetNewsList loads the first page into Model, and
 * LoadMore fetches the items after the last loaded Id and adds them. A failure returns false or
 * null and leaves DisplayMessage unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using EvriMex.Core.Models.BusinessModels;
using EvriMex.Core.Providers;
using EvriMex.Core.Services.Abstract;

namespace EvriMex.Core.ViewModels
{
    public class NewsListViewModel : BaseViewModel<List<NewsModel>>
    {
        private INewsService _newsService;

        public NewsListViewModel(INewsService newsService, ILanguageProvider langProvider) : base(langProvider)
        {
            _newsService = newsService;
        }


        private int _pageIndex;
        public int PageIndex
        {
            get { return _pageIndex; }
            set { _pageIndex = value; }
        }

        public readonly int rowCount = 10;


        public bool GetNewsList()
        {
            Model = _newsService.GetNews(Language, rowCount);
            if(Model == null)
            {
                return false;
            }
            return true;
        }

        public List<NewsModel> LoadMore()
        {
            // Model must hold at least one item, because Last() throws on an empty list; with a
            // last item Id of 120, the request carries last=120.
            var result = _newsService.GetNews(Language, rowCount, Model.Last().Id);
            if(result == null)
            {
                return null;
            }
            Model.AddRange(result);
            return result;
        }
    }
}
