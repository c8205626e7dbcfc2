/*
 * Loads one news item by id into Model in the system language. A null reply gives false and,
 * unlike the tour view models, leaves DisplayMessage unchanged.
 */
using EvriMex.Core.Models.BusinessModels;
using EvriMex.Core.Providers;
using EvriMex.Core.Services.Abstract;

namespace EvriMex.Core.ViewModels
{
    public class NewsDetailsViewModel : BaseViewModel<NewsModel>
    {
        private INewsService _newsService;

        public NewsDetailsViewModel(INewsService newsService, ILanguageProvider langProvider) : base(langProvider)
        {
            _newsService = newsService;
        }

        public bool GetNewsDetails(int newsId)
        {
            Model = _newsService.GetNewsDetails(Language, newsId);
            if(Model == null)
            {
                return false;
            }
            return true;
        }
    }
}
