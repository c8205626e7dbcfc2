/*
 * Binds a tour's ratings to RatingListItem rows through RowsAdapter, which inflates or reuses each
 * row and then calls Bind.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using EvriMex.Core.Models.BusinessModels;

namespace EvriMex.Droid.Adapters
{
    /// <summary>
    /// Rows of a tour's ratings: name, stars and comment.
    /// </summary>
    public class RatingsAdapter : RowsAdapter<Rate>
    {
        public RatingsAdapter(List<Rate> items, Activity context) : base(items, context, Resource.Layout.RatingListItem)
        {
        }

        public override long GetItemId(int position)
        {
            // Item ids are the ratings' RatingId values rather than row positions.
            return this[position].RatingId;
        }

        protected override void Bind(View view, Rate item)
        {
            view.FindViewById<TextView>(Resource.Id.ratingItemName).Text = item.Name;
            // The cast is needed because RatingBar.Rating is a float.
            view.FindViewById<RatingBar>(Resource.Id.ratingItemStars).Rating = (float)item.Rating;
            view.FindViewById<TextView>(Resource.Id.ratingItemComment).Text = item.Comment;
        }
    }
}
