/*
 * A dialog for rating a tour with stars, a name and an optional comment. The tour id travels in
 * Arguments, so an instance made again through the empty constructor still knows it. Submitting
 * checks the input, builds a Rate and hands it to the host TourDetailsActivity's RateTour, then
 * closes. OnResume sizes the window to its content, makes it transparent and half-dims what lies
 * behind it.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.Graphics.Drawable;
using Android.Views;
using Android.Widget;
using EvriMex.Core.Models.BusinessModels;
using EvriMex.Core.ViewModels;
using EvriMex.Droid.Activities;
using WindowManagerFlags = Android.Views.WindowManagerFlags;

namespace EvriMex.Droid.Fragments
{
    public class RateFragment : Android.Support.V4.App.DialogFragment
    {
        int _tourId;
        /// <summary>
        /// Reads the host TourDetailsActivity's view model on each access, so it only resolves
        /// while the fragment is attached to that activity.
        /// </summary>
        TourDetailsViewModel ViewModel
        {
            get
            {
                return (Activity as TourDetailsActivity)._viewModel;
            }
        }
        public RateFragment()
        {
        }

        public RateFragment(int tourId)
        {
            _tourId = tourId;
            // The system hands the Arguments to the fragment that it makes again on restore.
            Arguments = new Bundle();
            Arguments.PutInt("tourId", tourId);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Read back from Arguments; a bundle with no "tourId" key gives 0.
            _tourId = Arguments.GetInt("tourId");
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            View view = inflater.Inflate(Resource.Layout.RateFragmentView, container, true);
            TextView close = view.FindViewById<TextView>(Resource.Id.closeRateView);
            close.Click += (sender, e) => Dismiss();

            RatingBar rating = view.FindViewById<RatingBar>(Resource.Id.tourRating);

            // The whole layered star drawable is tinted pale. The layer at index 2 then gets a
            // stronger yellow filter drawn over it.
            LayerDrawable stars = (LayerDrawable)rating.ProgressDrawable;
            DrawableCompat.SetTint(stars, Android.Graphics.Color.ParseColor("#f2e8c8"));
            stars.GetDrawable(2).SetColorFilter(Android.Graphics.Color.ParseColor("#ffe050"), PorterDuff.Mode.SrcAtop);

            EditText txtName = view.FindViewById<EditText>(Resource.Id.txtName);
            EditText txtComment = view.FindViewById<EditText>(Resource.Id.txtComment);

            Button btnRate = view.FindViewById<Button>(Resource.Id.btnRate);
            btnRate.Click += (sender, e) =>
            {
                // Zero stars ignore the tap without a message, and the dialog stays open.
                if (rating.Rating < 1)
                    return;
                // A name is required; the comment may be empty.
                if (string.IsNullOrEmpty(txtName.Text))
                {
                    Toast.MakeText(Activity, Resource.String.comment_validation, ToastLength.Short).Show();
                    return;
                }
                // The Rating value is the bar's float star count.
                var rate = new Rate { TourId = _tourId, Comment = txtComment.Text, Name = txtName.Text, Rating = rating.Rating };

                (Activity as TourDetailsActivity).RateTour(rate);

                // The dialog closes right after the rating is handed to the activity.
                Dismiss();
            };
            return view;
        }

        public override void OnResume()
        {
            int width = ViewGroup.LayoutParams.WrapContent;
            int height = ViewGroup.LayoutParams.WrapContent;

            Dialog.Window.SetLayout(width, height);
            Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            Dialog.Window.AddFlags(WindowManagerFlags.DimBehind);
            Dialog.Window.SetDimAmount(0.5f);
            SetStyle(StyleNoFrame, Android.Resource.Style.Theme);
            base.OnResume();
        }
    }
}
