// Stand-in for Plugin.DeviceInfo: CrossDeviceInfo.Current describes the stand-in phone (an Android device).
using System;
using Plugin.DeviceInfo.Abstractions;
using StandIn;

namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform { Android, iOS }

    public interface IDeviceInfo
    {
        Platform Platform { get; }
        string Id { get; }
        string VersionNumber { get; }
        string Model { get; }
        string GenerateAppId();
    }
}

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();
    }

    public class DeviceInfoImplementation : IDeviceInfo
    {
        public Platform Platform => Platform.Android;

        // The device's id: made once and kept in the device's storage.
        public string Id
        {
            get
            {
                var id = KeyValueFile.Get("device.json", "id", null);
                if (id == null)
                    KeyValueFile.Set("device.json", "id", id = Guid.NewGuid().ToString("N").Substring(0, 16));
                return id;
            }
        }

        /// <summary>
        /// The host's OS version and machine name stand in for the Android release and device model
        /// the plugin reports.
        /// </summary>
        public string VersionNumber => Environment.OSVersion.Version.ToString();
        public string Model => Environment.MachineName;
        public string GenerateAppId() => Guid.NewGuid().ToString();
    }
}
