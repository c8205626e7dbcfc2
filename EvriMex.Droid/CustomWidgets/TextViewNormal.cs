/*
 * A TextView whose font depends on the stored language preference, chosen once during
 * construction. With App.GEORGIAN, or no stored value, it uses the normal Nino Mtavruli asset; any
 * other value gets bpg_arial. Both branches use normal style, and the class also carries an
 * IsSelected flag.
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
    [Register("EvriMex.Droid.CustomWidgets.TextViewNormal")]
    public class TextViewNormal : TextView
    {
       
        public TextViewNormal(Context context) : base(context)
        {
            setTypeFace(context);
        }
        public TextViewNormal(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            setTypeFace(context);
        }
        public TextViewNormal(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            setTypeFace(context);
        }

        public TextViewNormal(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            // No Context comes with a JNI handle, so null makes setTypeFace read preferences
            // through the view's own Context.
            setTypeFace(null);
        }

        private void setTypeFace(Context context)
        {
            // GetString's default makes a missing language preference select the App.GEORGIAN
            // branch.
            if (PreferenceManager.GetDefaultSharedPreferences(context?.ApplicationContext ?? Context).GetString(App.LANGUAGE_PREF_KEY, App.GEORGIAN) == App.GEORGIAN)
            {
                var face = Typeface.CreateFromAsset(Context.Assets, "fonts/bpg_nino_mtavruli_normal.ttf");
                SetTypeface(face, TypefaceStyle.Normal);
            }
            else
            {
                var face = Typeface.CreateFromAsset(Context.Assets, "fonts/bpg_arial.ttf");
                SetTypeface(face, TypefaceStyle.Normal);
            }
        }

        /// <summary>
        /// A plain auto-property stored on this object; nothing in this class reads it.
        /// </summary>
        public bool IsSelected { get; set; }
    }
}
