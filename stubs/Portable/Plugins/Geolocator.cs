// Stand-in for Plugin.Geolocator: the current position is StandIn.DeviceLocation (env DEVICE_LOCATION).
using System;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;
using StandIn;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public Position() { }
        public Position(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public interface IGeolocator
    {
        Task<Position> GetPositionAsync(TimeSpan? timeout = null);
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new GeolocatorImplementation();
    }

    public class GeolocatorImplementation : IGeolocator
    {
        // Null when the device has no location.
        public Task<Position> GetPositionAsync(TimeSpan? timeout = null)
        {
            // Ignores the timeout, unlike the plugin, which waits for a location fix up to that
            // timeout.
            var current = DeviceLocation.Current;
            return Task.FromResult(current == null ? null : new Position(current[0], current[1]));
        }
    }
}
