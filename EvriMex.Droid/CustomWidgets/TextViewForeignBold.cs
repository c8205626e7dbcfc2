/*
 * A TextView that always uses the bpg_arial asset with bold style requested, ignoring the language
 * preference. All four constructors apply it the same way, and the class carries an IsSelected
 * flag.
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
    [Register("EvriMex.Droid.CustomWidgets.TextViewForeignBold")]
    public class TextViewForeignBold : TextView
    {
       
        public TextViewForeignBold(Context context) : base(context)
        {
            setTypeFace();
        }
        public TextViewForeignBold(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            setTypeFace();
        }
        public TextViewForeignBold(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            setTypeFace();
        }

        public TextViewForeignBold(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            setTypeFace();
        }

        /// <summary>
        /// Bold comes from the requested TypefaceStyle, not from a separate bold asset. The asset
        /// is read through the view's own Context.
        /// </summary>
        private void setTypeFace()
        {
                var face = Typeface.CreateFromAsset(Context.Assets, "fonts/bpg_arial.ttf");
                SetTypeface(face, TypefaceStyle.Bold);
        }

        /// <summary>
        /// A plain auto-property stored on this object; nothing in this class reads it.
        /// </summary>
        public bool IsSelected { get; set; }
    }
}
