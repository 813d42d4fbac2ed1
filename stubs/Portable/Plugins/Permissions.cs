// Stand-in for Plugin.Permissions: the stand-in phone grants Location and Contacts and nothing else.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;
using StandIn;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Contacts, Location }

    public enum PermissionStatus { Denied, Granted }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
        bool OpenAppSettings();
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current => PermissionsImplementation.Current;
    }

    public class PermissionsImplementation : IPermissions
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        static PermissionStatus Status(Permission permission)
            => permission == Permission.Contacts || permission == Permission.Location ? PermissionStatus.Granted : PermissionStatus.Denied;

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) => Task.FromResult(Status(permission));

        /// <summary>
        /// Answers at once with the fixed statuses and never prompts the user, as the plugin does
        /// for a permission not yet granted.
        /// </summary>
        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
            => Task.FromResult(permissions.Distinct().ToDictionary(p => p, Status));

        public bool OpenAppSettings()
        {
            Screen.Show("[settings] the app's settings page");
            return true;
        }

        // The activity forwards the system's answer here; requests on this device are answered at once, so nothing waits for it.
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Array grantResults) { }
    }
}
