using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;

namespace EvriMex.Droid.Adapters
{
    /// <summary>
    /// Rows of a view model's list. LoadMore extends that list in place, so UpdateDataSet only has
    /// to tell the list view.
    /// </summary>
    public abstract class RowsAdapter<T> : BaseAdapter<T>
    {
        private readonly List<T> _items;
        private readonly Activity _context;
        private readonly int _layout;

        protected RowsAdapter(List<T> items, Activity context, int layout)
        {
            _items = items;
            _context = context;
            _layout = layout;
        }

        /// <summary>
        /// Set when the language changes: rows are then built anew rather than reused, so that
        /// their text views take the new language's font.
        /// </summary>
        public bool LanguageChanged { get; set; }

        public override T this[int position]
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

        public void UpdateDataSet()
        {
            NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            if (view == null || LanguageChanged)
            {
                view = _context.LayoutInflater.Inflate(_layout, parent, false);
            }
            Bind(view, _items[position]);
            return view;
        }

        protected abstract void Bind(View view, T item);
    }
}
