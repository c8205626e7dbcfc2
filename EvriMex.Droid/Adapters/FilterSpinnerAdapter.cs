/*
 * Feeds a spinner with plain strings. Count and the indexer read the list given to the
 * constructor, each item's id is its position, and GetView fills a FilterSpinnerItem row, reusing
 * the recycled one when given.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace EvriMex.Droid.Adapters
{
    /// <summary>
    /// Rows of a filter spinner: position 0 is the title, the others are choices by name.
    /// </summary>
    public class FilterSpinnerAdapter : BaseAdapter<string>
    {
        private readonly Context _context;
        private readonly List<string> _items;

        public FilterSpinnerAdapter(Context context, List<string> items)
        {
            _context = context;
            // The list is kept by reference, not copied, so later changes to it show once the
            // spinner refreshes.
            _items = items;
        }

        public override string this[int position]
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
            // The id is the position, so ids follow positions rather than items.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Inflated against the parent with attachToRoot false, because the spinner adds the
            // returned view itself. BaseAdapter's drop-down rows default to GetView, so they use
            // this same layout.
            var view = convertView ?? LayoutInflater.From(_context).Inflate(Resource.Layout.FilterSpinnerItem, parent, false);
            view.FindViewById<TextView>(Resource.Id.spinnerItemText).Text = _items[position];
            return view;
        }
    }
}
