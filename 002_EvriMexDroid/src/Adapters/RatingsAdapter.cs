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
    public class RatingsAdapter : BaseAdapter<Rate>
    {
        private readonly List<Rate> _items;
        private readonly Activity _context;

        public RatingsAdapter(List<Rate> items, Activity context)
        {
            _items = items;
            _context = context;
        }

        public override Rate this[int position]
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
            return _items[position].RatingId;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = _items[position];
            var view = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.RatingListItem, parent, false);
            view.FindViewById<TextView>(Resource.Id.ratingItemName).Text = item.Name;
            view.FindViewById<RatingBar>(Resource.Id.ratingItemStars).Rating = (float)item.Rating;
            view.FindViewById<TextView>(Resource.Id.ratingItemComment).Text = item.Comment;
            return view;
        }
    }
}
