/*
 * A FrameLayout that raises a Touched event for every touch dispatched to it, before its children
 * see the touch. CustomMapFragment uses it as the root that holds the map view.
 */
using System;
using Android.Runtime;
using Android.Util;
using Android.Content;
using Android.Gms.Maps;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Gms.Maps.Model;

namespace EvriMex.Droid.CustomWidgets
{
    public class TouchableWrapper : FrameLayout
    {
        public event EventHandler<MotionEvent> Touched;
        
        
        public TouchableWrapper(Context context) : base(context)
        {
        }
        public TouchableWrapper(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
        public TouchableWrapper(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        /// <summary>
        /// Subscribers see each event first but cannot consume it, because the base dispatch result
        /// is always returned. With no subscribers, dispatch is unchanged.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if (Touched != null)
            {
                Touched(this, e);
            }
            return base.DispatchTouchEvent(e);
        }

    }
}
