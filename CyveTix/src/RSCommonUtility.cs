/*
 * Helpers shared by the core and the app: localized text, alerts, JSON models kept in the app's
 * storage, date suffixes, the device's position and location permission, the log file header and
 * downloads into the app's data folder.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross;
using MvvmCross.Plugin.File;
using Newtonsoft.Json;
using CyveTix.Interfaces;
using CyveTix.Properties;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace CyveTix
{
    public class RSCommonUtility
    {
        /// <summary>
        /// Folder, in the app's storage, that downloaded content goes to.
        /// </summary>
        private const string ApplicationDataDirectory = "AppData";

        #region Localization

        /// <summary>
        /// The text stored under key in the resources; a text that is no key comes back as it is.
        /// </summary>
        public static string GetLocalizedString(string key)
        {
            return Resources.ResourceManager.GetString(key, Resources.Culture) ?? key;
        }

        #endregion

        #region Alerts

        public static async void DisplayAlert(string message, string title, string okText, Action onOk = null)
        {
            await UserDialogs.Instance.AlertAsync(message, title, okText);
            onOk?.Invoke();
        }

        /// <summary>
        /// Asks the member to choose; onChoice gets true for okText, false for cancelText.
        /// </summary>
        public static async Task DisplayAlertWithActionAsync(string message, string title, string cancelText, string okText, Action<bool> onChoice)
        {
            var result = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
            {
                Message = message,
                Title = title,
                OkText = okText,
                CancelText = cancelText
            });
            onChoice?.Invoke(result);
        }

        #endregion

        #region Models on disk

        /// <summary>
        /// The model stored as JSON at path in the app's storage, or the default when there is none.
        /// </summary>
        public static T DeserializedModelFromDisk<T>(string path)
        {
            var fileStore = Mvx.IoCProvider.Resolve<IMvxFileStore>();
            string json;
            if (!fileStore.Exists(path) || !fileStore.TryReadTextFile(path, out json) || string.IsNullOrWhiteSpace(json))
            {
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static void SerializeModelOnDisk<T>(T model, string path)
        {
            Mvx.IoCProvider.Resolve<IMvxFileStore>().WriteFile(path, JsonConvert.SerializeObject(model));
        }

        #endregion

        #region Dates

        /// <summary>
        /// The English ordinal suffix of a day of the month: 1st, 2nd, 3rd, 4th ... 11th, 12th, 13th ... 21st.
        /// </summary>
        public static string GetDaySuffix(int day)
        {
            if (day % 100 >= 11 && day % 100 <= 13)
            {
                return "th";
            }
            switch (day % 10)
            {
                case 1:
                    return "st";
                case 2:
                    return "nd";
                case 3:
                    return "rd";
                default:
                    return "th";
            }
        }

        #endregion

        #region Location

        /// <summary>
        /// The device's current position, or null when it cannot be had.
        /// </summary>
        public static async Task<Position> GetCurrentDeviceLocation()
        {
            try
            {
                return await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(10));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Asks for the location permission when it is not granted yet, then runs completionHandler.
        /// </summary>
        public static async Task ShowLocationPermissionAlert(Action completionHandler)
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
            if (status != PermissionStatus.Granted)
            {
                await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
            }
            completionHandler?.Invoke();
        }

        #endregion

        #region Log file

        /// <summary>
        /// Writes who is signed in (id, e-mail, campus) to the log file.
        /// </summary>
        public static void SetCurrentUserDetailsInLogFile()
        {
            var user = App.User;
            if (user == null)
            {
                return;
            }
            Mvx.IoCProvider.Resolve<IFileLogService>().SaveLogData("User Id : " + user.id + " Email : " + user.Email + " Campus : " + user.CampusId + " " + user.CampusName, true);
        }

        #endregion

        #region Downloads

        /// <summary>
        /// The full path of the app's data folder, created when missing.
        /// </summary>
        public static string CreateAndGetApplicationDataDirectoryPath()
        {
            var fileStore = Mvx.IoCProvider.Resolve<IMvxFileStore>();
            fileStore.EnsureFolderExists(ApplicationDataDirectory);
            return fileStore.NativePath(ApplicationDataDirectory);
        }

        /// <summary>
        /// Downloads url into the file fileName of directory.
        /// </summary>
        public async Task GetContentFromPath(string url, string directory, string fileName)
        {
            using (var client = new HttpClient())
            {
                byte[] content;
                try { content = await client.GetByteArrayAsync(url); }
                catch (HttpRequestException) { return; } // the caller finds no file
                Directory.CreateDirectory(directory);
                File.WriteAllBytes(Path.Combine(directory, fileName), content);
            }
        }

        #endregion
    }
}
