/*
 * Displays a deal's vendor location on a Google map, with a route from the user's current
 * position. OnCreate fills the action bar title, address and distance from the MapViewModel, then
 * requests the map asynchronously. OnMapReady then configures the map, drops a pin at the deal,
 * starts the route request and zooms the camera to the deal. The route is fetched on a background
 * task through the view model. Its encoded overview polyline is decoded into points, and the line
 * is added to the map back on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Gms.Maps.Utils;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using CyveTix;
using CyveTix.ViewModels;
using static CyveTix.App;

namespace Galravex.Droid
{
    //https://developer.xamarin.com/guides/android/platform_features/maps_and_geolocation/maps/part_2_-_add_a_map_and_draw_a_route_googlemaps_v2/
    [Activity(Theme = "@style/CustomTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MapView : BaseCompatActivity, IOnMapReadyCallback
    {
        #region Variables

        public MapView()
        {
        }

        GoogleMap googleMap;
        MapFragment mapFragment;
        TextView txtTo, txtDist;
        /// <summary>
        /// Shared with DrawPolyLine's background continuation, which fills it with the decoded
        /// route points before it is added to the map.
        /// </summary>
        PolylineOptions options;
        /// <summary>
        /// Hides the base ViewModel behind a typed property. The getter casts, so a base view model
        /// of another type throws InvalidCastException.
        /// </summary>
        public new MapViewModel ViewModel
        {
            get => (MapViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
        TextView ActionBarTitle;

        #endregion Variables

        #region Activity Methods

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.MapView);
            SupportActionBar.SetCustomView(Resource.Layout.ActionBarLayout);
            SupportActionBar.SetDisplayShowCustomEnabled(true);
            SupportActionBar.SetDisplayShowTitleEnabled(false);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            var linearLayout = SupportActionBar.CustomView.FindViewById<LinearLayout>(Resource.Id.linlayAb);
            ActionBarTitle = linearLayout.FindViewById<TextView>(Resource.Id.txtTitle);
            ActionBarTitle.Text = ViewModel.Deal.Title.ToString();
            txtTo = FindViewById<TextView>(Resource.Id.to);
            txtDist = FindViewById<TextView>(Resource.Id.dist);
            txtTo.Text = ViewModel.Deal.VendorAddress;
            txtDist.Text = ViewModel.Deal.DistanceWithUnit;
            mapFragment = (MapFragment)FragmentManager.FindFragmentById(Resource.Id.map);
            // OnMapReady runs once the map is available, and everything that needs googleMap waits
            // for that callback.
            mapFragment.GetMapAsync(this);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The action bar's up arrow, enabled in OnCreate, acts like the back button.
                case Android.Resource.Id.Home:
                    {
                        OnBackPressed();
                        return true;
                    }
            }

            return base.OnOptionsItemSelected(item);
        }

        #endregion Activity Methods

        #region Helper Methods

        public void OnMapReady(GoogleMap googleMap)
        {
            try
            {
                this.googleMap = googleMap;
                this.googleMap.MapType = GoogleMap.MapTypeNormal;
                // Exceptions here or in the steps below are caught and ignored, so a failing step
                // skips everything after it, including the camera move.
                this.googleMap.MyLocationEnabled = true;
                this.googleMap.UiSettings.ZoomControlsEnabled = true;


                AddMarkerForDestination();
                DrawPolyLine();

                // Zoom level 12, centred on the deal's Lat/Longi, the same point the marker uses.
                this.googleMap.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng(ViewModel.Deal.Lat, ViewModel.Deal.Longi), 12));

            }
            catch (Exception)
            {
            }
        }

        private void DrawPolyLine()
        {
            options = new PolylineOptions().InvokeColor(Color.Blue).InvokeWidth(5).Geodesic(true);
            var task = Task.Run(async () =>
            {
                // Both ends are formatted as "lat,lng" strings; for example, 51.5 and -0.12 become
                // "51.5,-0.12".
                var currentUserLocation = ViewModel.currentUserPosition.Latitude.ToString() + "," + ViewModel.currentUserPosition.Longitude.ToString();
                var destinationLocation = (ViewModel.Deal.latitude + "," + ViewModel.Deal.longitude);
                var results = await ViewModel.GetIntermediateWayPoints(currentUserLocation, destinationLocation,GetString(Resource.String.googlemap_api_key));
                return results;
            }).ContinueWith(t1 =>
            {
                // Only the first route is drawn. A null result or an empty route list leaves the
                // map without a line.
                if (t1.Result != null && t1.Result.routes.Any())
                {
                    // PolyUtil.Decode turns the encoded polyline string into the sequence of
                    // LatLng points it holds.
                    IList<LatLng> decodedPath = PolyUtil.Decode(t1.Result.routes[0].overview_polyline.points);

                    foreach (LatLng location in decodedPath)
                    {
                        options.Add(location);
                    }

                    // The continuation runs off the UI thread, so the map is changed only through
                    // RunOnUiThread.
                    RunOnUiThread(() =>
                    {
                        googleMap.AddPolyline(options);
                    });
                }
            });
        }

        private void AddMarkerForDestination()
        {
            var markerDestination =  BitmapDescriptorFactory.FromResource(Resource.Drawable.store_pin);
            
            var markerOptions1 = new MarkerOptions().SetPosition(new LatLng(ViewModel.Deal.Lat, ViewModel.Deal.Longi)).SetIcon(markerDestination);

            googleMap.AddMarker(markerOptions1);
        }

        #endregion Helper Methods
    }
}
