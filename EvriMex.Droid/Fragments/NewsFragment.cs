/*
 * Shows a news list with pull-to-refresh and pages loaded on scroll. It fetches data only the
 * first time it becomes visible to the user; after that, only a pull-to-refresh reloads it.
 * GenerateData resets paging to page one, fetches on a worker task and installs a new NewsAdapter
 * on the UI thread. OnScroll raises the view model's PageIndex near the end of the loaded rows and
 * starts LoadMoreData, which refreshes the adapter or rolls the index back. OnScroll does nothing
 * until the first load has been requested.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using EvriMex.Core.Models.BusinessModels;
using EvriMex.Core.ViewModels;
using EvriMex.Droid.Adapters;
using Android.Content;
using EvriMex.Droid.Activities;
using Android.Widget;
using Android.Runtime;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Graphics;

namespace EvriMex.Droid.Fragments
{
    public class NewsFragment : BaseFragment, AbsListView.IOnScrollListener
    {
        NewsAdapter _adapter;
        ListView _listView;
        SwipeRefreshLayout _refresher;
        NewsListViewModel _viewModel;
        ProgressBar _loadMoreProgressBar;
        /// <summary>
        /// Stays true until the first visibility triggers GenerateData. While it is true, OnScroll
        /// starts no page loads.
        /// </summary>
        bool _firstRun = true;
        readonly object Lock = new object();
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.FragmentList, null);
            using (var scope = App.Container.BeginLifetimeScope())
            {
                // Resolved inside a short Autofac lifetime scope and kept in the field after that
                // scope ends.
                _viewModel = scope.Resolve<NewsListViewModel>();
            }

            _listView = view.FindViewById<ListView>(Resource.Id.listView);
            _listView.SetOnScrollListener(this);
            _listView.ItemClick += NewsClicked;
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

        private void NewsClicked(object sender, AdapterView.ItemClickEventArgs e)
        {
            Intent newsDetailsActivityIntent = new Intent(Activity, typeof(NewsDetailsActivity));
            // The adapter's item id for the clicked row is passed, narrowed to int, as the
            // "newsId" extra.
            int newsId = (int)_adapter.GetItemId(e.Position);
            newsDetailsActivityIntent.PutExtra("newsId", newsId);
            StartActivity(newsDetailsActivityIntent);
            Activity.OverridePendingTransition(0, 0);
        }

        public void GenerateData()
        {
            // Resets paging so that OnScroll's threshold, rowCount * PageIndex, starts again from
            // page one.
            _viewModel.PageIndex = 1;
            bool success = false;
            // Post queues the spinner start on the view's thread.
            _refresher.Post(() =>
            {
                _refresher.Refreshing = true;
            });
            // The fetch runs off the UI thread, and every view change goes back through
            // RunOnUiThread.
            Task.Run(() =>
            {
                try
                {
                    success = _viewModel.GetNewsList();
                    Activity.RunOnUiThread(() =>
                    {
                        _refresher.Refreshing = false;
                        _loadMoreProgressBar.Visibility = ViewStates.Gone;
                        if (success)
                        {
                            _adapter = new NewsAdapter(_viewModel.Model, Activity);
                            _listView.Adapter = _adapter;
                        }
                        else
                        {
                            // A false result keeps the current adapter and its rows, and shows the
                            // internet error toast.
                            Toast.MakeText(Activity, Resource.String.internetError, ToastLength.Short).Show();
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
                base.UserVisibleHint = value;
                if (value)
                {
                    // Later visibility changes do not reload; pull-to-refresh calls GenerateData
                    // directly.
                    if (_firstRun)
                    {
                        GenerateData();
                        // GenerateData only starts the task, so this flag turns false before the
                        // first fetch has finished.
                        _firstRun = false;
                    }
                    (Activity as MainActivity).CurrentFragment = (int)MainActivity.Fragments.NewsFragment;
                }
            }
        }

        private void LoadMoreData()
        {
            // Called from a worker task; UI work goes through RunOnUiThread. A failed page sets the
            // page index back, so that a scroll asks for it again.
            List<NewsModel> data = null;
            try
            {
                // A null result and an exception both leave data null, so both take the rollback
                // branch. After an exception the toast shows the internet error text; otherwise it
                // shows the view model's own DisplayMessage.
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
                // Example: with rowCount 10 and PageIndex 2, the load starts once the first
                // visible index plus the visible count reaches 20. PageIndex then becomes 3, so
                // the next request waits until 30.
                if (firstVisibleItem + visibleItemCount >= _viewModel.rowCount * _viewModel.PageIndex && _viewModel != null && _loadMoreProgressBar != null && !_firstRun)
                {
                    _loadMoreProgressBar.Visibility = ViewStates.Visible;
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
