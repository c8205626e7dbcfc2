using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using EvriMex.Core.Models.BusinessModels;
using EvriMex.Droid.Helpers;

namespace EvriMex.Droid.Adapters
{
    /// <summary>
    /// Rows of the news list. The list is the view model's own, which LoadMore extends in place,
    /// so UpdateDataSet only has to tell the list view.
    /// </summary>
    public class NewsAdapter : BaseAdapter<NewsModel>
    {
        private readonly List<NewsModel> _items;
        private readonly Activity _context;

        public NewsAdapter(List<NewsModel> items, Activity context)
        {
            _items = items;
            _context = context;
        }

        /// <summary>
        /// Set when the language changes: rows are then built anew rather than reused, so that
        /// their text views take the new language's font.
        /// </summary>
        public bool LanguageChanged { get; set; }

        public override NewsModel this[int position]
        {
            get
            {
                return _items[position];
            }
        }

        public override int Count
        {
            get
            {
                return _items.Count;
            }
        }

        public override long GetItemId(int position)
        {
            return _items[position].Id;
        }

        public void UpdateDataSet()
        {
            NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = _items[position];
            var view = convertView;
            if (view == null || LanguageChanged)
            {
                view = _context.LayoutInflater.Inflate(Resource.Layout.NewsListItem, parent, false);
            }
            view.FindViewById<TextView>(Resource.Id.newsItemTitle).Text = item.Title;
            view.FindViewById<TextView>(Resource.Id.newsItemDate).Text = item.Date;

            view.FindViewById<ImageView>(Resource.Id.newsItemImage).LoadFromUrl(EvriMex.Core.Helpers.Constants.APIImageUrl + item.Pic);
            return view;
        }
    }
}
