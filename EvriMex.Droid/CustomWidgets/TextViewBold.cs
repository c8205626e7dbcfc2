/*
 * A TextView whose font depends on the stored language preference, chosen once during
 * construction. With App.GEORGIAN, or no stored value, it uses the bold Nino Mtavruli asset in
 * normal style; otherwise it uses bpg_arial and requests bold style. It also carries an IsSelected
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
    
    [Register("EvriMex.Droid.CustomWidgets.TextViewBold")]
    public class TextViewBold : TextView
    {
       
        public TextViewBold(Context context) : base(context)
        {
            setTypeFace(context);
        }
        public TextViewBold(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            setTypeFace(context);
        }
        public TextViewBold(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            setTypeFace(context);
        }

        public TextViewBold(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            // The JNI-handle constructor has no Context, so null sends setTypeFace to the view's
            // own Context.
            setTypeFace(null);
        }

        private void setTypeFace(Context context)
        {
            // An absent preference takes the App.GEORGIAN branch, because App.GEORGIAN is the
            // default passed to GetString.
            if (PreferenceManager.GetDefaultSharedPreferences(context?.ApplicationContext ?? Context).GetString(App.LANGUAGE_PREF_KEY, App.GEORGIAN) == App.GEORGIAN)
            {
                var face = Typeface.CreateFromAsset(Context.Assets, "fonts/bpg_nino_mtavruli_bold.ttf");
                SetTypeface(face, TypefaceStyle.Normal);
            }
            else
            {
                var face = Typeface.CreateFromAsset(Context.Assets, "fonts/bpg_arial.ttf");
                SetTypeface(face, TypefaceStyle.Bold);
            }

        }

        /// <summary>
        /// A plain auto-property stored on this object; nothing in this class reads it.
        /// </summary>
        public bool IsSelected { get; set; }
    }
}
