/*
 * A dialog that shows a map marker's title, a caller-supplied description and a horizontal image
 * gallery. The data-taking constructor stores the marker as JSON and the description as a string
 * in Arguments. OnCreateView always reads them back from there, so an instance made again through
 * the empty constructor shows the same content. OnResume sizes the window to its content, makes it
 * transparent and dims what lies behind it. Closing the dialog raises DismissEvent.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using EvriMex.Core.Models.BusinessModels;
using EvriMex.Droid.Adapters;
using EvriMex.Droid.CustomWidgets;
using Newtonsoft.Json;
using WindowManagerFlags = Android.Views.WindowManagerFlags;

namespace EvriMex.Droid.Fragments
{
    public class MarkerInfoWindowFragment : Android.Support.V4.App.DialogFragment
    {
        public event EventHandler DismissEvent;
        ObjectInfo _marker;
        string _markerDescription;
        /// <summary>
        /// Used when the system makes the fragment again; the fields are filled from Arguments in
        /// OnCreateView.
        /// </summary>
        public MarkerInfoWindowFragment()
        {
        }

        public MarkerInfoWindowFragment(ObjectInfo marker, string description)
        {
            _marker = marker;
            _markerDescription = description;
            // The system hands the Arguments to the fragment that it makes again on restore.
            Arguments = new Bundle();
            Arguments.PutString("marker", JsonConvert.SerializeObject(marker));
            Arguments.PutString("description", description);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Read from Arguments on every call, even when the data constructor has already set
            // the fields, so both paths follow the same route.
            _marker = JsonConvert.DeserializeObject<ObjectInfo>(Arguments.GetString("marker"));
            _markerDescription = Arguments.GetString("description");
            // The no-title feature is requested before the layout is inflated into the dialog.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            View view = inflater.Inflate(Resource.Layout.PointOnMap, container, true);
            CustomRecyclerView imageGallery = view.FindViewById<CustomRecyclerView>(Resource.Id.imageRecyclerImages);
            var llm = new LinearLayoutManager(Activity, LinearLayoutManager.Horizontal, false);
            imageGallery.SetLayoutManager(llm);
            // Two parallel lists are built from the same Images: thumbnail URLs and mobile URLs at
            // matching indexes.
            var mAdapter = new ImagesRecyclerAdapter(_marker.Images.Select(x => x.ThumbUrl).ToList(), _marker.Images.Select(x => x.MobileUrl).ToList(), Activity);
            imageGallery.SetAdapter(mAdapter);
            TextView title = view.FindViewById<TextView>(Resource.Id.TitleTextView);
            title.Text = _marker.Title;

            TextView description = view.FindViewById<TextView>(Resource.Id.DescriptionTextView);
            description.Text = _markerDescription;

            TextView close = view.FindViewById<TextView>(Resource.Id.closeMarker);
            // Dismiss ends in OnDismiss, which raises DismissEvent.
            close.Click += (sender, e) => Dismiss();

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
            SetStyle(StyleNoFrame, Android.Resource.Style.ThemeNoTitleBarFullscreen);
            base.OnResume();
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            // signal to parent activity that the dialog has been closed
            if (DismissEvent != null)
                DismissEvent(null, null);
            base.OnDismiss(dialog);
        }
    }
}
