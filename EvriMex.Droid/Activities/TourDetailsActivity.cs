/*
 * Shows one tour and lets the user mark it as a favourite, rate it, list its ratings and tap the
 * items on its map. OnCreate wires the buttons, adds a CustomMapFragment to mapContainer and
 * starts GenerateData. GenerateData loads the tour on a pool thread, and on success ShowDetails
 * fills the views from the view model's Model. The first ShowDetails also asks for the map, and
 * OnMapReady then draws the lines and markers of Model.Map. While drawing, it records the map's
 * ids so that taps can be traced back to tour objects. Favourite and rating requests use the same
 * pattern of work on a pool thread followed by a UI-thread update, and a sent rating reloads the
 * details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Autofac;
using EvriMex.Core.ViewModels;
using EvriMex.Droid.Adapters;
using EvriMex.Droid.CustomWidgets;
using EvriMex.Droid.Fragments;
using EvriMex.Droid.Helpers;
using FilterItemModel = EvriMex.Core.Models.BusinessModels.FilterItemModel;
using Rate = EvriMex.Core.Models.BusinessModels.Rate;
using TourMarker = EvriMex.Core.Models.BusinessModels.Marker;

namespace EvriMex.Droid.Activities
{
    /// <summary>
    /// One tour: its data, its ratings and its map of lines and markers, with buttons to keep it
    /// as a favourite, rate it and list its ratings.
    /// </summary>
    [Activity(Label = "TourDetailsActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class TourDetailsActivity : FragmentActivity, IOnMapReadyCallback
    {
        /// <summary>
        /// Public because RateFragment reads it.
        /// </summary>
        public TourDetailsViewModel _viewModel;
        /// <summary>
        /// -1 when the intent has no "tourId" extra. The same value goes to GetTourDetails,
        /// AddToFavorites, RateFragment and the ratings screen.
        /// </summary>
        private int _tourId;
        private ImageButton _favoriteButton;
        private ListView _ratingsListView;
        private CustomMapFragment _mapFragment;
        /// <summary>
        /// Set by the first successful ShowDetails, so that GetMapAsync is called at most once per
        /// activity.
        /// </summary>
        private bool _mapRequested;
        /// <summary>
        /// Keyed by the string Id that the map gives each marker it adds. Filled in OnMapReady and
        /// read by ShowMarkerInfo.
        /// </summary>
        private readonly Dictionary<string, TourMarker> _markers = new Dictionary<string, TourMarker>();
        /// <summary>
        /// Maps a map polyline's Id to the LineId of the tour line it draws. ShowLineInfo uses it
        /// to find the line again in Model.Map.Lines.
        /// </summary>
        private readonly Dictionary<string, int> _lineIds = new Dictionary<string, int>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.TourDetailsView);

            using (var scope = App.Container.BeginLifetimeScope())
            {
                // Kept in the field after the scope below closes, and read by RateFragment as well
                // as by this activity.
                _viewModel = scope.Resolve<TourDetailsViewModel>();
            }

            _tourId = Intent.GetIntExtra("tourId", -1);
            FindViewById<ImageButton>(Resource.Id.backButton).Click += (sender, e) => Finish();

            // Shown once the details have loaded, since AddToFavorites needs the model.
            _favoriteButton = FindViewById<ImageButton>(Resource.Id.favoriteButton);
            _favoriteButton.Click += FavoriteClicked;

            FindViewById<Button>(Resource.Id.rateButton).Click += (sender, e) =>
            {
                new RateFragment(_tourId).Show(SupportFragmentManager, "rate");
            };
            FindViewById<Button>(Resource.Id.ratingsButton).Click += (sender, e) =>
            {
                var intent = new Intent(this, typeof(RatingsActivity));
                // The tour id is passed on under the same "tourId" key that this activity reads
                // its own id from.
                intent.PutExtra("tourId", _tourId);
                StartActivity(intent);
            };

            _ratingsListView = FindViewById<ListView>(Resource.Id.detailsRatingsListView);

            // The wrapper is given before the fragment makes its view, as CustomMapFragment needs.
            var wrapper = new TouchableWrapper(this);
            _mapFragment = new CustomMapFragment();
            _mapFragment.mTouchView = wrapper;
            // Commit is asynchronous, so the fragment is attached a little later. The map is
            // requested only from ShowDetails, after the data has loaded.
            SupportFragmentManager.BeginTransaction().Replace(Resource.Id.mapContainer, _mapFragment).Commit();

            GenerateData();
        }

        private void GenerateData()
        {
            Task.Run(() =>
            {
                try
                {
                    // Returns false on a failed load, in which case the view model's
                    // DisplayMessage is shown instead of the details.
                    var successful = _viewModel.GetTourDetails(_tourId);
                    RunOnUiThread(() =>
                    {
                        if (successful)
                        {
                            ShowDetails();
                        }
                        else
                        {
                            Toast.MakeText(this, _viewModel.DisplayMessage, ToastLength.Short).Show();
                        }
                    });
                }
                catch (Exception)
                {
                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, Resource.String.message_error_occured, ToastLength.Short).Show();
                    });
                }
            });
        }

        private void ShowDetails()
        {
            var tour = _viewModel.Model;
            FindViewById<TextView>(Resource.Id.detailsName).Text = tour.Name;
            // The cast is needed because RatingBar.Rating is a float.
            FindViewById<RatingBar>(Resource.Id.detailsRating).Rating = (float)tour.Rating;
            // Empty or null parts are dropped before joining. For example, country "Mexico" with
            // region "Yucatan" gives "Mexico, Yucatan", country "Mexico" with an empty region
            // gives "Mexico", and both empty give "".
            FindViewById<TextView>(Resource.Id.detailsLocation).Text = string.Join(", ", new[] { tour.CountryName, tour.RegionName }.Where(x => !string.IsNullOrEmpty(x)));
            ShowField(Resource.Id.detailsCompany, Resource.String.CompanyTitleMainActivity, tour.CompanyName);
            // A null category list becomes "", so the field then shows only its label and ": ".
            ShowField(Resource.Id.detailsCategories, Resource.String.CategoryTitleMainActivity, Names(tour.Categories));
            ShowField(Resource.Id.detailsTransports, Resource.String.TransportTitleMainActivity, Names(tour.Transports));
            ShowField(Resource.Id.detailsDuration, Resource.String.DurationtTitleMainActivity, tour.Duration.ToString());
            ShowField(Resource.Id.detailsLength, Resource.String.detail_length, tour.Length.ToString());
            ShowField(Resource.Id.detailsPrice, Resource.String.PriceTitleMainActivity, tour.Price.ToString());
            FindViewById<TextView>(Resource.Id.detailsDescription).Text = tour.Description;

            ShowFavorite(tour.IsFavorite);
            _favoriteButton.Visibility = ViewStates.Visible;

            _ratingsListView.Adapter = new RatingsAdapter(tour.Ratings, this);
            Utility.SetListViewHeightBasedOnChildren(_ratingsListView, _ratingsListView.GetY(), Resources.DisplayMetrics.HeightPixels);

            // The map is drawn once; a reload after rating keeps the lines and markers it has.
            if (!_mapRequested)
            {
                _mapRequested = true;
                // This activity is the callback, so OnMapReady runs once the map is ready. By then
                // Model is loaded, because this line is reached only after a successful load.
                _mapFragment.GetMapAsync(this);
            }
        }

        private void ShowField(int viewId, int labelId, string value)
        {
            // Label and value are joined with ": ". For example, a label string "Price" with value
            // "120" gives "Price: 120".
            FindViewById<TextView>(viewId).Text = Resources.GetString(labelId) + ": " + value;
        }

        private static string Names(List<FilterItemModel> items)
        {
            // Names are joined with ", ". For example, items named "Hiking" and "Culture" give
            // "Hiking, Culture", and a null list gives "".
            return items == null ? "" : string.Join(", ", items.Select(x => x.Name));
        }

        private void ShowFavorite(bool isFavorite)
        {
            _favoriteButton.SetImageResource(isFavorite ? Resource.Drawable.favorite_activ : Resource.Drawable.favorite);
        }

        private void FavoriteClicked(object sender, EventArgs e)
        {
            Task.Run(() =>
            {
                try
                {
                    // The icon is set from the state that AddToFavorites returns, not from the
                    // loaded model's IsFavorite.
                    var isFavorite = _viewModel.AddToFavorites(_tourId);
                    RunOnUiThread(() => ShowFavorite(isFavorite));
                }
                catch (Exception)
                {
                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, Resource.String.message_error_occured, ToastLength.Short).Show();
                    });
                }
            });
        }

        /// <summary>
        /// Called by RateFragment once the rating is valid; the details reload afterwards so that
        /// the new rating shows.
        /// </summary>
        public void RateTour(Rate rate)
        {
            Task.Run(() =>
            {
                try
                {
                    // A false result means the rating was not sent, and the view model's
                    // DisplayMessage explains why.
                    var sent = _viewModel.RateTour(rate);
                    RunOnUiThread(() =>
                    {
                        if (sent)
                        {
                            Toast.MakeText(this, Resource.String.rate_sent, ToastLength.Short).Show();
                            // Called on the UI thread, GenerateData starts its own pool-thread
                            // task. It reloads the rating and the ratings list but leaves the map
                            // alone, since _mapRequested is already set.
                            GenerateData();
                        }
                        else
                        {
                            Toast.MakeText(this, _viewModel.DisplayMessage, ToastLength.Short).Show();
                        }
                    });
                }
                catch (Exception)
                {
                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, Resource.String.message_error_occured, ToastLength.Short).Show();
                    });
                }
            });
        }

        public void OnMapReady(GoogleMap map)
        {
            // Reads the Model loaded before GetMapAsync was called. Coordinates are cast to double
            // because LatLng takes doubles.
            var tourMap = _viewModel.Model.Map;
            foreach (var line in tourMap.Lines)
            {
                var options = new PolylineOptions();
                foreach (var c in line.Coordinates)
                {
                    options.Add(new LatLng((double)c.Lat, (double)c.Lng));
                }
                // Google Maps polylines are not clickable by default. Without this call,
                // PolylineClick below would never fire for these lines.
                options.InvokeClickable(true);
                Polyline polyline = map.AddPolyline(options);
                // Id is a string assigned by the map. Recording it here is the only link from a
                // tapped polyline back to its tour line.
                _lineIds[polyline.Id] = line.LineId;
            }
            foreach (var m in tourMap.Markers)
            {
                Marker marker = map.AddMarker(new MarkerOptions().SetPosition(new LatLng((double)m.Lat, (double)m.Lng)).SetTitle(m.Title));
                _markers[marker.Id] = m;
            }
            // The handlers pass only the map's id. The tour object is then found through the
            // dictionaries filled above.
            map.MarkerClick += (sender, e) => ShowMarkerInfo(e.Marker.Id);
            map.PolylineClick += (sender, e) => ShowLineInfo(e.Polyline.Id);
        }

        private void ShowMarkerInfo(string markerId)
        {
            // Every marker this activity adds is registered in OnMapReady, so a tapped marker's id
            // is found here.
            var marker = _markers[markerId];
            new MarkerInfoWindowFragment(marker.ObjectInfo, marker.ObjectInfoDescription).Show(SupportFragmentManager, "marker");
        }

        private void ShowLineInfo(string polylineId)
        {
            // Lookup goes polyline Id to LineId, then to the first line of the current Model with
            // that LineId. For example, polyline "pl3" recorded with LineId 7 shows the ObjectInfo
            // of the first line whose LineId is 7.
            var line = _viewModel.Model.Map.Lines.First(x => x.LineId == _lineIds[polylineId]);
            new PolyLineInfoWindowFragment(line.ObjectInfo).Show(SupportFragmentManager, "line");
        }
    }
}
