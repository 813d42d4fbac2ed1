using System;
using Android.App;
using Android.Content;
using Com.OneSignal;
using MvvmCross;
using CyveTix.Helpers;
using CyveTix.Interfaces;
using CyveTix.Services;

namespace Galravex.Droid.service
{
    /// <summary>
    /// Started by the home screen once Play Services is usable: registers the device for push and
    /// sends the push token the push service gives to the server, keeping it for later sends (the campus choice).
    /// </summary>
    [Service(Exported = false)]
    public class RegistrationIntentService : Android.App.IntentService
    {
        public RegistrationIntentService() : base("RegistrationIntentService")
        {
        }

        protected override void OnHandleIntent(Intent intent)
        {
            var logService = Mvx.IoCProvider.Resolve<IFileLogService>();
            try
            {
                logService.SaveLogData("RegistrationIntentService: Started", true);
                OneSignal.Current.RegisterForPushNotifications();
                OneSignal.Current.IdsAvailable(async (playerID, pushToken) =>
                {
                    try
                    {
                        Settings.DevicePushToken = pushToken ?? string.Empty;
                        await new UserService().SendPushToken(pushToken);
                    }
                    catch (Exception ex)
                    {
                        logService.SaveLogData("RegistrationIntentService: " + ex.Message, true);
                    }
                });
            }
            catch (Exception ex)
            {
                logService.SaveLogData("RegistrationIntentService: " + ex.Message, true);
            }
        }
    }
}
