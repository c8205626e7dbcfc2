/*
 * Binds tours to TourListItem rows through RowsAdapter: name, category, position text, stars and a
 * picture downloaded asynchronously. GetItemId gives each tour's own Id.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using EvriMex.Core.Models.BusinessModels;
using EvriMex.Droid.Helpers;

namespace EvriMex.Droid.Adapters
{
    public class ToursListAdapter : RowsAdapter<TourModel>
    {
        public ToursListAdapter(List<TourModel> items, Activity context) : base(items, context, Resource.Layout.TourListItem)
        {
        }

        public override long GetItemId(int position)
        {
            // A clicked row is reported with this tour Id instead of its position in the list.
            return this[position].Id;
        }

        protected override void Bind(View view, TourModel item)
        {
            view.FindViewById<TextView>(Resource.Id.tourItemName).Text = item.Name;
            view.FindViewById<TextView>(Resource.Id.tourItemCategory).Text = item.Category;
            view.FindViewById<TextView>(Resource.Id.tourItemPosition).Text = item.Position;
            view.FindViewById<RatingBar>(Resource.Id.tourItemRating).Rating = (float)item.Rating;
            // ImageUrl is a path appended to APIImageUrl. The download finishes after the row is
            // shown.
            view.FindViewById<ImageView>(Resource.Id.tourItemImage).LoadFromUrl(EvriMex.Core.Helpers.Constants.APIImageUrl + item.ImageUrl);
        }
    }
}
