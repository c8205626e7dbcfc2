/*
 * Shows the ratings for one tour, whose id comes in the intent's "tourId" extra, in a list with
 * swipe-to-refresh. OnCreate gets the view model, wires the back button and refresh gesture, turns
 * the spinner on and starts the first load. The first load and every swipe refresh go through
 * GenerateData, which calls GetTourRatings on a background task. It then returns to the UI thread
 * to stop the spinner and either bind the view model's Model to a new adapter or toast a message.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Widget;
using Autofac;
using System;
using System.Threading.Tasks;
using EvriMex.Core;
using EvriMex.Core.ViewModels;
using EvriMex.Droid.Adapters;

namespace EvriMex.Droid.Activities
{
    [Activity(Label = "RatingsActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class RatingsActivity : Activity
    {
        private ListView _listView;
        private RatingsAdapter _adapter;
        private SwipeRefreshLayout _refresher;
        private RatingsViewModel _viewModel;
        private int _tourId;

        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.RatingsListView);

            // The scope ends right after resolving, yet the view model stays in a field for the
            // activity's lifetime.
            using (var scope = App.Container.BeginLifetimeScope())
            {
                this._viewModel = scope.Resolve<RatingsViewModel>();
            }

            // A missing extra yields -1, which is passed unchanged to GetTourRatings.
            this._tourId = Intent.GetIntExtra("tourId", -1);
            FindViewById<ImageButton>(Resource.Id.balanceButton).Visibility = Android.Views.ViewStates.Invisible;

            var backButton = FindViewById<ImageButton>(Resource.Id.backButton);
            backButton.Visibility = Android.Views.ViewStates.Visible;
            backButton.Click += (sender, e) => this.Finish();

            this._listView = FindViewById<ListView>(Resource.Id.ratingsListView);

            this._refresher = FindViewById<SwipeRefreshLayout>(Resource.Id.refresher);
            this._refresher.SetBackgroundColor(Android.Graphics.Color.ParseColor("#e2e3e3"));
            this._refresher.Refresh += this.OnRefresh;

            // Posting defers the spinner until the view handles its message queue, after
            // OnCreate's current work.
            this._refresher.Post(() => {
                this._refresher.Refreshing = true;
            });
            GenerateData();
        }

        private void GenerateData() {
            // The ratings call runs on a pool thread, so all view changes must go through
            // RunOnUiThread.
            Task.Run(() => {
                try {
                    var successful = this._viewModel.GetTourRatings(this._tourId);
                    RunOnUiThread(() => {
                        this._refresher.Refreshing = false;
                        if (successful)
                        {
                            // Each successful load builds a new adapter that replaces the previous
                            // one.
                            this._adapter = new RatingsAdapter(this._viewModel.Model, this);
                            this._listView.Adapter = this._adapter;
                            this._adapter.NotifyDataSetChanged();
                        }
                        else
                        {
                            Toast.MakeText(this, _viewModel.DisplayMessage, ToastLength.Short).Show();
                        }
                    });
                }
                catch (Exception) {
                    RunOnUiThread(() => {
                        this._refresher.Refreshing = false;
                        Toast.MakeText(this, "Error Recieving Ratings", ToastLength.Short).Show();
                    });
                }
            });
        }

        private void OnRefresh(object sender, EventArgs e)
        {
            GenerateData();
        }
    }
}
