/*
 * Shows the user's favourite tours in a pull-to-refresh list that loads further pages as the user
 * scrolls. Each time the page becomes visible to the user, it marks itself as the host
 * MainActivity's current page and reloads from page one through GenerateData. GenerateData fetches
 * on a worker task and swaps in a new ToursListAdapter on the UI thread. When the user scrolls to
 * the end of the loaded rows, OnScroll raises the view model's PageIndex and starts LoadMoreData,
 * which either refreshes the adapter or rolls the index back. Both paths use the view model and
 * views set up in OnCreateView.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Support.V4.Widget;
using Android.Widget;
using Autofac;
using EvriMex.Core.Models.BusinessModels;
using EvriMex.Core.ViewModels;
using EvriMex.Droid.Adapters;
using Android.Content;
using EvriMex.Droid.Activities;
using Android.Views;
using Android.Runtime;
using Android.OS;
using Android.Graphics;

namespace EvriMex.Droid.Fragments
{
    public class FavoritesFragment : BaseFragment, AbsListView.IOnScrollListener
    {
        /// <summary>
        /// Held while OnScroll tests and raises PageIndex, so that test and increment happen as one
        /// step.
        /// </summary>
        readonly object Lock = new object();
        ToursListAdapter _adapter;
        ListView _listView;
        SwipeRefreshLayout _refresher;
        FavouriteToursViewModel _viewModel;
        ProgressBar _loadMoreProgressBar;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.FragmentList, null);
            // The view model is resolved inside a short Autofac lifetime scope and kept in the
            // field after that scope ends.
            using (var scope = App.Container.BeginLifetimeScope())
            {
                _viewModel = scope.Resolve<FavouriteToursViewModel>();
            }

            _listView = view.FindViewById<ListView>(Resource.Id.listView);
            // The fragment is its own scroll listener, and OnScroll drives paged loading.
            _listView.SetOnScrollListener(this);
            _listView.ItemClick += TourClicked;
            _refresher = view.FindViewById<SwipeRefreshLayout>(Resource.Id.refresher);
            _refresher.SetBackgroundColor(Color.ParseColor("#e2e3e3"));
            _refresher.Refresh += OnRefresh;
            _loadMoreProgressBar = view.FindViewById<ProgressBar>(Resource.Id.loadMoreProgressbarList);
            _loadMoreProgressBar.Visibility = ViewStates.Gone;
            return view;
        }

        protected override void LanguageChanged()
        {
            ChangeFonts();
        }

        private void ChangeFonts()
        {
            if (_adapter != null)
            {
                _adapter.LanguageChanged = true;
            }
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
                // Only a change to visible starts a reload. Favourites are fetched again from page
                // one on every such change, not only the first.
                if (value)
                {
                    (Activity as MainActivity).CurrentFragment = (int)MainActivity.Fragments.FavoritesFragment;
                    // This catch only covers failures raised before GenerateData hands off to its
                    // task. Failures inside the task are handled there.
                    try
                    {
                        GenerateData();
                    }
                    catch
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            _refresher.Refreshing = false;
                            Toast.MakeText(Activity, Resource.String.internetError, ToastLength.Short).Show();
                        });
                    }
                }
            }
        }

        public void GenerateData()
        {
            // Resets paging so that OnScroll's threshold, rowCount * PageIndex, starts again from
            // the first page.
            _viewModel.PageIndex = 1;
            // The worker sets this captured flag, and the UI callback reads it afterwards.
            var success = false;
            // Post queues the spinner start on the view's thread.
            _refresher.Post(() =>
            {
                _refresher.Refreshing = true;
            });
            Task.Run(() =>
            {
                try
                {
                    success = _viewModel.GetFavouriteToursList();
                    Activity.RunOnUiThread(() =>
                    {
                        _refresher.Refreshing = false;
                        _loadMoreProgressBar.Visibility = ViewStates.Gone;
                        if (success)
                        {
                            // A new adapter is built over the view model's Model on each
                            // successful reload. ChangeFonts, TourClicked and LoadMoreData work on
                            // whichever adapter was set last.
                            _adapter = new ToursListAdapter(_viewModel.Model, Activity);
                            _listView.Adapter = _adapter;
                        }
                        else
                        {
                            // No favourites are stored (or none came back): the old rows go.
                            _listView.Adapter = null;
                        }
                    });
                }
                catch (Exception)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        _refresher.Refreshing = false;
                        Toast.MakeText(Activity, Resource.String.internetError, ToastLength.Short).Show();
                    });
                }
            });
        }

        private void OnRefresh(object sender, EventArgs e)
        {
            GenerateData();
        }

        private void TourClicked(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The spinner shows while the details activity opens; OnPause turns it off again.
            _refresher.Refreshing = true;
            Intent tourDetailsActivityIntent = new Intent(Activity, typeof(TourDetailsActivity));
            // The adapter's item id for the clicked row becomes the tour id, narrowed to int, and
            // is passed as the "tourId" extra.
            int tourId = (int)_adapter.GetItemId(e.Position);
            tourDetailsActivityIntent.PutExtra("tourId", tourId);
            StartActivity(tourDetailsActivityIntent);
            // Zero for both animations switches off the activity transition.
            Activity.OverridePendingTransition(0, 0);
        }

        public override void OnPause()
        {
            if (_refresher != null)
            {
                // Clears a spinner left running, for example by TourClicked.
                _refresher.Refreshing = false;
            }
            base.OnPause();
        }

        private void LoadMoreData()
        {
            // Runs on a worker thread; only the UI updates are marshalled back. A failed page sets
            // the page index back, so that a scroll asks for it again.
            List<TourModel> data = null;
            try
            {
                // A null result and an exception both leave data null, so both take the rollback
                // branch below. After an exception the toast shows the internet error text; after
                // a null result it shows whatever DisplayMessage the view model holds.
                data = _viewModel.LoadMore();
            }
            catch (Exception)
            {
                _viewModel.DisplayMessage = Resources.GetString(Resource.String.internetError);
            }
            Activity.RunOnUiThread(() =>
            {
                _refresher.Refreshing = false;
                _loadMoreProgressBar.Visibility = ViewStates.Gone;
                if (data != null)
                {
                    // Refreshes the existing adapter instead of building a new one.
                    _adapter.UpdateDataSet();
                }
                else
                {
                    _viewModel.PageIndex--;
                    Toast.MakeText(Activity, _viewModel.DisplayMessage, ToastLength.Short).Show();
                }
            });
        }

        public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
        {
            lock (Lock)
            {
                // Example: with rowCount 10 and PageIndex 1, five rows visible from index 6 give
                // 11 ≥ 10, so page 2 is requested. The threshold then becomes 20, and later scroll
                // callbacks do not ask again until the last visible position reaches 20.
                if (firstVisibleItem + visibleItemCount >= _viewModel.rowCount * _viewModel.PageIndex && _viewModel != null)
                {
                    _loadMoreProgressBar.Visibility = ViewStates.Visible;
                    // PageIndex is raised before the task starts, so later scroll events already
                    // see the higher threshold.
                    _viewModel.PageIndex++;
                    Task.Run(() =>
                    {
                        LoadMoreData();
                    });
                }
            }
        }

        /// <summary>
        /// Scroll state is not used; the interface requires this method.
        /// </summary>
        public void OnScrollStateChanged(AbsListView view, ScrollState scrollState)
        {
        }
    }
}
