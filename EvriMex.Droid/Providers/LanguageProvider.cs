/*
 * Reads the stored language from MainActivity's static _pref. It returns App.GEORGIAN when _pref
 * is still null or the key is missing.
 */
using Android.Content;
using EvriMex.Core.Providers;

namespace EvriMex.Droid.Providers
{
    public class LanguageProvider : ILanguageProvider
    {

        public string GetSystemLanguage()
        {
            return Activities.MainActivity._pref != null
                ? Activities.MainActivity._pref.GetString(App.LANGUAGE_PREF_KEY, App.GEORGIAN)
                : App.GEORGIAN;
        }
    }
}
