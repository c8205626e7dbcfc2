// Stand-in for Google Maps (the support map fragment and its map): keeps markers and lines and raises their clicks when tapped.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    /// <summary>Its view is a MapView showing one GoogleMap, handed over by GetMapAsync.</summary>
    public class SupportMapFragment : Support.V4.App.Fragment
    {
        private readonly GoogleMap _map = new GoogleMap();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return new MapView(Activity, _map);
        }

        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            Looper.Enqueue(() => callback.OnMapReady(_map));
        }
    }

    internal sealed class MapView : View
    {
        internal MapView(Context context, GoogleMap map) : base(context)
        {
            Map = map;
        }

        internal GoogleMap Map { get; }
    }

    /// <summary>Keeps the markers and polylines added, and raises their clicks when the user taps them.</summary>
    public sealed class GoogleMap : Java.Lang.Object
    {
        internal readonly List<Model.Marker> Markers = new List<Model.Marker>();
        internal readonly List<Model.Polyline> Polylines = new List<Model.Polyline>();

        public event EventHandler<MarkerClickEventArgs> MarkerClick;

        public event EventHandler<PolylineClickEventArgs> PolylineClick;

        public Model.Marker AddMarker(Model.MarkerOptions options)
        {
            var marker = new Model.Marker("m" + Markers.Count, options);
            Markers.Add(marker);
            return marker;
        }

        public Model.Polyline AddPolyline(Model.PolylineOptions options)
        {
            var line = new Model.Polyline("pl" + Polylines.Count, options);
            Polylines.Add(line);
            return line;
        }

        /// <summary>
        /// Only raises MarkerClick; when no listener consumes the click, Google Maps also moves the
        /// camera to the marker and opens its info window.
        /// </summary>
        internal void TapMarker(int index)
        {
            MarkerClick?.Invoke(this, new MarkerClickEventArgs { Marker = Markers[index] });
        }

        /// <summary>Only a clickable line answers a tap.</summary>
        internal void TapLine(int index)
        {
            if (Polylines[index].Clickable)
            {
                PolylineClick?.Invoke(this, new PolylineClickEventArgs { Polyline = Polylines[index] });
            }
        }

        public class MarkerClickEventArgs : EventArgs
        {
            public Model.Marker Marker { get; internal set; }
        }

        public class PolylineClickEventArgs : EventArgs
        {
            public Model.Polyline Polyline { get; internal set; }
        }
    }
}

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public class MarkerOptions : Java.Lang.Object
    {
        internal LatLng Position;
        internal string Title;

        public MarkerOptions SetPosition(LatLng latlng)
        {
            Position = latlng;
            return this;
        }

        public MarkerOptions SetTitle(string title)
        {
            Title = title;
            return this;
        }
    }

    public class PolylineOptions : Java.Lang.Object
    {
        internal readonly List<LatLng> Points = new List<LatLng>();
        internal bool IsClickable;

        public PolylineOptions Add(params LatLng[] points)
        {
            Points.AddRange(points);
            return this;
        }

        public PolylineOptions InvokeClickable(bool clickable)
        {
            IsClickable = clickable;
            return this;
        }
    }

    public sealed class Marker : Java.Lang.Object
    {
        internal Marker(string id, MarkerOptions options)
        {
            Id = id;
            Title = options.Title;
            Position = options.Position;
        }

        public string Id { get; }

        /// <summary>
        /// Title and position are fixed when the marker is made; Google Maps' Marker can change
        /// both later.
        /// </summary>
        public string Title { get; }

        public LatLng Position { get; }
    }

    public sealed class Polyline : Java.Lang.Object
    {
        internal Polyline(string id, PolylineOptions options)
        {
            Id = id;
            Points = options.Points.ToList();
            Clickable = options.IsClickable;
        }

        public string Id { get; }

        public IList<LatLng> Points { get; }

        public bool Clickable { get; }
    }
}
