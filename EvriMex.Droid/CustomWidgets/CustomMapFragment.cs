/*
 * A SupportMapFragment that nests its map view inside a TouchableWrapper supplied by the caller.
 * The map is hosted in the wrapper so that touches on it can be observed. View still gives back
 * the inner map view.
 */
using Android.Runtime;
using Android.Util;
using Android.Content;
using Android.Gms.Maps;
using Android.OS;
using Android.Views;
using Android.Gms.Maps.Model;
using Android.Widget;

namespace EvriMex.Droid.CustomWidgets
{
    [Register("customMapFragment")]
    public class CustomMapFragment : SupportMapFragment
    {
        /// <summary>
        /// This must be assigned before OnCreateView runs. If it is null, the map view is still
        /// created but OnCreateView returns null.
        /// </summary>
        public TouchableWrapper mTouchView;
        public View mOriginalContentView;

        public bool IsFullScreen
        {
            get;
            set;
        }

        public bool IsSatellite { get; set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            mOriginalContentView = base.OnCreateView(inflater, container, savedInstanceState);
            if (mTouchView != null)
            {
                mTouchView.AddView(mOriginalContentView);
            }
            // The wrapper, not the map view, becomes the fragment's root view.
            return mTouchView;
        }

        /// <summary>
        /// Callers reading View get the map content itself rather than the TouchableWrapper around
        /// it.
        /// </summary>
        public override View View
        {
            get
            {
                return mOriginalContentView;
            }

        }
    }
}
