// Stand-in for the OneSignal push SDK 3.x (Com.OneSignal, Com.OneSignal.Abstractions). The device has a
// stable player id and push token and keeps the tags sent (both in the storage folder); a push is sent by
// the device's user (StandIn.Droid.Sdk.Push), which runs the app's received and opened handlers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Com.OneSignal.Abstractions;

namespace Com.OneSignal.Abstractions
{
    public enum LOG_LEVEL
    {
        NONE, FATAL, ERROR, WARN, INFO, DEBUG, VERBOSE
    }

    public enum OSInFocusDisplayOption
    {
        None, InAppAlert, Notification
    }

    public enum OSNotificationAction
    {
        Opened, ActionTaken
    }

    public static class IOSSettings
    {
        public const string kOSSettingsKeyAutoPrompt = "kOSSettingsKeyAutoPrompt";
        public const string kOSSettingsKeyInAppLaunchURL = "kOSSettingsKeyInAppLaunchURL";
    }

    public class OSNotificationPayload
    {
        public string notificationID;
        public string title;
        public string body;
        public Dictionary<string, object> additionalData;
    }

    public class OSNotification
    {
        public bool isAppInFocus;
        public OSNotificationPayload payload;
    }

    public class OSNotificationOpenedResult
    {
        public OSNotificationAction action;
        public OSNotification notification;
    }

    public delegate void IdsAvailableCallback(string playerID, string pushToken);
}

namespace Com.OneSignal
{
    public class OneSignal
    {
        public static OneSignal Current { get; } = new OneSignal();

        static readonly string StateFile = "onesignal.json";
        readonly object gate = new object();
        Action<OSNotificationOpenedResult> opened;
        Action<OSNotification> received;
        OSInFocusDisplayOption inFocusDisplaying = OSInFocusDisplayOption.InAppAlert;
        bool initialized;

        public LOG_LEVEL LogLevel { get; private set; } = LOG_LEVEL.WARN;
        public LOG_LEVEL VisualLogLevel { get; private set; } = LOG_LEVEL.NONE;
        public bool RequiresUserPrivacyConsent { get; private set; }
        public bool Registered { get; private set; }

        class State
        {
            public string PlayerId { get; set; }
            public string PushToken { get; set; }
            public bool Subscribed { get; set; } = true;
            public Dictionary<string, string> Tags { get; set; } = new Dictionary<string, string>();
        }

        // This device's record at the push service, made on first use and kept in the storage folder.
        static State Load()
        {
            var path = Path.Combine(StandIn.DeviceStorage.Folder, StateFile);
            var state = File.Exists(path) ? JsonSerializer.Deserialize<State>(File.ReadAllText(path)) : null;
            if (state == null)
                Save(state = new State { PlayerId = Guid.NewGuid().ToString(), PushToken = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=') });
            return state;
        }

        static void Save(State state) => File.WriteAllText(Path.Combine(StandIn.DeviceStorage.Folder, StateFile), JsonSerializer.Serialize(state));

        public string PlayerId { get { lock (gate) return Load().PlayerId; } }
        public IDictionary<string, string> Tags { get { lock (gate) return new Dictionary<string, string>(Load().Tags); } }
        public bool Subscribed { get { lock (gate) return Load().Subscribed; } }

        /// <summary>
        /// Both levels are only stored here. The OneSignal SDK writes its log at these levels and
        /// shows alerts at the visual level.
        /// </summary>
        public void SetLogLevel(LOG_LEVEL logLevel, LOG_LEVEL visualLevel)
        {
            LogLevel = logLevel;
            VisualLogLevel = visualLevel;
        }

        public void SetRequiresUserPrivacyConsent(bool required) => RequiresUserPrivacyConsent = required;

        public Builder StartInit(string appId) => new Builder(this, appId);

        /// <summary>
        /// Here the tag is written to the local state file at once. The OneSignal SDK sends tags to
        /// its server.
        /// </summary>
        public void SendTag(string key, string value)
        {
            lock (gate)
            {
                var s = Load();
                s.Tags[key] = value;
                Save(s);
            }
        }

        public void IdsAvailable(IdsAvailableCallback callback)
        {
            State s;
            lock (gate) s = Load();
            callback(s.PlayerId, s.Subscribed ? s.PushToken : null);
        }

        public void RegisterForPushNotifications() => Registered = true;

        public void SetSubscription(bool enable)
        {
            lock (gate)
            {
                var s = Load();
                s.Subscribed = enable;
                Save(s);
            }
        }

        internal bool Deliver(string dealId, string uniqueId)
        {
            Action<OSNotificationOpenedResult> onOpened;
            Action<OSNotification> onReceived;
            lock (gate)
            {
                if (!initialized || !Load().Subscribed || RequiresUserPrivacyConsent)
                    return false;
                onOpened = opened;
                onReceived = received;
            }
            var notification = new OSNotification
            {
                isAppInFocus = true,
                payload = new OSNotificationPayload
                {
                    notificationID = Guid.NewGuid().ToString(),
                    title = "Deal " + dealId,
                    additionalData = new Dictionary<string, object> { { "dealId", dealId }, { "unique_id", uniqueId } }
                }
            };
            // Only the Notification option puts anything on the screen here. With InAppAlert, the
            // default, the OneSignal SDK would show an alert dialog, and nothing is shown in its
            // place.
            if (inFocusDisplaying == OSInFocusDisplayOption.Notification)
                StandIn.Screen.Show("[notification] " + notification.payload.title);
            StandIn.Droid.Sdk.OnUiThread(() =>
            {
                onReceived?.Invoke(notification);
                onOpened?.Invoke(new OSNotificationOpenedResult { action = OSNotificationAction.Opened, notification = notification });
            });
            return true;
        }

        public class Builder
        {
            readonly OneSignal oneSignal;
            Action<OSNotificationOpenedResult> opened;
            Action<OSNotification> received;
            OSInFocusDisplayOption display = OSInFocusDisplayOption.InAppAlert;

            internal Builder(OneSignal oneSignal, string appId)
            {
                this.oneSignal = oneSignal;
                AppId = appId;
            }

            public string AppId { get; }
            public Dictionary<string, bool> IosSettings { get; private set; }

            // iOS-only settings: kept, not used on Android.
            public Builder Settings(Dictionary<string, bool> settings)
            {
                IosSettings = settings;
                return this;
            }

            public Builder InFocusDisplaying(OSInFocusDisplayOption option)
            {
                display = option;
                return this;
            }

            public Builder HandleNotificationOpened(Action<OSNotificationOpenedResult> handler)
            {
                opened = handler;
                return this;
            }

            public Builder HandleNotificationReceived(Action<OSNotification> handler)
            {
                received = handler;
                return this;
            }

            /// <summary>
            /// The app id given to StartInit is not used here. The OneSignal SDK registers the
            /// device with the service for that app id.
            /// </summary>
            public void EndInit()
            {
                lock (oneSignal.gate)
                {
                    oneSignal.opened = opened;
                    oneSignal.received = received;
                    oneSignal.inFocusDisplaying = display;
                    oneSignal.initialized = true;
                }
            }
        }
    }
}
