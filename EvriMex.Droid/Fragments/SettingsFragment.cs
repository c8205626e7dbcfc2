/*
 * The settings page. Three flag buttons ask the host MainActivity to switch the app language and
 * then re-read the upper-cased heading. Three more buttons open fixed web addresses in whatever
 * app handles viewing a URI. When the page becomes visible to the user, it records itself as the
 * host's current page.
 */
using Android.Content;
using Android.Net;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Autofac;
using EvriMex.Core.Models.BusinessModels;
using EvriMex.Droid.Activities;
using EvriMex.Core.ViewModels;
using System;
using Android.OS;
using Android.Graphics.Drawables;
using Android.App;
using EvriMex.Droid.Helpers;

namespace EvriMex.Droid.Fragments
{
    public class SettingsFragment : BaseFragment
    {
        private TextView _chooseLanguage;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.SettingsFragmentView, null);
            _chooseLanguage = view.FindViewById<TextView>(Resource.Id.chooseLanguageTextView);
            // Upper-cased with invariant culture rules, so the result does not depend on the
            // device locale.
            _chooseLanguage.Text = _chooseLanguage.Text.ToUpperInvariant();

            var geo = view.FindViewById<ImageButton>(Resource.Id.geoButton);
            var eng = view.FindViewById<ImageButton>(Resource.Id.engButton);
            var rus = view.FindViewById<ImageButton>(Resource.Id.rusButton);
            geo.Click += (sender, e) => { RequestLanguageChange(App.GEORGIAN); };
            eng.Click += (sender, e) => { RequestLanguageChange(App.ENGLISH); };
            rus.Click += (sender, e) => { RequestLanguageChange(App.Russian); };

            var website = view.FindViewById<ImageButton>(Resource.Id.websiteButton);
            var awards = view.FindViewById<ImageButton>(Resource.Id.awardsButton);
            var lanvavo = view.FindViewById<ImageButton>(Resource.Id.lanvavoButton);
            website.Click += (sender, e) => OpenWebPage("http://vendor.example");
            awards.Click += (sender, e) => OpenWebPage("http://awards.example/?page_id=16684");
            lanvavo.Click += (sender, e) => OpenWebPage("http://travel-portal.example/");

            return view;
        }

        private void RequestLanguageChange(string language)
        {
            (Activity as MainActivity).OnLanguageChanged(language);
            // Re-read after the host has handled the change, so the heading shows the language the
            // resources now resolve to, upper-cased as in OnCreateView.
            _chooseLanguage.Text = Resources.GetString(Resource.String.chooseLanguage).ToUpperInvariant();
        }

        private void OpenWebPage(string address)
        {
            // Any exception, such as having no app that can open the URI, shows the internet error
            // toast instead.
            try
            {
                Android.Net.Uri uri = Android.Net.Uri.Parse(address);
                Intent launchBrowser = new Intent(Intent.ActionView, uri);
                StartActivity(launchBrowser);
            }
            catch
            {
                Toast.MakeText(Activity, Resource.String.internetError, ToastLength.Long).Show();
            }
        }

        public void RefreshFragment()
        {
            // Sets the heading from the resource string as it stands, without the upper-casing
            // done elsewhere.
            _chooseLanguage.SetText(Resource.String.chooseLanguage);
        }

        public override bool UserVisibleHint
        {
            get
            {
                return base.UserVisibleHint;
            }
            set
            {
                base.UserVisibleHint = value;
                if (value)
                {
                    (Activity as MainActivity).CurrentFragment = (int)MainActivity.Fragments.SettingsFragment;
                }
            }
        }
    }
}
