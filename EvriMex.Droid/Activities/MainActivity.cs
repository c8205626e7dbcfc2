/*
 * Hosts the app's main screen: a four-page swipeable pager with a tab bar, plus a side drawer of
 * filter spinners that drives a search on the tours page. OnCreate first applies the saved
 * language to the app's resources and then inflates the layout. It resolves the view model, wires
 * the tab buttons and spinner icons, and builds the pager. The filter drawer stays locked until
 * GetFilterData succeeds; that call fills the spinners from the view model's lists. From then on,
 * a search turns the current spinner selections into a SelectedFilterModel for the tours page.
 * Changing the language stores the choice in shared preferences and, when the network is
 * reachable, reloads every page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Autofac;
using EvriMex.Droid.Adapters;
using EvriMex.Droid.Fragments;
using EvriMex.Droid.Helpers;
using EvriMex.Core;
using EvriMex.Core.Models.BusinessModels;
using EvriMex.Core.ViewModels;
using Java.Util;
using Locale = Java.Util.Locale;

namespace EvriMex.Droid.Activities
{
    /// <summary>
    /// Portrait-only launcher activity; it also listens to the pager's page changes so the tab
    /// icons and drawer availability can follow the visible page.
    /// </summary>
    [Activity(Label = "TravelGIS", MainLauncher = true, Icon = "@mipmap/icon",
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : FragmentActivity , ViewPager.IOnPageChangeListener
    {
        #region App Variables

        /// <summary>
        /// Static, so the value is shared by every instance of the activity for the life of the
        /// process.
        /// </summary>
        public static bool firstRun = true;
        /// <summary>
        /// Pager adapter that supplies the four pages; RefreshFragment and SearchClicked look up
        /// page fragments through it by Fragments value.
        /// </summary>
        private MenuPagerAdapter adapter;
        private CustomViewPager pager;
        /// <summary>
        /// Right-edge drawer that holds the filter spinners; it is locked closed in OnCreate and
        /// unlocked only by DrawerSetup or by selecting the tours page.
        /// </summary>
        private DrawerLayout _drawerLayout;
        /// <summary>
        /// Created in DrawerSetup, so it is null until filter data has loaded successfully.
        /// </summary>
        private ActionBarDrawerToggle _drawerToggle;
        private ImageButton tab1;
        private ImageButton tab2;
        private ImageButton tab3;
        private ImageButton tab4;
        private ImageButton btnDrawer;
        private RelativeLayout rlt1, rlt2, rlt3, rlt4;
        /// <summary>
        /// Resolved once in OnCreate; it supplies network state, filter loading and the lists of
        /// named codes behind every spinner.
        /// </summary>
        private MainViewModel _viewModel;

        //Spinners
        private Spinner _spTourType;
        /// <summary>
        /// Each spinner's item 0 is a localized title, and the real choices follow from position 1;
        /// the icon logic and ConvertUIToModel both rely on that layout.
        /// </summary>
        private Spinner _spCountry, _spRegion, _spDuration, _spTransport, _spCompany, _spPrice;
        private EditText _filter;
        private Button _btnSearch;
        /// <summary>
        /// Static and rewritten on every OnCreate and OnLanguageChanged; it is true only when
        /// Georgian is the active language.
        /// </summary>
        public static bool IsGeorgian = false;
        /// <summary>
        /// One icon per spinner, placed beside it, that either opens the spinner or clears its
        /// selection; see ChangeSpinnerImage.
        /// </summary>
        private ImageView imgSpTourType,imgSpCountry,imgSpRegion,imgSpDuration,imgSpTransport,imgSpCompany, imgSpPrice;

        #endregion

        /// <summary>
        /// The pages in the pager's order.
        /// </summary>
        public enum Fragments
        {
            /// <summary>
            /// The values double as pager positions, so their order must match the order in which
            /// MenuPagerAdapter supplies its pages.
            /// </summary>
            ToursFragment = 0,
            FavoritesFragment,
            NewsFragment,
            SettingsFragment
        }

        /// <summary>
        /// Set only by the CurrentFragment setter; OnLanguageChanged returns the pager to this page
        /// after a reload.
        /// </summary>
        public int PreviousFragment { get; set; }

        private int _currentFragment;
        public int CurrentFragment
        {
            get
            {
                return _currentFragment;
            }
            set
            {
                // The old value is captured before it is overwritten. For example, moving from 2
                // to 3 leaves PreviousFragment at 2 and CurrentFragment at 3.
                PreviousFragment = _currentFragment;
                _currentFragment = value;
            }
        }

        /// <summary>
        /// Default shared preferences, kept static so other code can read them; assigned at the
        /// start of OnCreate before anything reads it.
        /// </summary>
        public static ISharedPreferences _pref;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            _pref = PreferenceManager.GetDefaultSharedPreferences(ApplicationContext);
            // When no language has been stored yet, Georgian is used. Any stored value other than
            // Georgian or English falls through to the Russian branch.
            var lang = _pref.GetString(App.LANGUAGE_PREF_KEY, App.GEORGIAN);
            if (lang.Equals(App.GEORGIAN))
            {
                IsGeorgian = true;
                SetLanguage(new Java.Util.Locale(App.GEORGIAN));
            }
            else if (lang.Equals(App.ENGLISH))
            {
                IsGeorgian = false;
                SetLanguage(Locale.English);
            }
            else
            {
                IsGeorgian = false;
                SetLanguage(new Java.Util.Locale(App.Russian));
            }
            // The locale is applied before base.OnCreate and SetContentView, so the layout and its
            // strings are inflated under the chosen language.
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_main);

            // Kept for HideKeyboard, which needs this service to dismiss the soft keyboard after a
            // search.
            imm = (InputMethodManager)GetSystemService(InputMethodService);
            // The view model is resolved inside a short-lived Autofac scope, and the scope is
            // disposed as soon as the instance has been taken out.
            using (ILifetimeScope scope = App.Container.BeginLifetimeScope())
            {
                _viewModel = scope.Resolve<MainViewModel>();
            }

            btnDrawer = FindViewById<ImageButton>(Resource.Id.filter_button);
            _drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            // The filter drawer cannot be opened by swiping until filter data has loaded and
            // DrawerSetup unlocks it.
            _drawerLayout.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed);
            tab1 = FindViewById<ImageButton>(Resource.Id.menu_1_button);
            tab2 = FindViewById<ImageButton>(Resource.Id.menu_2_button);
            tab3 = FindViewById<ImageButton>(Resource.Id.menu_3_button);
            tab4 = FindViewById<ImageButton>(Resource.Id.menu_4_button);
            rlt1 = FindViewById<RelativeLayout>(Resource.Id.rlt_menu_1);
            rlt2 = FindViewById<RelativeLayout>(Resource.Id.rlt_menu_2);
            rlt3 = FindViewById<RelativeLayout>(Resource.Id.rlt_menu_3);
            rlt4 = FindViewById<RelativeLayout>(Resource.Id.rlt_menu_4);

            // Each tab jumps to its page with animation; the tab icons are then updated by
            // OnPageSelected, not here.
            tab1.Click += (o, e) => pager.SetCurrentItem((int)Fragments.ToursFragment, true);
            tab2.Click += (o, e) => pager.SetCurrentItem((int)Fragments.FavoritesFragment, true);
            tab3.Click += (o, e) => pager.SetCurrentItem((int)Fragments.NewsFragment, true);
            tab4.Click += (o, e) => pager.SetCurrentItem((int)Fragments.SettingsFragment, true);

            _filter = FindViewById<EditText>(Resource.Id.et_Filter);
            _btnSearch = FindViewById<Button>(Resource.Id.filter_search_button);

            _spTourType = FindViewById<Spinner>(Resource.Id.drawer_sp_tourtype);
            _spCountry = FindViewById<Spinner>(Resource.Id.drawer_sp_country);
            _spRegion = FindViewById<Spinner>(Resource.Id.drawer_sp_region);
            _spDuration = FindViewById<Spinner>(Resource.Id.drawer_sp_duration);
            _spTransport = FindViewById<Spinner>(Resource.Id.drawer_sp_transport);
            _spCompany = FindViewById<Spinner>(Resource.Id.drawer_sp_company);
            _spPrice = FindViewById<Spinner>(Resource.Id.drawer_sp_price);

            // All seven spinners share one handler, which tells them apart by view id.
            _spTourType.ItemSelected += SpinnerItemSelected;
            _spCountry.ItemSelected += SpinnerItemSelected;
            _spRegion.ItemSelected += SpinnerItemSelected;
            _spDuration.ItemSelected += SpinnerItemSelected;
            _spTransport.ItemSelected += SpinnerItemSelected;
            _spCompany.ItemSelected += SpinnerItemSelected;
            _spPrice.ItemSelected += SpinnerItemSelected;

            imgSpTourType = FindViewById<ImageView>(Resource.Id.drawer_sp_tourtype_img);
            imgSpCountry = FindViewById<ImageView>(Resource.Id.drawer_sp_country_img);
            imgSpRegion = FindViewById<ImageView>(Resource.Id.drawer_sp_region_img);
            imgSpDuration = FindViewById<ImageView>(Resource.Id.drawer_sp_duration_img);
            imgSpTransport = FindViewById<ImageView>(Resource.Id.drawer_sp_transport_img);
            imgSpCompany = FindViewById<ImageView>(Resource.Id.drawer_sp_company_img);
            imgSpPrice = FindViewById<ImageView>(Resource.Id.drawer_sp_price_img);

            // Same pattern for every spinner icon: at position 0 (the title) a tap opens the
            // drop-down, otherwise it resets to 0. The reset raises ItemSelected, which turns the
            // icon back into the arrow.
            imgSpTourType.Click += delegate
            {
                if (_spTourType.SelectedItemPosition == 0)
                {
                    _spTourType.PerformClick();
                }
                else
                {
                    _spTourType.SetSelection(0);
                }
            };
            imgSpCountry.Click += delegate
            {
                if (_spCountry.SelectedItemPosition == 0)
                {
                    _spCountry.PerformClick();
                }
                else
                {
                    _spCountry.SetSelection(0);
                }
            };
            imgSpRegion.Click += delegate
            {
                if (_spRegion.SelectedItemPosition == 0)
                {
                    _spRegion.PerformClick();
                }
                else
                {
                    _spRegion.SetSelection(0);
                }
            };
            imgSpDuration.Click += delegate
            {
                if (_spDuration.SelectedItemPosition == 0)
                {
                    _spDuration.PerformClick();
                }
                else
                {
                    _spDuration.SetSelection(0);
                }
            };
            imgSpTransport.Click += delegate
            {
                if (_spTransport.SelectedItemPosition == 0)
                {
                    _spTransport.PerformClick();
                }
                else
                {
                    _spTransport.SetSelection(0);
                }
            };
            imgSpCompany.Click += delegate
            {
                if (_spCompany.SelectedItemPosition == 0)
                {
                    _spCompany.PerformClick();
                }
                else
                {
                    _spCompany.SetSelection(0);
                }
            };
            imgSpPrice.Click += delegate
            {
                if (_spPrice.SelectedItemPosition == 0)
                {
                    _spPrice.PerformClick();
                }
                else
                {
                    _spPrice.SetSelection(0);
                }
            };
            // Built last, because the pager's page-change callbacks touch the tab buttons and
            // drawer fetched above.
            InitAdapter();
        }

        /// <summary>
        /// Raised only after a language change while the network is reachable, and before the pages
        /// are refreshed.
        /// </summary>
        public event LanguageChangedEventHandler LanguageChanged;
        /// <summary>
        /// Stores the new language, re-applies the resource locale, and then reloads all pages. The
        /// same three-way choice as in OnCreate decides the branch, so any value other than
        /// Georgian or English is saved and shown as Russian.
        /// </summary>
        public void OnLanguageChanged(string language)
        {
            using (var editor = _pref.Edit())
            {
                if (language.Equals(App.GEORGIAN))
                {
                    IsGeorgian = true;
                    SetLanguage(new Java.Util.Locale(App.GEORGIAN));
                    editor.PutString(App.LANGUAGE_PREF_KEY, App.GEORGIAN);
                }
                else if (language.Equals(App.ENGLISH))
                {
                    IsGeorgian = false;
                    SetLanguage(Locale.English);
                    editor.PutString(App.LANGUAGE_PREF_KEY, App.ENGLISH);
                }
                else
                {
                    IsGeorgian = false;
                    SetLanguage(new Java.Util.Locale(App.Russian));
                    editor.PutString(App.LANGUAGE_PREF_KEY, App.Russian);
                }
                editor.Apply();
                editor.Commit();
            }
            // Without a network the preference and locale are already changed, but pages are not
            // reloaded; the user only sees a toast.
            if (_viewModel.IsNetworkReachable)
            {
                LanguageChanged?.Invoke();
                RefreshFragment(PreviousFragment);
            }
            else
            {
                Toast.MakeText(this, Resource.String.NetworkError, ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Changes the locale of this activity's Resources configuration in place and pushes it
        /// back with the current display metrics. Only resources loaded after this call use the new
        /// language.
        /// </summary>
        private void SetLanguage(Java.Util.Locale locale)
        {
            Android.Content.Res.Configuration conf = Resources.Configuration;
            conf.Locale = locale;
            Android.Util.DisplayMetrics metrics = Resources.DisplayMetrics;
            Resources.UpdateConfiguration(conf, metrics);
        }

        

        /// <summary>
        /// Moves to the given page without animation, then asks each of the four pages to reload
        /// through its own method. The casts assume each pager slot holds the fragment type listed
        /// in Fragments.
        /// </summary>
        public void RefreshFragment(int position)
        {
            ChangePage(position);
            (adapter.GetFragment((int)Fragments.ToursFragment) as ToursFragment).GetFragmentData();
            (adapter.GetFragment((int)Fragments.FavoritesFragment) as FavoritesFragment).GenerateData();
            (adapter.GetFragment((int)Fragments.NewsFragment) as NewsFragment).GenerateData();
            (adapter.GetFragment((int)Fragments.SettingsFragment) as SettingsFragment).RefreshFragment();
        }



        #region General Functions
        /// <summary>
        /// Sets up the pager with swipe touch enabled, a 4 dp gap between pages, and this activity
        /// as page-change listener, then starts on the tours page.
        /// </summary>
        private void InitAdapter()
        {
            pager = FindViewById<CustomViewPager>(Resource.Id.view_pager);
            pager.EnableTouchEvents(true);
            adapter = new MenuPagerAdapter(SupportFragmentManager, this, pager);
            // Converts 4 dp to pixels for the current screen; for example, a density of 2.0 gives
            // 8 px.
            var px4 = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 4, Resources.DisplayMetrics);
            // With four pages, a limit of 4 keeps every other page alive whichever page is
            // current.
            pager.OffscreenPageLimit = 4;
            pager.PageMargin = px4;
            pager.AddOnPageChangeListener(this);
            pager.Adapter = adapter;
            pager.CurrentItem = (int)Fragments.ToursFragment;
        }

        /// <summary>
        /// Loads filter lists through the view model on the calling thread, then posts the UI
        /// result to the main thread. On success the drawer is filled and unlocked; on failure a
        /// toast is shown. The same flag is returned to the caller.
        /// </summary>
        public bool GetFilterData()
        {
            bool success = _viewModel.GetFilterData();
            RunOnUiThread(() =>
            {
                if (success)
                {
                    DrawerSetup();
                }
                else
                {
                    Toast.MakeText(this, Resource.String.NoInternetConnection, ToastLength.Short).Show();
                }
            });
            return success;
        }

        /// <summary>
        /// Unlocks the drawer, makes the filter button toggle it, and binds one list per spinner.
        /// Each list is the spinner's localized title followed by the names from the view model's
        /// model, in model order.
        /// </summary>
        private void DrawerSetup()
        {
            _drawerLayout.SetDrawerLockMode(DrawerLayout.LockModeUnlocked);
            _drawerToggle = new ActionBarDrawerToggle(this, _drawerLayout, Android.Resource.Color.Transparent, Resource.String.open_drawer, Resource.String.close_drawer);
            _drawerLayout.SetDrawerListener(_drawerToggle);
            _drawerLayout.DrawerOpened += (o, e) => InvalidateOptionsMenu();
            _drawerLayout.DrawerClosed += (o, e) => InvalidateOptionsMenu();
            // Has an effect only while the toggle's drawer indicator is enabled; it then opens or
            // closes the end-edge drawer depending on whether it is already visible.
            btnDrawer.Click += delegate
            {
                if (_drawerToggle.DrawerIndicatorEnabled)
                {
                    if (_drawerLayout.IsDrawerVisible((int)GravityFlags.End))
                    {
                        _drawerLayout.CloseDrawer((int)GravityFlags.End);
                    }
                    else
                        _drawerLayout.OpenDrawer((int)GravityFlags.End);
                }
            };


            // SPINNER DATA BINDING ===================================
            List<string> categories = new List<string> { Resources.GetString(Resource.String.CategoryTitleMainActivity)};
            List<string> countries = new List<string> { Resources.GetString(Resource.String.CountryTitleMainActivity) };
            List<string> regions = new List<string> { Resources.GetString(Resource.String.RegionTitleMainActivity) };
            List<string> durations = new List<string> { Resources.GetString(Resource.String.DurationtTitleMainActivity) };
            List<string> companies = new List<string> { Resources.GetString(Resource.String.CompanyTitleMainActivity) };
            List<string> prices = new List<string> { Resources.GetString(Resource.String.PriceTitleMainActivity) };
            List<string> transports = new List<string> { Resources.GetString(Resource.String.TransportTitleMainActivity) };

            // Only names are shown in the spinners; ConvertUIToModel later maps the selected name
            // back to its code.
            categories.AddRange(_viewModel.Model.Categories.Select((x) => x.Name));
            countries.AddRange(_viewModel.Model.Countries.Select((x) => x.Name));
            regions.AddRange(_viewModel.Model.Regions.Select((x) => x.Name));
            durations.AddRange(_viewModel.Model.Durations.Select((x) => x.Name));
            companies.AddRange(_viewModel.Model.Companies.Select((x) => x.Name));
            prices.AddRange(_viewModel.Model.Prices.Select((x) => x.Name));
            transports.AddRange(_viewModel.Model.Transports.Select((x) => x.Name));

            _spTourType.Adapter = new FilterSpinnerAdapter(this, categories);
            _spCountry.Adapter = new FilterSpinnerAdapter(this, countries);
            _spRegion.Adapter = new FilterSpinnerAdapter(this, regions);
            _spDuration.Adapter = new FilterSpinnerAdapter(this, durations);
            _spTransport.Adapter = new FilterSpinnerAdapter(this, transports);
            _spCompany.Adapter = new FilterSpinnerAdapter(this, companies);
            _spPrice.Adapter = new FilterSpinnerAdapter(this, prices);
            _filter.SetHint(Resource.String.HintTextMainActivity);
            _btnSearch.SetText(Resource.String.SearchNavigationTitle);
            // The search button is wired here, not in OnCreate, so searching is possible only
            // after filter data has loaded.
            _btnSearch.Click += SearchClicked;
            // SPINNER DATA BINDING ===================================
        }

        /// <summary>
        /// Routes a selection to the icon beside the spinner that fired it; senders whose id
        /// matches none of the seven spinners are ignored.
        /// </summary>
        private void SpinnerItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = sender as Spinner;

            switch (spinner.Id)
            {
                case Resource.Id.drawer_sp_tourtype:
                    ChangeSpinnerImage(imgSpTourType, e.Position);
                    break;
                case Resource.Id.drawer_sp_country:
                    ChangeSpinnerImage(imgSpCountry, e.Position);
                    break;
                case Resource.Id.drawer_sp_region:
                    ChangeSpinnerImage(imgSpRegion, e.Position);
                    break;
                case Resource.Id.drawer_sp_duration:
                    ChangeSpinnerImage(imgSpDuration, e.Position);
                    break;
                case Resource.Id.drawer_sp_transport:
                    ChangeSpinnerImage(imgSpTransport, e.Position);
                    break;
                case Resource.Id.drawer_sp_company:
                    ChangeSpinnerImage(imgSpCompany, e.Position);
                    break;
                case Resource.Id.drawer_sp_price:
                    ChangeSpinnerImage(imgSpPrice, e.Position);
                    break;
            }
        }

        /// <summary>
        /// Position 0 is the title entry, so it shows the drop-down arrow; any real choice shows
        /// the delete icon, which the icon's click handler uses to reset the spinner.
        /// </summary>
        void ChangeSpinnerImage(ImageView img,int position)
        {
            if(position == 0)
            {
                img.SetImageResource(Resource.Drawable.filter_arrowdown);
            }
            else
            {
                img.SetImageResource(Resource.Drawable.filter_delete);
            }
        }

        /// <summary>
        /// Empties the search text and returns every spinner to its title entry; each
        /// SetSelection(0) also restores that spinner's arrow icon through ItemSelected.
        /// </summary>
        public void ClearFilter()
        {
            _filter.Text = "";
            _spTourType.SetSelection(0);
            _spCountry.SetSelection(0);
            _spRegion.SetSelection(0);
            _spDuration.SetSelection(0);
            _spTransport.SetSelection(0);
            _spCompany.SetSelection(0);
            _spPrice.SetSelection(0);

        }

        /// <summary>
        /// If no view has focus, nothing happens. Otherwise focus is cleared and the keyboard is
        /// hidden through that view's window token.
        /// </summary>
        private void HideKeyboard()
        {
            var view = this.CurrentFocus;

            if (view != null)
            {
                view.ClearFocus();
                imm.HideSoftInputFromWindow(view.WindowToken, 0);
            }
        }

        /// <summary>
        /// Jumps without animation; the pager still reports the change through OnPageSelected.
        /// </summary>
        private void ChangePage(int position)
        {
            pager.SetCurrentItem(position, false);
        }

        /// <summary>
        /// Closes the drawer if it is showing, passes the current filter to the tours page, and
        /// then dismisses the keyboard.
        /// </summary>
        private void SearchClicked(object sender, System.EventArgs e)
        {
            if (_drawerLayout.IsDrawerVisible((int)GravityFlags.End))
            {
                _drawerLayout.CloseDrawer((int)GravityFlags.End);
            }
            (adapter.GetItem((int)Fragments.ToursFragment) as ToursFragment).GenerateData(ConvertUIToModel());
            HideKeyboard();
        }

        /// <summary>
        /// Maps each spinner's selected text back to a code by matching names in the view model's
        /// lists, and takes the first match. When the title entry is selected, no name matches,
        /// FirstOrDefault returns 0, and the field becomes null. For example, if the region spinner
        /// still shows its title, Region is null. If two entries share a name, the first code wins.
        /// Country is passed through without the 0-to-null step.
        /// </summary>
        private SelectedFilterModel ConvertUIToModel()
        {
            var tourtype = _viewModel.Model.Categories.Where(x => x.Name == _spTourType.SelectedItem.ToString()).Select(x => x.Code).FirstOrDefault();
            var agency = _viewModel.Model.Companies.Where(x => x.Name == _spCompany.SelectedItem.ToString()).Select(x => x.Code).FirstOrDefault();
            var country = _viewModel.Model.Countries.Where(x => x.Name == _spCountry.SelectedItem.ToString()).Select(x => x.Code).FirstOrDefault();
            var duration = _viewModel.Model.Durations.Where(x => x.Name == _spDuration.SelectedItem.ToString()).Select(x => x.Code).FirstOrDefault();
            var price = _viewModel.Model.Prices.Where(x => x.Name == _spPrice.SelectedItem.ToString()).Select(x => x.Code).FirstOrDefault();
            var region = _viewModel.Model.Regions.Where(x => x.Name == _spRegion.SelectedItem.ToString()).Select(x => x.Code).FirstOrDefault();
            var text = _filter.Text;
            var transport = _viewModel.Model.Transports.Where(x => x.Name == _spTransport.SelectedItem.ToString()).Select(x => x.Code).FirstOrDefault();
            return new SelectedFilterModel
            {
                Category = tourtype == 0 ? null : (int?)tourtype,
                Company = agency == 0 ? null : (int?)agency,
                Country = country,
                Duration = duration == 0 ? null : (int?)duration,
                Price = price == 0 ? null : (int?)price,
                Region = region == 0 ? null : (int?)region,
                SearchQuery = text,
                Transport = transport == 0 ? null : (int?)transport
            };
        }
        #endregion

        #region On Scroll Functions

        /// <summary>
        /// Scroll state changes need no handling; only selection and the settled position matter.
        /// </summary>
        public void OnPageScrollStateChanged(int state) { }
        /// <summary>
        /// When the pager rests exactly on page 0, with no offset in fraction or pixels, the tours
        /// icon set is applied, the same one OnPageSelected uses for that page.
        /// </summary>
        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            if (position == (int)Fragments.ToursFragment && positionOffset == 0 && positionOffsetPixels == 0)
            {
                tab1.SetImageResource(Resource.Drawable.home);
                tab2.SetImageResource(Resource.Drawable.closeup);
                tab3.SetImageResource(Resource.Drawable.my_list);
                tab4.SetImageResource(Resource.Drawable.settings_icon);
            }
        }
        InputMethodManager imm;
        /// <summary>
        /// Highlights the tab of the selected page. The filter button and drawer are usable only on
        /// the tours page; on every other page the button is hidden and the drawer is locked
        /// closed.
        /// </summary>
        public void OnPageSelected(int position)
        {
            switch (position)
            {
                case (int)Fragments.ToursFragment:
                    btnDrawer.Visibility = ViewStates.Visible;
                    _drawerLayout.SetDrawerLockMode(DrawerLayout.LockModeUnlocked);
                    tab1.SetImageResource(Resource.Drawable.home);
                    tab2.SetImageResource(Resource.Drawable.closeup);
                    tab3.SetImageResource(Resource.Drawable.my_list);
                    tab4.SetImageResource(Resource.Drawable.settings_icon);
                    break;
                case (int)Fragments.FavoritesFragment:
                    btnDrawer.Visibility = ViewStates.Invisible;
                    _drawerLayout.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed);
                    tab1.SetImageResource(Resource.Drawable.home_no_activ);
                    tab2.SetImageResource(Resource.Drawable.closeup_activ);
                    tab3.SetImageResource(Resource.Drawable.my_list);
                    tab4.SetImageResource(Resource.Drawable.settings_icon);
                    break;
                case (int)Fragments.NewsFragment:
                    btnDrawer.Visibility = ViewStates.Invisible;
                    _drawerLayout.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed);
                    tab1.SetImageResource(Resource.Drawable.home_no_activ);
                    tab2.SetImageResource(Resource.Drawable.closeup);
                    tab3.SetImageResource(Resource.Drawable.my_list_activ);
                    tab4.SetImageResource(Resource.Drawable.settings_icon);
                    break;
                case (int)Fragments.SettingsFragment:
                    btnDrawer.Visibility = ViewStates.Invisible;
                    _drawerLayout.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed);
                    tab1.SetImageResource(Resource.Drawable.home_no_activ);
                    tab2.SetImageResource(Resource.Drawable.closeup);
                    tab3.SetImageResource(Resource.Drawable.my_list);
                    tab4.SetImageResource(Resource.Drawable.settings_activ);
                    break;
            }
        }
        #endregion

    }
}
