// Stand-in for Android's widgets (text, buttons, images, lists, spinners, rating bars, toasts), kept as plain objects.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public enum ScrollState
    {
        Idle = 0
    }

    public class Toast : Java.Lang.Object
    {
        private string _text;

        public static Toast MakeText(Context context, int resId, ToastLength duration)
        {
            return new Toast { _text = context.Resources.GetString(resId) };
        }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast { _text = text };
        }

        public void Show()
        {
            // Records the text as an event instead of showing it on screen, and the duration is
            // ignored, unlike Android, which displays the toast for that length of time.
            ActivityThread.Report("toast " + _text);
        }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Text = Resources.Current.Text(AttributeSet.Get(attrs, "text")) ?? "";
            Hint = Resources.Current.Text(AttributeSet.Get(attrs, "hint"));
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs)
        {
        }

        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public string Text { get; set; } = "";

        public string Hint { get; set; }

        public void SetText(int resid)
        {
            Text = Context.Resources.GetString(resid);
        }

        public void SetHint(int resid)
        {
            Hint = Context.Resources.GetString(resid);
        }

        /// <summary>
        /// Does nothing here, unlike Android, which changes the typeface and style of the text.
        /// </summary>
        public void SetTypeface(Typeface tf, TypefaceStyle style)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// defStyleAttr is dropped here, unlike Android, which applies that style attribute.
        /// </summary>
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
        {
        }

        protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var src = AttributeSet.Get(attrs, "src");
            if (src != null)
            {
                SetImageResource(Resources.Current.Id(src));
            }
        }

        public Drawable Drawable { get; private set; }

        /// <summary>The drawable must exist as a file, or this throws as on Android.</summary>
        public void SetImageResource(int resId)
        {
            Resources.Current.File(resId, null);
            Drawable = new Drawable { Name = Resources.Current.Name(resId, null) };
        }

        public void SetImageBitmap(Bitmap bitmap)
        {
            Drawable = new Drawable { Name = bitmap == null ? null : $"bitmap {bitmap.Width}x{bitmap.Height}" };
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs)
        {
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs)
        {
        }

        /// <summary>
        /// The Java reference and ownership are ignored and the base gets a null context, so
        /// Context is null for a view made this way, unlike Xamarin.Android, where this constructor
        /// wraps an existing Java object.
        /// </summary>
        protected ScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(null)
        {
        }
    }

    /// <summary>
    /// Keeps no progress or maximum, unlike Android's ProgressBar.
    /// </summary>
    public class ProgressBar : View
    {
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class RatingBar : ProgressBar
    {
        public RatingBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// A plain value in this stub, unlike Android's RatingBar, which clamps a rating to its
        /// star count and step size.
        /// </summary>
        public float Rating { get; set; }

        /// <summary>Background, secondary progress and progress layers, as Android's stars.</summary>
        public Drawable ProgressDrawable { get; } = new LayerDrawable();
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        internal readonly List<AdapterView> Observers = new List<AdapterView>();

        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public void NotifyDataSetChanged()
        {
            foreach (var observer in Observers.ToList())
            {
                observer.Changed(false);
            }
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position)
        {
            return new Java.Lang.Object { Value = this[position] };
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        private BaseAdapter _adapter;

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public BaseAdapter Adapter
        {
            get
            {
                return _adapter;
            }
            set
            {
                _adapter?.Observers.Remove(this);
                _adapter = value;
                value?.Observers.Add(this);
                Changed(true);
            }
        }

        /// <summary>The adapter was set (renewed) or its data changed; views follow on the next pass.</summary>
        internal abstract void Changed(bool renewed);

        internal void PerformItemClick(int position)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(position));
        }

        internal void OnItemSelected(int position)
        {
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(position));
        }

        public class ItemClickEventArgs : EventArgs
        {
            internal ItemClickEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }

        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            internal ItemSelectedEventArgs(int position) : base(position)
            {
            }
        }
    }

    public abstract class AbsListView : AdapterView
    {
        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public interface IOnScrollListener
        {
            void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount);

            void OnScrollStateChanged(AbsListView view, ScrollState scrollState);
        }
    }

    /// <summary>
    /// Shows RowsOnScreen rows from FirstVisiblePosition, fewer than a page of ten, as a phone
    /// does; the rows are its children, built through the adapter, and the scroll listener is told
    /// after each layout.
    /// </summary>
    public class ListView : AbsListView
    {
        internal const int RowsOnScreen = 4;
        private IOnScrollListener _scrollListener;
        private bool _layoutPosted;

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int FirstVisiblePosition { get; private set; }

        public void SetOnScrollListener(IOnScrollListener listener)
        {
            _scrollListener = listener;
            listener?.OnScroll(this, FirstVisiblePosition, ChildCount, Adapter?.Count ?? 0);
        }

        internal override void Changed(bool renewed)
        {
            if (renewed)
            {
                FirstVisiblePosition = 0;
            }
            if (!_layoutPosted)
            {
                _layoutPosted = true;
                Looper.Enqueue(Layout);
            }
        }

        /// <summary>Scrolls to the end of the list.</summary>
        internal void ScrollToEnd()
        {
            // Jumps without OnScrollStateChanged ever being called, unlike Android, which reports
            // changes of scroll state to the scroll listener.
            FirstVisiblePosition = int.MaxValue;
            Layout();
        }

        private void Layout()
        {
            _layoutPosted = false;
            var total = Adapter?.Count ?? 0;
            var rows = RowsInView();
            FirstVisiblePosition = Math.Max(0, Math.Min(FirstVisiblePosition, total - rows));
            var recycled = Enumerable.Range(0, ChildCount).Select(GetChildAt).ToList();
            RemoveAllViews();
            for (var i = FirstVisiblePosition; i < Math.Min(total, FirstVisiblePosition + rows); i++)
            {
                AddView(Adapter.GetView(i, recycled.ElementAtOrDefault(i - FirstVisiblePosition), this));
            }
            _scrollListener?.OnScroll(this, FirstVisiblePosition, ChildCount, total);
        }

        /// <summary>As many rows as fit in a height that the app has set, at the measured row height; else RowsOnScreen.</summary>
        private int RowsInView()
        {
            if (LayoutParameters.Height <= 0)
            {
                return RowsOnScreen;
            }
            var row = new View(Context);
            row.Measure(Width, 0);
            return Math.Max(1, LayoutParameters.Height / row.MeasuredHeight);
        }
    }

    /// <summary>Its choice is the adapter's item; ItemSelected follows each change on the next pass.</summary>
    public class Spinner : AdapterView
    {
        private int _reported = -1;

        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int SelectedItemPosition { get; private set; }

        public Java.Lang.Object SelectedItem
        {
            get { return Adapter != null && Adapter.Count > 0 ? Adapter.GetItem(SelectedItemPosition) : null; }
        }

        /// <summary>Its list of choices is open, after a click and until a choice is made.</summary>
        internal bool Open { get; set; }

        public void SetSelection(int position)
        {
            SelectedItemPosition = position;
            Open = false;
            Looper.Enqueue(Report);
        }

        public override bool PerformClick()
        {
            // Only marks the spinner as open, unlike Android, which shows a dropdown or dialog of
            // the choices.
            Open = true;
            return true;
        }

        internal override void Changed(bool renewed)
        {
            if (renewed)
            {
                SelectedItemPosition = 0;
                _reported = -1;
            }
            Looper.Enqueue(Report);
        }

        private void Report()
        {
            if (Adapter != null && Adapter.Count > 0 && _reported != SelectedItemPosition)
            {
                _reported = SelectedItemPosition;
                OnItemSelected(SelectedItemPosition);
            }
        }
    }
}
