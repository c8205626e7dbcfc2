/*
 * A dialog showing an ObjectInfo's title, its own description and a horizontal image gallery. The
 * gallery is hidden when there are no images. The constructor stores the object as JSON under the
 * "marker" key in Arguments. OnCreateView always deserializes it from there, so an instance made
 * again through the empty constructor shows the same content. Building the view is timed with a
 * Stopwatch and logged at debug level. OnResume sizes the window to its content, makes it
 * transparent and half-dims what lies behind it. Closing the dialog raises DismissEvent.
 */
using System;
using System.Diagnostics;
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
    public class PolyLineInfoWindowFragment : Android.Support.V4.App.DialogFragment
    {
        public event EventHandler DismissEvent;
        ObjectInfo _objectInfo;
        /// <summary>
        /// Used when the system makes the fragment again; _objectInfo is filled from Arguments in
        /// OnCreateView.
        /// </summary>
        public PolyLineInfoWindowFragment()
        {
        }
        public PolyLineInfoWindowFragment(ObjectInfo objectInfo)
        {
            _objectInfo = objectInfo;
            // The system hands the Arguments to the fragment that it makes again on restore.
            Arguments = new Bundle();
            Arguments.PutString("marker", JsonConvert.SerializeObject(objectInfo));
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Always read from Arguments, so the constructed path and the restored path behave the
            // same.
            _objectInfo = JsonConvert.DeserializeObject<ObjectInfo>(Arguments.GetString("marker"));
            // The two debug lines log the elapsed milliseconds at the start, where it is near
            // zero, and after the view is built.
            var w = new Stopwatch();
            w.Start();

            Android.Util.Log.Debug("Fragment", $"Start Time - {w.ElapsedMilliseconds}");

            // The no-title feature is requested before the layout is inflated into the dialog.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            View view = inflater.Inflate(Resource.Layout.PointOnMap, container, true);
            CustomRecyclerView imageGallery = view.FindViewById<CustomRecyclerView>(Resource.Id.imageRecyclerImages);
            var llm = new LinearLayoutManager(Activity, LinearLayoutManager.Horizontal, false);
            imageGallery.SetLayoutManager(llm);
            // A null list and an empty list both hide the gallery. An adapter is set only when
            // there is at least one image, with thumbnail URLs and mobile URLs in parallel lists
            // at matching indexes.
            if (_objectInfo.Images != null)
            {
                if (_objectInfo.Images.Count > 0)
                {
                    var mAdapter = new ImagesRecyclerAdapter(_objectInfo.Images.Select(x => x.ThumbUrl).ToList(), _objectInfo.Images.Select(x => x.MobileUrl).ToList(), Activity);

                    imageGallery.SetAdapter(mAdapter);
                }
                else
                {
                    imageGallery.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                imageGallery.Visibility = ViewStates.Gone;
            }
                TextView title = view.FindViewById<TextView>(Resource.Id.TitleTextView);
            title.Text = _objectInfo.Title;

            TextView description = view.FindViewById<TextView>(Resource.Id.DescriptionTextView);
            // The description comes from the object itself, not from a separate argument.
            description.Text = _objectInfo.Description;

            TextView close = view.FindViewById<TextView>(Resource.Id.closeMarker);
            // Dismiss ends in OnDismiss, which raises DismissEvent.
            close.Click += (sender, e) => Dismiss();

            Android.Util.Log.Debug("Fragment", $"End Time - {w.ElapsedMilliseconds}");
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
            // The dialog is given a frameless style with the platform's base Theme.
            SetStyle(StyleNoFrame, Android.Resource.Style.Theme);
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
