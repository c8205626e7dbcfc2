// Stand-in for the Android support libraries v4/v7 (fragments, pager, drawer, pull to refresh, RecyclerView), run as they run.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.App
{
    using View = Android.Views.View;

    public class Fragment : Java.Lang.Object
    {
        private View _view;

        public FragmentActivity Activity { get; private set; }

        public Resources Resources
        {
            get { return Activity.Resources; }
        }

        public virtual View View
        {
            get { return _view; }
        }

        public virtual bool UserVisibleHint { get; set; } = true;

        public Bundle Arguments { get; set; }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public void StartActivity(Intent intent)
        {
            Activity.StartActivity(intent);
        }

        /// <summary>Attaches it to the activity, makes its view and brings it to the activity's state.</summary>
        internal View Attach(FragmentActivity activity, ViewGroup container, Action<View> place)
        {
            Activity = activity;
            _view = OnCreateView(activity.LayoutInflater, container, null);
            place(_view);
            if (activity.State > 0)
            {
                OnStart();
            }
            if (activity.State > 1)
            {
                OnResume();
            }
            return _view;
        }
    }

    public class FragmentActivity : Activity
    {
        public FragmentActivity()
        {
            SupportFragmentManager = new FragmentManager(this);
        }

        public FragmentManager SupportFragmentManager { get; }

        protected internal override void OnStart()
        {
            base.OnStart();
            SupportFragmentManager.Each(f => f.OnStart());
        }

        protected internal override void OnResume()
        {
            base.OnResume();
            SupportFragmentManager.Each(f => f.OnResume());
        }

        protected internal override void OnPause()
        {
            SupportFragmentManager.Each(f => f.OnPause());
            base.OnPause();
        }

        protected internal override void OnStop()
        {
            SupportFragmentManager.Each(f => f.OnStop());
            base.OnStop();
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        private readonly List<Fragment> _fragments = new List<Fragment>();

        internal FragmentManager(FragmentActivity host)
        {
            Host = host;
        }

        internal FragmentActivity Host { get; }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        internal void Add(Fragment fragment, ViewGroup container)
        {
            _fragments.Add(fragment);
            // A fragment that returns no view gets an empty View in its container here; Android
            // adds nothing for such a fragment.
            fragment.Attach(Host, container, v => container.AddView(v ?? new View(Host)));
        }

        internal void Each(Action<Fragment> action)
        {
            _fragments.ToList().ForEach(action);
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager _manager;
        private readonly List<Action> _operations = new List<Action>();

        internal FragmentTransaction(FragmentManager manager)
        {
            _manager = manager;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            _operations.Add(() =>
            {
                var container = _manager.Host.FindViewById<ViewGroup>(containerViewId);
                // Only the old views are removed, so the old fragment stays in the manager's list
                // and keeps getting OnStart, OnResume, OnPause and OnStop with the activity;
                // Android removes and stops it.
                container.RemoveAllViews();
                _manager.Add(fragment, container);
            });
            return this;
        }

        public int Commit()
        {
            Looper.Enqueue(() => _operations.ForEach(o => o()));
            // Always 0 here; Android returns a negative number unless the transaction was added to
            // the back stack.
            return 0;
        }
    }

    /// <summary>Makes each page's fragment once, then keeps the shown page's UserVisibleHint true.</summary>
    public abstract class FragmentPagerAdapter : V4.View.PagerAdapter
    {
        private readonly FragmentManager _manager;
        private int _primary = -1;

        protected FragmentPagerAdapter(FragmentManager fm)
        {
            _manager = fm;
        }

        public abstract Fragment GetItem(int position);

        internal override void Populate(V4.View.ViewPager pager)
        {
            // Every page's fragment is made and attached at once, whatever OffscreenPageLimit
            // says; Android makes only the pages within that limit of the current one.
            for (var i = 0; i < Count; i++)
            {
                var fragment = GetItem(i);
                fragment.UserVisibleHint = false;
                _manager.Add(fragment, pager);
            }
        }

        internal override void SetPrimaryItem(int position)
        {
            if (position != _primary)
            {
                if (_primary >= 0)
                {
                    GetItem(_primary).UserVisibleHint = false;
                }
                _primary = position;
                GetItem(position).UserVisibleHint = true;
            }
        }
    }

    /// <summary>Show puts the dialog's view on the screen; Dismiss removes it and calls OnDismiss.</summary>
    public class DialogFragment : Fragment
    {
        public const int StyleNoFrame = 2;

        public Dialog Dialog { get; private set; }

        public void Show(FragmentManager manager, string tag)
        {
            Looper.Enqueue(() =>
            {
                Dialog = new Dialog(manager.Host) { Dismissed = () => OnDismiss(Dialog) };
                Attach(manager.Host, null, v =>
                {
                    Dialog.SetContentView(v);
                    Dialog.Show();
                });
            });
        }

        public void Dismiss()
        {
            Dialog.Dismiss();
        }

        public virtual void OnDismiss(IDialogInterface dialog)
        {
        }

        /// <summary>
        /// Empty, so the style and theme are never applied to the dialog; Android applies them when
        /// it builds the dialog.
        /// </summary>
        public void SetStyle(int style, int theme)
        {
        }
    }

    public class ActionBarDrawerToggle : Java.Lang.Object, V4.Widget.DrawerLayout.IDrawerListener
    {
        public ActionBarDrawerToggle(Activity activity, V4.Widget.DrawerLayout drawerLayout, int drawerImageRes, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
        }

        public bool DrawerIndicatorEnabled { get; set; } = true;
    }
}

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }

        internal abstract void Populate(ViewPager pager);

        internal abstract void SetPrimaryItem(int position);
    }

    /// <summary>Holds every page (its children, in order) and shows the current one.</summary>
    public class ViewPager : ViewGroup
    {
        private readonly List<IOnPageChangeListener> _listeners = new List<IOnPageChangeListener>();
        private PagerAdapter _adapter;
        private int _current;

        public ViewPager(Context context) : base(context)
        {
        }

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public PagerAdapter Adapter
        {
            get
            {
                return _adapter;
            }
            set
            {
                _adapter = value;
                Looper.Enqueue(() =>
                {
                    value.Populate(this);
                    value.SetPrimaryItem(_current);
                });
            }
        }

        public int CurrentItem
        {
            get { return _current; }
            set { SetCurrentItem(value, false); }
        }

        /// <summary>
        /// OffscreenPageLimit and PageMargin are only stored here; nothing reads them.
        /// </summary>
        public int OffscreenPageLimit { get; set; }

        public int PageMargin { get; set; }

        public void AddOnPageChangeListener(IOnPageChangeListener listener)
        {
            _listeners.Add(listener);
        }

        /// <summary>
        /// smoothScroll is ignored and OnPageScrollStateChanged is never raised; for a smooth
        /// scroll, Android reports the scroll states and many partial OnPageScrolled calls.
        /// </summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (item == _current || ChildCount == 0)
            {
                _current = item;
                return;
            }
            _current = item;
            _adapter.SetPrimaryItem(item);
            _listeners.ForEach(l => l.OnPageSelected(item));
            _listeners.ForEach(l => l.OnPageScrolled(item, 0, 0));
        }

        public interface IOnPageChangeListener
        {
            void OnPageScrollStateChanged(int state);

            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);

            void OnPageSelected(int position);
        }
    }
}

namespace Android.Support.V4.Widget
{
    /// <summary>The first child is the content, the second the drawer; open and close take effect on the next pass.</summary>
    public class DrawerLayout : ViewGroup
    {
        public const int LockModeUnlocked = 0;
        public const int LockModeLockedClosed = 1;

        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler DrawerOpened;

        public event EventHandler DrawerClosed;

        internal int LockMode { get; private set; }

        internal bool Open { get; private set; }

        public void SetDrawerLockMode(int lockMode)
        {
            LockMode = lockMode;
            if (lockMode == LockModeLockedClosed)
            {
                Slide(false);
            }
        }

        /// <summary>
        /// The listener is dropped; Android calls it as the drawer slides, opens and closes.
        /// </summary>
        public void SetDrawerListener(IDrawerListener listener)
        {
        }

        /// <summary>
        /// The gravity is ignored because only one drawer exists here; Android checks the drawer on
        /// that side.
        /// </summary>
        public bool IsDrawerVisible(int gravity)
        {
            return Open;
        }

        public void OpenDrawer(int gravity)
        {
            Looper.Enqueue(() => Slide(true));
        }

        public void CloseDrawer(int gravity)
        {
            Looper.Enqueue(() => Slide(false));
        }

        private void Slide(bool open)
        {
            if (Open != open)
            {
                Open = open;
                (open ? DrawerOpened : DrawerClosed)?.Invoke(this, EventArgs.Empty);
            }
        }

        public interface IDrawerListener
        {
        }
    }

    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler Refresh;

        public bool Refreshing { get; set; }

        /// <summary>The user's pull: the spinner shows and Refresh is raised, unless it is already refreshing.</summary>
        internal void Pull()
        {
            if (Refreshing)
            {
                return;
            }
            Refreshing = true;
            Refresh?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Android.Support.V4.Graphics.Drawable
{
    public static class DrawableCompat
    {
        /// <summary>
        /// Empty, so no tint is applied; Android tints the drawable.
        /// </summary>
        public static void SetTint(Android.Graphics.Drawables.Drawable drawable, int tint)
        {
        }
    }
}

namespace Android.Support.V7.Widget
{
    /// <summary>Binds every item of its adapter, each item view a child.</summary>
    public class RecyclerView : ViewGroup
    {
        private Adapter _adapter;

        public RecyclerView(Context context) : base(context)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs)
        {
        }

        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The layout manager is ignored, so orientation and reverse layout have no effect; Android
        /// uses it to place and scroll the items.
        /// </summary>
        public void SetLayoutManager(LayoutManager layout)
        {
        }

        public void SetAdapter(Adapter adapter)
        {
            _adapter = adapter;
            Looper.Enqueue(Bind);
        }

        private void Bind()
        {
            RemoveAllViews();
            for (var i = 0; i < _adapter.ItemCount; i++)
            {
                // A new holder is made for every item, with view type 0, and none is reused;
                // Android creates holders only for visible items, recycles them, and asks the
                // adapter for each item's view type.
                var holder = _adapter.OnCreateViewHolder(this, 0);
                _adapter.OnBindViewHolder(holder, i);
                AddView(holder.ItemView);
            }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            public ViewHolder(View itemView)
            {
                ItemView = itemView;
            }

            public View ItemView { get; }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;

        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
        }
    }
}
