/*
 * Connects the OneSignal push SDK to the Android app behind IOneSignalService. Initialization sets
 * logging and consent, then starts the SDK with auto-prompt and in-app URL launch turned off. It
 * registers the handlers and ends with RegisterForPushNotifications. When a tapped notification
 * carries a dealId, the opened handler stores the deal and unique ids in the default shared
 * preferences, reports the open through a base view model and publishes a
 * NotificationOpenedMessage on the MvvmCross messenger. NavigateToDeal lets callers move a visible
 * home screen to a deal, and the other methods tag the campus and switch the subscription.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using MvvmCross;
using CyveTix;
using CyveTix.Interfaces;
using CyveTix.Model;
using CyveTix.ViewModels;
using Galravex.Droid.Message;
using Java.Util;

namespace Galravex.Droid.Helpers
{

    internal class GalravexOneSignalManager : IOneSignalService
    {
        public void AddTagsForCampus(string campusId)
        {
            // No Campus tag is sent for a null or empty id.
            if (!string.IsNullOrEmpty(campusId))
                OneSignal.Current.SendTag("Campus", campusId);
        }

        public void DisalbeNotifications()
        {

        }

        public void InitializeOneSignalService()
        {
            OneSignal.Current.SetLogLevel(LOG_LEVEL.VERBOSE, LOG_LEVEL.NONE);
            // This runs before StartInit so that the consent setting is already in place when the
            // SDK starts.
            SetRequiresConsent(false);
            OneSignal.Current.StartInit("YOUR_ONESIGNAL_APP_ID").Settings(new Dictionary<string, bool>() {
            { IOSSettings.kOSSettingsKeyAutoPrompt , false },
            { IOSSettings.kOSSettingsKeyInAppLaunchURL , false }
            }).InFocusDisplaying(OSInFocusDisplayOption.Notification).HandleNotificationOpened((result) =>
            {
                // Only payloads with a dealId key are handled. Such payloads must also carry
                // unique_id, because it is read through the indexer with no check.
                if (result.notification.payload.additionalData != null && result.notification.payload.additionalData.ContainsKey("dealId"))
                {
                    var prefs = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(Application.Context);
                    var editor = prefs.Edit();
                    editor.PutString("dealId", result.notification.payload.additionalData["dealId"].ToString());
                    editor.PutString("uniqueId", result.notification.payload.additionalData["unique_id"].ToString());
                    editor.PutBoolean("IsAppOpenedByClickOfNotification", true);
                    editor.Commit();
                    editor.Apply();
                    RSBaseViewModel viewModel = new RSBaseViewModel();
                    // The ids are read back from preferences just after they are written, so the
                    // tracking call gets the same strings that were stored.
                    viewModel.UserOpenedNotificationsTrackingAPI(prefs.GetString("dealId", ""), prefs.GetString("uniqueId", ""));
                    // Subscribers to NotificationOpenedMessage receive the whole OneSignal result,
                    // not only the deal id.
                    var messenger = Mvx.IoCProvider.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>();
                    var message = new NotificationOpenedMessage(result);
                    messenger.Publish(message);
                }
            }).HandleNotificationReceived((notification) =>
            {

            }).EndInit();

                try
                {
                    // The player id that the SDK reports is kept in secure storage under PlayerId.
                    // Any exception raised while registering this callback is swallowed, so the
                    // code still goes on to RegisterForPushNotifications.
                    OneSignal.Current.IdsAvailable((playerID, pushToken) =>
                    {
                        Plugin.SecureStorage.CrossSecureStorage.Current.SetValue("PlayerId", playerID);
                    });
                }
				catch (Exception e)
				{
					
			    }
                OneSignal.Current.RegisterForPushNotifications();
        }

        public void NavigateToDeal(int dealId)
        {
            // This acts only when the current activity's type is exactly HomeView, so subclasses
            // do not match. It switches to tab 0 if needed, then passes the id as a string to the
            // first fragment's pager fragment, but only when that fragment is a
            // DealDetailPagerFragment.
            if (Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.GetType() == typeof(Galravex.Droid.Views.HomeView))
            {
                if (((Views.HomeView)Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity).viewPager.CurrentItem != 0)
                {
                    ((Views.HomeView)Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity).SetCurrentTabFragment(0);
                }

                if (((Views.HomeView)Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity).fragments[0].PagerFragment.GetType() ==
                    typeof(DealDetailPagerFragment))
                {
                    ((DealDetailPagerFragment)((Views.HomeView)Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity).fragments[0].PagerFragment).NavigateToDeal(dealId.ToString());
                }
            }
        }
        public void StartPushNotificaiton(bool IsPushNotificationEnabled)
        {
            // The flag goes straight to SetSubscription: true subscribes the device and false
            // unsubscribes it.
            OneSignal.Current.SetSubscription(IsPushNotificationEnabled);
        }

        private void SetRequiresConsent(bool Isrequired)
        {
            OneSignal.Current.SetRequiresUserPrivacyConsent(Isrequired);
        }
    }
}
