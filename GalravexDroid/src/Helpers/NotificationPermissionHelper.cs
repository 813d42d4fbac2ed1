using System;
using System.Threading.Tasks;
using Android.Content;
using AndroidX.Core.App;
using Com.OneSignal;
using MvvmCross;
using CyveTix.Interfaces;
using CyveTix.Services;

namespace Galravex.Droid.Helpers
{
    public static class NotificationPermissionHelper
    {
        /// <summary>
        /// Reads whether the member allows this app's notifications and, once the push service has
        /// given its push token, sends both to the server.
        /// </summary>
        public static void SendNotificationPermissionEnabledStateToServer(Context context)
        {
            var isEnabled = NotificationManagerCompat.From(context).AreNotificationsEnabled();
            OneSignal.Current.IdsAvailable((playerID, pushToken) =>
            {
                Task.Run(async () =>
                {
                    try
                    {
                        await new UserService().SendPushTokenAndNotiPermissionStatus(pushToken, isEnabled);
                    }
                    catch (Exception ex)
                    {
                        Mvx.IoCProvider.Resolve<IFileLogService>().SaveLogData("NotificationPermissionHelper: " + ex.Message, true);
                    }
                });
            });
        }
    }
}
