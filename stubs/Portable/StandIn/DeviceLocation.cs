// Stand-in device plumbing: the stand-in phone's location (env DEVICE_LOCATION "lat,long").
using System;
using System.Globalization;

namespace StandIn
{
    public static class DeviceLocation
    {
        // { latitude, longitude }, or null when unset or unreadable.
        public static double[] Current
        {
            get
            {
                var parts = (Environment.GetEnvironmentVariable("DEVICE_LOCATION") ?? "").Split(',');
                if (parts.Length == 2
                    && double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                    && double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var lng))
                    return new[] { lat, lng };
                return null;
            }
        }
    }
}
