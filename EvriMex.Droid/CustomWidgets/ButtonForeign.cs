/*
 * A Button that uses the bpg_arial asset in normal style whatever the language preference. All
 * four constructors apply it, including the one the runtime uses to wrap an existing Java object.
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
  
    [Register("EvriMex.Droid.CustomWidgets.ButtonForeign")]
    public class ButtonForeign : Button
    {
       
        public ButtonForeign(Context context) : base(context)
        {
            setTypeFace();
        }
        public ButtonForeign(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            setTypeFace();
        }
        public ButtonForeign(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            setTypeFace();
        }

        public ButtonForeign(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            setTypeFace();
        }

        /// <summary>
        /// No context parameter is needed because the asset is read through the view's own Context.
        /// A fresh Typeface is created for each instance.
        /// </summary>
        private void setTypeFace()
        {

            var face = Typeface.CreateFromAsset(Context.Assets, "fonts/bpg_arial.ttf");
            SetTypeface(face, TypefaceStyle.Normal);

        }

      
    }
}
