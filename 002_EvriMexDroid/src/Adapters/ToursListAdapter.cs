using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using EvriMex.Core.Models.BusinessModels;
using EvriMex.Droid.Helpers;

namespace EvriMex.Droid.Adapters
{
    /// <summary>
    /// Rows of a tour list. The list is the view model's own, which LoadMore extends in place, so
    /// UpdateDataSet only has to tell the list view.
    /// </summary>
    public class ToursListAdapter : BaseAdapter<TourModel>
    {
        private readonly List<TourModel> _items;
        private readonly Activity _context;

        public ToursListAdapter(List<TourModel> items, Activity context)
        {
            _items = items;
            _context = context;
        }

        /// <summary>
        /// Set when the language changes: rows are then built anew rather than reused, so that
        /// their text views take the new language's font.
        /// </summary>
        public bool LanguageChanged { get; set; }

        public override TourModel this[int position]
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
                view = _context.LayoutInflater.Inflate(Resource.Layout.TourListItem, parent, false);
            }
            view.FindViewById<TextView>(Resource.Id.tourItemName).Text = item.Name;
            view.FindViewById<TextView>(Resource.Id.tourItemCategory).Text = item.Category;
            view.FindViewById<TextView>(Resource.Id.tourItemPosition).Text = item.Position;
            view.FindViewById<RatingBar>(Resource.Id.tourItemRating).Rating = (float)item.Rating;

            view.FindViewById<ImageView>(Resource.Id.tourItemImage).LoadFromUrl(EvriMex.Core.Helpers.Constants.APIImageUrl + item.ImageUrl);
            return view;
        }
    }
}
