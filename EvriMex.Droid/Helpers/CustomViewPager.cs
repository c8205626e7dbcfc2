/*
 * A ViewPager whose touch handling can be switched off. While touch is disabled, both intercepting
 * and handling return false, so the pager neither takes touches from its children nor pages. Touch
 * starts enabled.
 */
using Android.Content;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
using Android.App;
using Android.Views;
using Android.Widget;

namespace EvriMex.Droid.Helpers
{
    public class CustomViewPager : ViewPager
    {
        bool isTouchEnabled = true;
        public CustomViewPager(Context context) : base(context) { }

        public CustomViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public override bool OnTouchEvent(MotionEvent evt)
        {
            if (isTouchEnabled)
            {
                return base.OnTouchEvent(evt);
            }
            return false;
        }

        public override bool OnInterceptTouchEvent(MotionEvent evt)
        {
            if (isTouchEnabled)
            {
                return base.OnInterceptTouchEvent(evt);
            }
            return false;
        }

        /// <summary>
        /// Takes effect from the next touch event.
        /// </summary>
        public void EnableTouchEvents(bool isTouchEnabled)
        {
            this.isTouchEnabled = isTouchEnabled;
        }
    }
}
