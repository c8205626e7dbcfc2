/*
 * A RecyclerView subclass registered under its full Java class name so that layouts can name it.
 * It adds no behaviour of its own; each constructor only forwards its arguments to the base class.
 */
using System;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Content;
using Android.Util;

namespace EvriMex.Droid.CustomWidgets
{
    [Register("EvriMex.Droid.CustomWidgets.CustomRecyclerView")]
    public class CustomRecyclerView : RecyclerView
    {
        public CustomRecyclerView(Context context) : base(context)
        {
        }
        public CustomRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
        public CustomRecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        /// <summary>
        /// This is the constructor that wraps an existing Java instance. Being protected, it can be
        /// reached only by subclasses and by the runtime.
        /// </summary>
        protected CustomRecyclerView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

}
