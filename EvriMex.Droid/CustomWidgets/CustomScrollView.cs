/*
 * A ScrollView that refuses to react when a RelativeLayout or ListView inside it gains focus.
 * Every other focus change, and all the constructors, go straight to the base class.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Runtime;

namespace EvriMex.Droid.CustomWidgets
{
    public class CustomScrollView : ScrollView
    {
        public CustomScrollView(Context context) : base(context)
        {
        }
        public CustomScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
        public CustomScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }
        public CustomScrollView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }
        protected CustomScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }


        /// <summary>
        /// ScrollView's base handling scrolls the focused child into view. Returning early for a
        /// RelativeLayout or ListView keeps the scroll position when one of those takes focus. Any
        /// other focused view is handled normally.
        /// </summary>
        public override void RequestChildFocus(View child, View focused)
        {
            if (focused is RelativeLayout || focused is ListView)
            {
                return;
            }

            base.RequestChildFocus(child, focused);
        }
    }
}
