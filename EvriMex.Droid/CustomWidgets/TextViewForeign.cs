/*
 * A TextView that always uses the bpg_arial asset in normal style, ignoring the language
 * preference. All four constructors apply it the same way. It also carries an IsSelected flag.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using Android.Runtime;
using Android.Preferences;

namespace EvriMex.Droid.CustomWidgets
{
    [Register("EvriMex.Droid.CustomWidgets.TextViewForeign")]
    public class TextViewForeign : TextView
    {
       
        public TextViewForeign(Context context) : base(context)
        {
            setTypeFace();
        }
        public TextViewForeign(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            setTypeFace();
        }
        public TextViewForeign(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            setTypeFace();
        }

        public TextViewForeign(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            setTypeFace();
        }

        /// <summary>
        /// The asset is read through the view's own Context, so none of the constructors needs to
        /// pass one.
        /// </summary>
        private void setTypeFace()
        {
            var face = Typeface.CreateFromAsset(Context.Assets, "fonts/bpg_arial.ttf");
            SetTypeface(face, TypefaceStyle.Normal);
        }

        /// <summary>
        /// A plain auto-property stored on this object; nothing in this class reads it.
        /// </summary>
        public bool IsSelected { get; set; }
    }
}
