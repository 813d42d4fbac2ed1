// Stand-in for Google Play services Maps (Android.Gms.Maps, .Model) and the maps utility library's PolyUtil
// (Android.Gms.Maps.Utils): a map that keeps the markers, lines and camera it is given and describes them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    // The framework fragment of a <fragment class="com.google.android.gms.maps.MapFragment"> tag.
    public class MapFragment : Android.App.Fragment
    {
        public MapFragment()
        {
        }

        public GoogleMap Map { get; } = new GoogleMap();

        // The fragment shows a map view (what the map shows is its text on the device's screen).
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState) =>
            new MapFragmentView(inflater.Context, Map);

        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            StandIn.Droid.Sdk.Map = Map;
            // OnMapReady runs at once, on the caller's thread, before GetMapAsync returns;
            // Google's runs it later on the main thread once the map is ready.
            callback.OnMapReady(Map);
        }
    }

    sealed class MapFragmentView : Android.Widget.FrameLayout, StandIn.Droid.IDescribed
    {
        public MapFragmentView(Android.Content.Context context, GoogleMap map) : base(context) => Map = map;

        public GoogleMap Map { get; }

        public string Describe() => Map.Describe();
    }

    public class GoogleMap
    {
        public const int MapTypeNone = 0, MapTypeNormal = 1, MapTypeSatellite = 2, MapTypeTerrain = 3, MapTypeHybrid = 4;

        readonly List<Marker> markers = new List<Marker>();
        readonly List<Polyline> polylines = new List<Polyline>();

        public int MapType { get; set; } = MapTypeNormal;
        public bool MyLocationEnabled { get; set; }
        public UiSettings UiSettings { get; } = new UiSettings();
        public CameraPosition CameraPosition { get; private set; } = new CameraPosition(new LatLng(0, 0), 2);

        public IList<Marker> Markers { get { lock (markers) return markers.ToArray(); } }
        public IList<Polyline> Polylines { get { lock (polylines) return polylines.ToArray(); } }

        public Marker AddMarker(MarkerOptions options)
        {
            // A missing position is accepted here; Google Maps throws IllegalArgumentException
            // when the options have no position.
            var marker = new Marker(options.Position, options.Icon);
            lock (markers) markers.Add(marker);
            return marker;
        }

        public Polyline AddPolyline(PolylineOptions options)
        {
            var line = new Polyline(options.Points, options.Color, options.Width, options.IsGeodesic);
            lock (polylines) polylines.Add(line);
            return line;
        }

        /// <summary>
        /// The camera jumps at once with no animation and keeps only target and zoom; Google's
        /// CameraPosition also has tilt and bearing, and AnimateCamera moves there over time.
        /// </summary>
        public void AnimateCamera(CameraUpdate update) => CameraPosition = new CameraPosition(update.Target, update.Zoom);

        // What the map shows, for the device's screen.
        public string Describe()
        {
            var text = new StringBuilder();
            text.Append("[map] ").Append(new[] { "none", "normal", "satellite", "terrain", "hybrid" }.ElementAtOrDefault(MapType) ?? MapType.ToString())
                .Append(", camera ").Append(CameraPosition.Target).Append(" zoom ").Append(CameraPosition.Zoom.ToString(CultureInfo.InvariantCulture))
                .Append(MyLocationEnabled ? ", my location on" : "").Append(UiSettings.ZoomControlsEnabled ? ", zoom controls" : "");
            foreach (var marker in Markers)
                text.Append("\n  marker ").Append(marker.Position).Append(marker.Icon != null ? " icon " + marker.Icon : "");
            foreach (var line in Polylines)
                text.Append("\n  line of ").Append(line.Points.Count).Append(" points").Append(line.Points.Count > 0 ? " " + line.Points[0] + " .. " + line.Points[line.Points.Count - 1] : "")
                    .Append(", colour #").Append(line.Color.ToString("X8")).Append(", width ").Append(line.Width.ToString(CultureInfo.InvariantCulture)).Append(line.Geodesic ? ", geodesic" : "");
            return text.ToString();
        }
    }

    public class UiSettings
    {
        public bool ZoomControlsEnabled { get; set; }
    }

    public class CameraUpdate
    {
        internal CameraUpdate(LatLng target, float zoom)
        {
            Target = target;
            Zoom = zoom;
        }

        public LatLng Target { get; }
        public float Zoom { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate(latLng, zoom);
    }
}

namespace Android.Gms.Maps.Model
{
    public class LatLng
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }

        public override string ToString() => Latitude.ToString("0.#####", CultureInfo.InvariantCulture) + "," + Longitude.ToString("0.#####", CultureInfo.InvariantCulture);
    }

    public class CameraPosition
    {
        public CameraPosition(LatLng target, float zoom)
        {
            Target = target;
            Zoom = zoom;
        }

        public LatLng Target { get; }
        public float Zoom { get; }
    }

    public class BitmapDescriptor
    {
        internal BitmapDescriptor(int resourceId) => ResourceId = resourceId;

        public int ResourceId { get; }

        public override string ToString() => StandIn.Droid.AppResources.NameOf(ResourceId) ?? "#" + ResourceId.ToString("x");
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor(resourceId);
    }

    public class MarkerOptions
    {
        public LatLng Position { get; private set; }
        public BitmapDescriptor Icon { get; private set; }

        public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
        public MarkerOptions SetIcon(BitmapDescriptor icon) { Icon = icon; return this; }
    }

    public class Marker
    {
        internal Marker(LatLng position, BitmapDescriptor icon)
        {
            Position = position;
            Icon = icon;
        }

        public LatLng Position { get; }
        public BitmapDescriptor Icon { get; }
    }

    public class PolylineOptions
    {
        readonly List<LatLng> points = new List<LatLng>();

        public IList<LatLng> Points { get { lock (points) return points.ToArray(); } }
        public int Color { get; private set; } = unchecked((int)0xFF000000);
        public float Width { get; private set; } = 10;
        public bool IsGeodesic { get; private set; }

        public PolylineOptions InvokeColor(int color) { Color = color; return this; }
        public PolylineOptions InvokeWidth(float width) { Width = width; return this; }
        public PolylineOptions Geodesic(bool geodesic) { IsGeodesic = geodesic; return this; }

        public PolylineOptions Add(params LatLng[] points)
        {
            lock (this.points) this.points.AddRange(points);
            return this;
        }
    }

    public class Polyline
    {
        internal Polyline(IList<LatLng> points, int color, float width, bool geodesic)
        {
            Points = points;
            Color = color;
            Width = width;
            Geodesic = geodesic;
        }

        public IList<LatLng> Points { get; }
        public int Color { get; }
        public float Width { get; }
        public bool Geodesic { get; }
    }
}

namespace Android.Gms.Maps.Utils
{
    public static class PolyUtil
    {
        // Google's encoded polyline format: per point the latitude and longitude deltas in 1e-5 degrees,
        // each zig-zag encoded (sign in the lowest bit) and written in 5-bit chunks, low first, as
        // characters 63 + chunk, with 0x20 set on every chunk but the last.
        public static IList<LatLng> Decode(string encodedPath)
        {
            var path = new List<LatLng>();
            int index = 0, lat = 0, lng = 0;
            while (index < encodedPath.Length)
            {
                lat += NextValue(encodedPath, ref index);
                lng += NextValue(encodedPath, ref index);
                path.Add(new LatLng(lat * 1e-5, lng * 1e-5));
            }
            return path;
        }

        static int NextValue(string encoded, ref int index)
        {
            int result = 0, shift = 0, chunk;
            do
            {
                chunk = encoded[index++] - 63;
                result |= (chunk & 0x1f) << shift;
                shift += 5;
            } while (chunk >= 0x20);
            return (result & 1) != 0 ? ~(result >> 1) : result >> 1;
        }
    }
}
