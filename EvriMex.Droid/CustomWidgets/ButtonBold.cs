/*
 * A Button whose font depends on the stored language preference, chosen once during construction.
 * Every constructor calls setTypeFace. It loads the bold Nino Mtavruli asset in normal style when
 * the preference equals App.GEORGIAN; otherwise it loads bpg_arial and asks for bold style.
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
  
    [Register("EvriMex.Droid.CustomWidgets.ButtonBold")]
    public class ButtonBold : Button
    {
      
        public ButtonBold(Context context) : base(context)
        {
            setTypeFace(context);
        }
        public ButtonBold(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            setTypeFace(context);
        }
        public ButtonBold(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            setTypeFace(context);
        }

        public ButtonBold(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            // The JNI-handle constructor has no Context argument, so null is passed and
            // setTypeFace falls back to the view's own Context property.
            setTypeFace(null);
        }

        private void setTypeFace(Context context)
        {

            // A missing key counts as App.GEORGIAN because that is the default given to GetString.
            // When a context was passed, its application context supplies the preferences.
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


    }
}
