/*
 * Shows one news item fetched by its id. OnCreate inflates the layout, takes a
 * NewsDetailsViewModel from the app's container, reads the "newsId" extra, wires the back button
 * and starts GenerateData. GenerateData calls the view model's blocking GetNewsDetails on a pool
 * thread, then returns to the UI thread to fill the views through ShowNews or to show an error
 * toast. ShowNews reads the view model's Model, which must already be loaded; the picture arrives
 * later through LoadFromUrl.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Autofac;
using System;
using System.Threading.Tasks;
using EvriMex.Core.ViewModels;
using EvriMex.Droid.Helpers;

namespace EvriMex.Droid.Activities
{
    /// <summary>
    /// One news item: title, date, text and picture.
    /// </summary>
    [Activity(Label = "NewsDetailsActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class NewsDetailsActivity : Activity
    {
        private NewsDetailsViewModel _viewModel;
        /// <summary>
        /// -1 when the intent carries no "newsId" extra; that value still goes to GetNewsDetails
        /// unchanged.
        /// </summary>
        private int _newsId;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.NewsDetailsView);

            // The view model is kept in a field for the activity's life, although the scope that
            // resolved it ends at the close of this block.
            using (var scope = App.Container.BeginLifetimeScope())
            {
                _viewModel = scope.Resolve<NewsDetailsViewModel>();
            }

            _newsId = Intent.GetIntExtra("newsId", -1);
            FindViewById<ImageButton>(Resource.Id.backButton).Click += (sender, e) => Finish();
            GenerateData();
        }

        private void GenerateData()
        {
            // GetNewsDetails returns its result synchronously, so it runs on a pool thread to keep
            // the UI thread free; every view change below goes back through RunOnUiThread.
            Task.Run(() =>
            {
                try
                {
                    var successful = _viewModel.GetNewsDetails(_newsId);
                    RunOnUiThread(() =>
                    {
                        if (successful)
                        {
                            ShowNews();
                        }
                        else
                        {
                            // The view model sets no message on failure, so the app's own is shown.
                            Toast.MakeText(this, Resource.String.message_error_occured, ToastLength.Short).Show();
                        }
                    });
                }
                catch (Exception)
                {
                    // Only exceptions from GetNewsDetails land here. The callbacks posted with
                    // RunOnUiThread run later on the UI thread, so an exception inside ShowNews is
                    // not caught by this try.
                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, Resource.String.message_error_occured, ToastLength.Short).Show();
                    });
                }
            });
        }

        private void ShowNews()
        {
            var news = _viewModel.Model;
            FindViewById<TextView>(Resource.Id.newsDetailsTitle).Text = news.Title;
            FindViewById<TextView>(Resource.Id.newsDetailsDate).Text = news.Date;
            FindViewById<TextView>(Resource.Id.newsDetailsText).Text = news.Text;
            // The address is plain concatenation, so Pic is taken as a path relative to
            // APIImageUrl. The download runs asynchronously and leaves the image view unchanged if
            // it fails.
            FindViewById<ImageView>(Resource.Id.newsDetailsImage).LoadFromUrl(EvriMex.Core.Helpers.Constants.APIImageUrl + news.Pic);
        }
    }
}
