// Stand-in for Android's views, view groups and layout inflater, which builds views from the app's layout XML.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Util
{
    /// <summary>
    /// Empty in this stub, unlike Android's AttributeSet, which exposes each attribute and its
    /// value; the views here read attributes only through AttributeSet.Get.
    /// </summary>
    public interface IAttributeSet
    {
    }

    /// <summary>A layout element's android: attributes.</summary>
    internal sealed class AttributeSet : IAttributeSet
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        private readonly XElement _element;

        internal AttributeSet(XElement element)
        {
            _element = element;
        }

        internal string this[string name]
        {
            get { return (string)_element.Attribute(AndroidNs + name); }
        }

        internal static string Get(IAttributeSet attrs, string name)
        {
            return (attrs as AttributeSet)?[name];
        }
    }
}

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        End = 8388613
    }

    public enum WindowFeatures
    {
        NoTitle = 1
    }

    [Flags]
    public enum WindowManagerFlags
    {
        DimBehind = 2
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0
    }

    public class MotionEvent : Java.Lang.Object
    {
    }

    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
            var id = AttributeSet.Get(attrs, "id");
            Id = id != null ? Resources.Current.Id(id) : 0;
            var visibility = AttributeSet.Get(attrs, "visibility");
            Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
        }

        protected View(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        public event EventHandler Click;

        public Context Context { get; }

        public int Id { get; set; }

        public ViewStates Visibility { get; set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; } = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

        public int Width
        {
            // Always the display's width in pixels, unlike Android, where Width is this view's
            // laid-out width and 0 before layout.
            get { return Resources.Current.DisplayMetrics.WidthPixels; }
        }

        /// <summary>Every view measures as one row of 48dp.</summary>
        public int MeasuredHeight { get; private set; }

        public IBinder WindowToken
        {
            // Always null, unlike Android, which gives the window's token once the view is
            // attached to a window.
            get { return null; }
        }

        public float GetY()
        {
            return 0;
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Both measure specs are ignored here, unlike Android, which sizes the view from them.
            MeasuredHeight = (int)(48 * Resources.Current.DisplayMetrics.Density);
        }

        public void RequestLayout()
        {
        }

        public void SetBackgroundColor(Graphics.Color color)
        {
        }

        public void ClearFocus()
        {
            if (Context is Activity activity && activity.CurrentFocus == this)
            {
                activity.CurrentFocus = null;
            }
        }

        public virtual bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public bool Post(Action action)
        {
            Looper.Enqueue(action);
            return true;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)Find(id);
        }

        internal virtual View Find(int id)
        {
            return Id == id ? this : null;
        }

        /// <summary>
        /// ViewGroup does not override this, so a touch never reaches children, unlike Android,
        /// where a ViewGroup dispatches touches to its children.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            return OnTouchEvent(e);
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode)
            {
                return size | (int)mode;
            }
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int ChildCount
        {
            get { return _children.Count; }
        }

        public View GetChildAt(int index)
        {
            return index >= 0 && index < _children.Count ? _children[index] : null;
        }

        public virtual void AddView(View child)
        {
            // No parent is recorded or checked, unlike Android, which throws IllegalStateException
            // when the child already has a parent.
            _children.Add(child);
        }

        public void RemoveAllViews()
        {
            _children.Clear();
        }

        internal override View Find(int id)
        {
            return base.Find(id) ?? _children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);
        }

        public virtual void RequestChildFocus(View child, View focused)
        {
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent e)
        {
            return false;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            /// <summary>
            /// The width argument is ignored and not kept, unlike Android's LayoutParams, which
            /// stores it.
            /// </summary>
            public LayoutParams(int width, int height)
            {
                Height = height;
            }

            public int Height { get; set; }
        }
    }

    /// <summary>
    /// Builds views from the app's layout XML, tag by tag: Android short names, support-library
    /// full names, and the app's widgets by [Register] name or class name.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        private static Dictionary<string, Type> _types;
        private readonly Context _context;

        internal LayoutInflater(Context context)
        {
            _context = context;
        }

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Create(XDocument.Load(Resources.Current.File(resource, "layout")).Root);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        private View Create(XElement element)
        {
            // Tags are matched without regard to case here, while Android's class lookup for a tag
            // is case-sensitive.
            var tag = element.Name.LocalName.ToLowerInvariant();
            var types = _types ??= Types();
            if (!types.TryGetValue(tag, out var type))
            {
                throw new InvalidOperationException("Error inflating class " + element.Name.LocalName);
            }
            var view = (View)Activator.CreateInstance(type, _context, new AttributeSet(element));
            foreach (var child in element.Elements())
            {
                ((ViewGroup)view).AddView(Create(child));
            }
            return view;
        }

        private static Dictionary<string, Type> Types()
        {
            var types = new Dictionary<string, Type>();
            var views = typeof(View).Assembly.GetTypes().Concat(Resources.Current.App.GetTypes())
                .Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract);
            foreach (var type in views)
            {
                types[type.FullName.ToLowerInvariant()] = type;
                var register = type.GetCustomAttributes(typeof(RegisterAttribute), false).FirstOrDefault() as RegisterAttribute;
                if (register != null)
                {
                    types[register.Name.ToLowerInvariant()] = type;
                }
                if (type.Namespace == "Android.Widget" || type.Namespace == "Android.Views")
                {
                    types[type.Name.ToLowerInvariant()] = type;
                }
            }
            return types;
        }
    }
}

namespace Android.Views.InputMethods
{
    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(IBinder windowToken, int flags)
        {
            return true;
        }
    }
}
