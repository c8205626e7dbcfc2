/*
 * A news item from the news endpoint; NewsListViewModel.LoadMore sends the last loaded Id to get
 * the next page.
 */
namespace EvriMex.Core.Models.BusinessModels
{
    public class NewsModel
    {
        public int Id { get; set; }

        public string Page { get; set; }

        public string Pic { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public string Date { get; set; }
    }
}
