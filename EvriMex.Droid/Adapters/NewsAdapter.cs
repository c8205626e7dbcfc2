/*
 * Binds news items to NewsListItem rows through RowsAdapter, which inflates or reuses each row and
 * calls Bind. GetItemId gives each item's own news Id.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using EvriMex.Core.Models.BusinessModels;
using EvriMex.Droid.Helpers;

namespace EvriMex.Droid.Adapters
{
    public class NewsAdapter : RowsAdapter<NewsModel>
    {
        public NewsAdapter(List<NewsModel> items, Activity context) : base(items, context, Resource.Layout.NewsListItem)
        {
        }

        public override long GetItemId(int position)
        {
            // The list view passes this value as the id of a clicked item, so a click yields the
            // news Id rather than the row position.
            return this[position].Id;
        }

        protected override void Bind(View view, NewsModel item)
        {
            view.FindViewById<TextView>(Resource.Id.newsItemTitle).Text = item.Title;
            view.FindViewById<TextView>(Resource.Id.newsItemDate).Text = item.Date;
            // The picture path is appended to APIImageUrl and downloaded asynchronously, after the
            // row is returned.
            view.FindViewById<ImageView>(Resource.Id.newsItemImage).LoadFromUrl(EvriMex.Core.Helpers.Constants.APIImageUrl + item.Pic);
        }
    }
}
