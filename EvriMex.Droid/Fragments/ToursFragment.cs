/*
 * Shows the tours list. On view creation it resolves a ToursListViewModel, wires up the list,
 * pull-to-refresh and clear-filter controls, and starts loading. Loads run as thread-pool tasks
 * that call MainActivity.GetFilterData and the view model's GetToursList or LoadMore, then post
 * back to the UI thread to rebuild or refresh the adapter and hide the spinners. Paging is driven
 * by OnScroll, which raises _viewModel.PageIndex when the visible rows reach rowCount * PageIndex.
 * _viewModel's PageIndex and Filter are shared between the UI thread and the workers.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Autofac;
using EvriMex.Droid.Activities;
using EvriMex.Droid.Adapters;
using EvriMex.Core.ViewModels;
using EvriMex.Core.Models.BusinessModels;

namespace EvriMex.Droid.Fragments
{
    public class ToursFragment : BaseFragment, AbsListView.IOnScrollListener
    {
        /// <summary>
        /// Serialises OnScroll's check and increment of PageIndex. GenerateData and LoadMoreData
        /// change PageIndex without taking this lock.
        /// </summary>
        private readonly object Lock = new object();
        private ToursListAdapter _adapter;
        private ListView _listView;
        private SwipeRefreshLayout _refresher;
        private ToursListViewModel _viewModel;
        private ProgressBar _loadMoreProgressBar;
        private LinearLayout _clearFilterLayout;
        private TextView _txtClearFilter;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            var v = inflater.Inflate(Resource.Layout.ToursListFragment, null);

            // The scope is disposed right after resolving, and the fragment keeps the resolved
            // view model.
            using (var scope = App.Container.BeginLifetimeScope())
            {
                _viewModel = scope.Resolve<ToursListViewModel>();
            }

            _clearFilterLayout = v.FindViewById<LinearLayout>(Resource.Id.ClearFilterLayout);
            // The click reloads with a null filter, which is GenerateData's default, and then
            // tells MainActivity to clear its filter. GenerateData only starts a task, so
            // ClearFilter runs before the reload finishes.
            _clearFilterLayout.Click += (o, e) =>
            {

                GenerateData();

                (Activity as MainActivity).ClearFilter();

            };

            _txtClearFilter = v.FindViewById<TextView>(Resource.Id.txtClearFilter);

            _listView = v.FindViewById<ListView>(Resource.Id.listView);
            // The fragment is its own scroll listener; OnScroll starts each next-page load.
            _listView.SetOnScrollListener(this);
            _listView.ItemClick += TourClicked;

            _refresher = v.FindViewById<SwipeRefreshLayout>(Resource.Id.refresher);
            _refresher.SetBackgroundColor(Color.ParseColor("#e2e3e3"));
            _refresher.Refresh += OnRefresh;



            _loadMoreProgressBar = v.FindViewById<ProgressBar>(Resource.Id.loadMoreProgressBar);
            // Hidden until OnScroll starts a page load; every load completion hides it again.
            _loadMoreProgressBar.Visibility = ViewStates.Gone;

            // Loading starts before the view is returned. UI updates are posted back through
            // Activity.RunOnUiThread.
            GetFragmentData();

            return v;
        }

        protected override void LanguageChanged()
        {
            ChangeFonts();
        }

        /// <summary>
        /// No redraw happens here; the current adapter is only flagged. If no adapter exists yet,
        /// nothing is recorded.
        /// </summary>
        private void ChangeFonts()
        {
            if (_adapter != null) _adapter.LanguageChanged = true;
        }

        /// <summary>
        /// Runs on a worker thread and loads the list only when GenerateFilterData returns true.
        /// Any exception from either step stops the spinner and shows an error toast on the UI
        /// thread.
        /// </summary>
        public void GetFragmentData()
        {
            Task.Run(() =>
            {
                try
                {
                    if (GenerateFilterData())
                    {
                        GenerateData();
                    }


                }
                catch (System.Exception)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        _refresher.Refreshing = false;
                        Toast.MakeText(Activity, Resource.String.message_error_occured, ToastLength.Short).Show();
                    });
                }
            });
        } //of getfragmentdata

        private bool GenerateFilterData()
        {

            // This runs off the UI thread, so the spinner is switched on through Post.
            _refresher.Post(() =>
            {
                _refresher.Refreshing = true;
            });

            // The result decides whether GetFragmentData goes on to load tours.
            return (Activity as MainActivity).GetFilterData();

        }

        /// <summary>
        /// Reloads from page 1 with the given filter, where null means unfiltered. PageIndex is
        /// reset before the task starts, so OnScroll's threshold drops back to one page of rows at
        /// once.
        /// </summary>
        public void GenerateData(SelectedFilterModel filter = null)
        {

            _viewModel.PageIndex = 1;
            var success = false;

            _refresher.Post(() =>
            {
                _refresher.Refreshing = true;
            });
            Task.Run(() =>
            {
                try
                {
                    // The filter is stored on the view model inside the task, so GetToursList uses
                    // it and OnRefresh can reuse it later.
                    _viewModel.Filter = filter;

                    success = _viewModel.GetToursList();

                    // success is written on the worker before this callback is posted, so the
                    // callback sees this request's result.
                    Activity.RunOnUiThread(() =>
                    {
                        _refresher.Refreshing = false;
                        _loadMoreProgressBar.Visibility = ViewStates.Gone;

                        if (success)
                        {
                            // Each successful load builds a new adapter over _viewModel.Model and
                            // replaces the previous one. Later UpdateDataSet calls act on this new
                            // adapter.
                            _adapter = new ToursListAdapter(_viewModel.Model, Activity);
                            _listView.Adapter = _adapter;



                            // The clear-filter bar is shown only when this load used a filter.
                            if (_viewModel.Filter != null)
                            {
                                _txtClearFilter.Text = Resources.GetString(Resource.String.clear_filter);
                                _clearFilterLayout.Visibility = ViewStates.Visible;
                            }
                            else
                            {
                                _clearFilterLayout.Visibility = ViewStates.Gone;
                            }

                        }
                        else
                        {
                            Toast.MakeText(Activity, Resource.String.message_error_occured, ToastLength.Short).Show();
                        }



                    });
                }
                catch (System.Exception)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        _refresher.Refreshing = false;
                        Toast.MakeText(Activity, Resource.String.message_error_occured, ToastLength.Short).Show();
                    });
                }
            });

        }//of generate data

        private void OnRefresh(object sender, System.EventArgs e)
        {
            // Pull-to-refresh keeps the current filter and restarts from page 1.
            GenerateData(_viewModel.Filter);
        }

        private void TourClicked(object sender, AdapterView.ItemClickEventArgs e)
        {
            _refresher.Refreshing = true;
            var intent = new Intent(Activity, typeof(TourDetailsActivity));
            // The adapter's item id is the tour id handed to TourDetailsActivity. The spinner
            // turned on above is turned off by OnPause when this fragment's host pauses.
            var tourId = (int)_adapter.GetItemId(e.Position);
            intent.PutExtra("tourId", tourId);
            StartActivity(intent);
            // Zero animation resources turn off the activity transition.
            Activity.OverridePendingTransition(0, 0);

        }

        public override void OnPause()
        {
            if (_refresher != null)
            {
                _refresher.Refreshing = false;
            }
            base.OnPause();
        }

        public override bool UserVisibleHint
        {
            get
            {
                return base.UserVisibleHint;
            }
            set
            {
                // When the hint becomes true with an attached activity, MainActivity records the
                // tours fragment as current. The cast expects the host to be a MainActivity.
                base.UserVisibleHint = value;
                if (value && Activity != null) //fragment is visible AND the activity is instantiated
                {
                    (Activity as MainActivity).CurrentFragment = (int)MainActivity.Fragments.ToursFragment;

                }
            }
        }

        /// <summary>
        /// Runs on a worker thread. A null result from LoadMore, or a failed request, means the page
        /// failed: the message is shown and the page index goes back, so that a scroll asks again.
        /// </summary>
        private void LoadMoreData()
        {
            List<TourModel> data = null;
            try
            {
                data = _viewModel.LoadMore();
            }
            catch (System.Exception)
            {
                // Storing the message here lets the toast below show it, while data stays null.
                _viewModel.DisplayMessage = Resources.GetString(Resource.String.message_error_occured);
            }


            Activity.RunOnUiThread(() =>
            {
                _refresher.Refreshing = false;
                _loadMoreProgressBar.Visibility = ViewStates.Gone;

                if (data != null)
                {
                    // The returned list is not passed on; the adapter refreshes itself through
                    // UpdateDataSet.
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
                // Example: with rowCount 10 and PageIndex 1, a first visible item of 5 plus 5
                // visible items reaches 10, so PageIndex becomes 2 and the next load waits for 20.
                // Raising PageIndex inside the lock before the task starts stops repeated scroll
                // callbacks at the same position from starting a second load.
                if ((firstVisibleItem + visibleItemCount >= (_viewModel.rowCount * _viewModel.PageIndex)) && (_viewModel != null))
                {
                    _loadMoreProgressBar.Visibility = ViewStates.Visible;
                    _viewModel.PageIndex++;
                    Task.Run(() => LoadMoreData());
                }
            }
        }//of onscroll
        /// <summary>
        /// Paging depends only on item positions, so scroll-state changes are ignored.
        /// </summary>
        public void OnScrollStateChanged(AbsListView view, Android.Widget.ScrollState scrollState)
        {
        }

    }
}
