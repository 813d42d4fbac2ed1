/*
 * Wraps the Settings Plugin's cross-platform key-value store in typed static properties, so app
 * code reads and writes persistent device preferences without calling platform APIs. Every
 * property works the same way. The getter reaches CrossSettings.Current through AppSettings and
 * asks for the property's private key, falling back to that key's default when nothing is stored.
 * The setter writes the value back under the same key. The class itself holds only constant keys
 * and defaults, so values survive app restarts and all callers share one store. No call order is
 * needed: any property may be read before it has ever been written.
 */
namespace CyveTix.Helpers
{
    /// <summary>
    /// Defines properties that interact with the device platform Preferences. Exposed making use of Settings Plugin classes
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// The general setting key for which it is to be retrieved
        /// </summary>
        private const string SettingsKey = "settings_key";

        /// <summary>
        /// The General setting default value
        /// </summary>
        private static readonly string SettingsDefault = string.Empty;

        /// <summary>
        /// The is looked at on boarding view key for which it is to be retrieved 
        /// </summary>
        private const string IsLookedAtOnBoardingViewKey = "IsLookedAtOnBoardingView_key";

        /// <summary>
        /// The is looked at on boarding view default value
        /// </summary>
        private static readonly bool IsLookedAtOnBoardingViewDefault = false;

        /// <summary>
        /// The is user selected campus key for which it is to be retrieved
        /// </summary>
        private const string IsCampusSelectedKey = "IsCampusSelected_key";

        /// <summary>
        /// The is campus selected pair default value
        /// </summary>
        private static readonly bool IsCampusSelectedDefault = false;

        /// <summary>
        /// The device push token key for which it is to be retrieved
        /// </summary>
        private const string DevicePushTokenKey = "DevicePushToken_key";

        /// <summary>
        /// The device push token key default value
        /// </summary>
        private static readonly string DevicePushTokenDefault = string.Empty;

        /// <summary>
        /// The is looked at registration from on boarding view key for which it is to be retrieved
        /// </summary>
        private const string IsNavigatedToRegistrationFromOnBoardingViewKey = "IsNavigatedToRegistrationFromOnBoardingView_key";

        /// <summary>
        /// The is looked at registration from on boarding view key default value
        /// </summary>
        private static readonly bool IsNavigatedToRegistrationFromOnBoardingViewDefault = false;
        
        /// <summary>
        /// The is current user in active under review key for which it is to be retrieved
        /// </summary>
        private const string IsCurrentUserInActiveKey = "IsCurrentUserInActive_key";

        /// <summary>
        /// The is current user in active under review key default value
        /// </summary>
        private static readonly bool IsCurrentUserInActiveDefault = false;

        /// <summary>
        /// The is change password to be shown key for which it is to be retrieved
        /// </summary>
        private const string IsChangePasswordToBeShownKey = "IsChangePasswordToBeShown_key";

        /// <summary>
        /// The is change password to be shown key default value
        /// </summary>
        private static readonly bool IsChangePasswordToBeShownDefault = false;

        /// <summary>
        /// The reset field of event key for which it is to be retrieved
        /// </summary>
        private const string ResetFieldsOfEventKey = "NavigateToMyEventTab_key";

        /// <summary>
        /// The reset field of event key default value
        /// </summary>
        private static readonly bool ResetFieldsOfEventDefault = false;

        /// <summary>
        /// The is token refreshed key for which it is to be retrieved
        /// </summary>
        private const string IsTokenRefreshedKey = "IsTokenRefreshed_key";

        /// <summary>
        /// The is token refreshed key default value
        /// </summary>
        private static readonly bool IsTokenRefreshedDefault = false;

        /// <summary>
        /// The latest application version key for which it is to be retrieved
        /// </summary>
        private const string LatestAppVersionKey = "LatestAppVersion_key";

        /// <summary>
        /// The latest application version key default value
        /// </summary>
        private static readonly int LatestAppVersionDefault = 0;

        /// <summary>
        /// The current application version name key for which it is to be retrieved
        /// </summary>
        private const string CurrentAppVersionNameKey= "CurrentAppVersionName_key";

        /// <summary>
        /// The current application version name key default value
        /// </summary>
        private static readonly string CurrentAppVersionNameDefault = "0";

        /// <summary>
        /// The last updated deal date key for which it is to be retrieved
        /// </summary>
        private const string DealLastUpdatedDateKey = "DealLastUpdatedDate_key";

        /// <summary>
        /// The last updated deal date key default value
        /// </summary>
        private static readonly string DealLastUpdatedDateDefault = null;

        /// <summary>
        /// The is deal image cache to be refreshed key for which it is to be retrieved
        /// </summary>
        private const string IsDealImageCacheToBeRefreshedKey = "IsDealImageCacheToBeRefreshed_key";

        /// <summary>
        /// The is deal image cache to be refreshed key default value
        /// </summary>
        private static readonly bool IsDealImageCacheToBeRefreshedDefault = false;

        /// <summary>
        /// The is file log availablek for which it is to be retrieved
        /// </summary>
        private const string IsFileLogAvailablekey = "IsFileLogAvailable_key";

        /// <summary>
        /// The is file log availablek default value
        /// </summary>
        private static bool IsFileLogAvailableDefault = true;

        /// <summary>
        /// The log file creation datek for which it is to be retrieved
        /// </summary>
        private const string LogFileCreationDatekey = "LogFileCreationDate_key";

        /// <summary>
        /// The log file creation datek default value
        /// </summary>
        private static System.DateTime LogFileCreationDateDefault = new System.DateTime(year: 2018, month: 6, day: 1, hour: 0, minute: 0, second: 0);

        /// <summary>
        /// Gets the app settings.
        /// </summary>
        /// <value>
        /// The app settings store is exposed via Plugin.Settings
        /// </value>
        private static Plugin.Settings.Abstractions.ISettings AppSettings => Plugin.Settings.CrossSettings.Current;

        /// <summary>
        /// Gets or sets the general settings.
        /// </summary>
        /// <value>
        /// The general settings.
        /// </value>
        public static string GeneralSettings
        {
            // Returns an empty string until something has been written under settings_key, so
            // callers can test for emptiness rather than for null.
            get => AppSettings.GetValueOrDefault(SettingsKey, SettingsDefault);
            // Overwrites any earlier value under settings_key; the change goes to the platform
            // store, not to a field of this class.
            set => AppSettings.AddOrUpdateValue(SettingsKey, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is looked at on boarding view.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is looked at on boarding view; otherwise, <c>false</c>.
        /// </value>
        public static bool IsLookedAtOnBoardingView
        {
            // Reads false on a fresh install because nothing is stored yet; it becomes true only
            // after a caller sets it.
            get => AppSettings.GetValueOrDefault(IsLookedAtOnBoardingViewKey, IsLookedAtOnBoardingViewDefault);
            // Persisted at once, so the flag survives app restarts until a caller writes false.
            set => AppSettings.AddOrUpdateValue(IsLookedAtOnBoardingViewKey, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is campus selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is campus selected; otherwise, <c>false</c>.
        /// </value>
        public static bool IsCampusSelected
        {
            // False until set; like every getter here it reads the store on each access rather
            // than caching, so a change written elsewhere is seen at once.
            get => AppSettings.GetValueOrDefault(IsCampusSelectedKey, IsCampusSelectedDefault);
            // Writes under IsCampusSelected_key; if that key string were renamed, existing
            // installs would read the default false again.
            set => AppSettings.AddOrUpdateValue(IsCampusSelectedKey, value);
        }

        /// <summary>
        /// Gets or sets the device push token.
        /// </summary>
        /// <value>
        /// The device push token.
        /// </value>
        public static string DevicePushToken
        {
            // Yields an empty string before any token has been saved, so an empty result means
            // that no token is stored.
            get => AppSettings.GetValueOrDefault(DevicePushTokenKey, DevicePushTokenDefault);
            // Replaces the previously saved token, because only one value is kept per key.
            set => AppSettings.AddOrUpdateValue(DevicePushTokenKey, value);
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether this instance is navigated from registration to on boarding view.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is navigated from registration to on boarding view; otherwise, <c>false</c>.
        /// </value>
        public static bool IsNavigatedToRegistrationFromOnBoardingView
        {
            // Defaults to false when the key is absent.
            get => AppSettings.GetValueOrDefault(IsNavigatedToRegistrationFromOnBoardingViewKey, IsNavigatedToRegistrationFromOnBoardingViewDefault);
            // Stored under its own key, separate from IsLookedAtOnBoardingView, so setting one
            // leaves the other unchanged.
            set => AppSettings.AddOrUpdateValue(IsNavigatedToRegistrationFromOnBoardingViewKey, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is current user in active.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is current user in active under review; otherwise, <c>false</c>.
        /// </value>
        public static bool IsCurrentUserInActive
        {
            // Falls back to false, so an account counts as not flagged until a caller sets this.
            get => AppSettings.GetValueOrDefault(IsCurrentUserInActiveKey, IsCurrentUserInActiveDefault);
            // Persisted state: once true, it stays true across restarts until a caller writes
            // false.
            set => AppSettings.AddOrUpdateValue(IsCurrentUserInActiveKey, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is change password to be shown.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is change password to be shown; otherwise, <c>false</c>.
        /// </value>
        public static bool IsChangePasswordToBeShown
        {
            // False unless a caller has stored true.
            get => AppSettings.GetValueOrDefault(IsChangePasswordToBeShownKey, IsChangePasswordToBeShownDefault);
            // The value persists until it is overwritten; reading it does not reset it.
            set => AppSettings.AddOrUpdateValue(IsChangePasswordToBeShownKey, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether [reset fields for created event value].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [reset fields for created event value]; otherwise, <c>false</c>.
        /// </value>
        public static bool ResetFieldsOfEvent
        {
            // The value lives under the NavigateToMyEventTab_key string rather than a key named
            // after this property, so any code that uses that string reads and writes this same
            // flag.
            get => AppSettings.GetValueOrDefault(ResetFieldsOfEventKey, ResetFieldsOfEventDefault);
            // A stored true stays in place until a caller writes false, because the getter never
            // clears it on read.
            set => AppSettings.AddOrUpdateValue(ResetFieldsOfEventKey, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is token refreshed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is token refreshed; otherwise, <c>false</c>.
        /// </value>
        public static bool IsTokenRefreshed
        {
            // False before the first write, so a fresh install reports the token as not refreshed.
            get => AppSettings.GetValueOrDefault(IsTokenRefreshedKey, IsTokenRefreshedDefault);
            // The value is kept across restarts and must be set back to false by a caller.
            set => AppSettings.AddOrUpdateValue(IsTokenRefreshedKey, value);
        }

        /// <summary>
        /// Gets or sets the latest application version.
        /// </summary>
        /// <value>
        /// The latest application version.
        /// </value>
        public static int LatestAppVersion
        {
            // Returns 0 when no version has been stored, so a stored value ranks below any
            // positive version number; for example, when nothing is stored and the number read
            // elsewhere is 12, then 0 < 12.
            get => AppSettings.GetValueOrDefault(LatestAppVersionKey, LatestAppVersionDefault);
            // Stores the whole int as given; no range check is done.
            set => AppSettings.AddOrUpdateValue(LatestAppVersionKey, value);
        }

        /// <summary>
        /// Gets or sets the name of the current application version.
        /// </summary>
        /// <value>
        /// The name of the current application version.
        /// </value>
        public static string CurrentAppVersionName
        {
            // Default is the string "0", not empty or null, so a fresh install still yields a
            // non-null name.
            get => AppSettings.GetValueOrDefault(CurrentAppVersionNameKey, CurrentAppVersionNameDefault);
            // The string is saved as is; this class neither trims nor validates it.
            set => AppSettings.AddOrUpdateValue(CurrentAppVersionNameKey, value);
        }

        /// <summary>
        /// Gets or sets the last deal updated date.
        /// </summary>
        /// <value>
        /// The last deal updated date.
        /// </value>
        public static string DealLastUpdatedDate
        {
            // Unlike the other string settings, the default here is null, so callers must handle
            // null on a fresh install before treating the value as a date.
            get => AppSettings.GetValueOrDefault(DealLastUpdatedDateKey, DealLastUpdatedDateDefault);
            // Kept as a string; this class neither formats nor parses dates, so readers must use
            // the same format as writers.
            set => AppSettings.AddOrUpdateValue(DealLastUpdatedDateKey, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is deal image cache to be refreshed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is deal image cache to be refreshed; otherwise, <c>false</c>.
        /// </value>
        public static bool IsDealImageCacheToBeRefreshed
        {
            // False until a caller requests a refresh.
            get => AppSettings.GetValueOrDefault(IsDealImageCacheToBeRefreshedKey, IsDealImageCacheToBeRefreshedDefault);
            // Persisted, so a pending refresh request survives restarts until a caller writes
            // false.
            set => AppSettings.AddOrUpdateValue(IsDealImageCacheToBeRefreshedKey, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is file log available.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is file log available; otherwise, <c>false</c>.
        /// </value>
        public static bool IsFileLogAvailable
        {
            // The only flag here that defaults to true: file logging counts as on until a caller
            // writes false.
            get => AppSettings.GetValueOrDefault(IsFileLogAvailablekey, IsFileLogAvailableDefault);
            // Writing false is persisted, so it stays off across restarts until a caller sets it
            // to true again.
            set => AppSettings.AddOrUpdateValue(IsFileLogAvailablekey, value);
        }

        /// <summary>
        /// Gets or sets the log file creation date.
        /// </summary>
        /// <value>
        /// The log file creation date.
        /// </value>
        public static System.DateTime LogFileCreationDate
        {
            // Returns the fixed default date declared above until an actual creation date has been
            // written.
            get => AppSettings.GetValueOrDefault(LogFileCreationDatekey, LogFileCreationDateDefault);
            // Saves the DateTime the caller passes in; this class does no conversion between local
            // time and UTC.
            set => AppSettings.AddOrUpdateValue(LogFileCreationDatekey, value);
        }
    }
}
