/*
 * The core's MvvmCross application: holds the signed-in member, shows and hides the busy indicator,
 * tells whether the device has a network, and at start registers the core's own classes, puts the
 * cached signed-in member into User and starts on HomeViewModel (which sends a signed-out member
 * to LoginViewModel).
 */
using System.Net.NetworkInformation;
using Acr.UserDialogs;
using MvvmCross;
using MvvmCross.ViewModels;
using CyveTix.Model;
using CyveTix.ViewModels;

namespace CyveTix
{
    public class App : MvxApplication
    {
        #region Public Properties

        /// <summary>
        /// The signed-in member, or null.
        /// </summary>
        public static User User { get; set; }

        /// <summary>
        /// The app's version name, set by the platform's start and sent with analytics.
        /// </summary>
        public static string _versionNumber;

        #endregion

        #region Lifecycle

        public override void Initialize()
        {
            Mvx.IoCProvider.RegisterSingleton<INavigationParameter>(new NavigationParameter());

            User = RSCommonUtility.DeserializedModelFromDisk<User>(Constants.CachedLoginViewModelPath());

            RegisterAppStart<HomeViewModel>();
        }

        #endregion

        #region Public Methods

        public static void StartIndicator(string title)
        {
            UserDialogs.Instance.ShowLoading(title);
        }

        public static void StopIndicator()
        {
            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// False when the device has no network; then, if asked, the member is told so.
        /// </summary>
        public static bool IsConnectedToInternet(bool showAlertIfNoConnection = false)
        {
            bool isConnected = NetworkInterface.GetIsNetworkAvailable();
            if (!isConnected && showAlertIfNoConnection)
            {
                RSCommonUtility.DisplayAlert("No internet connection. Please check your connection and try again.",
                                             RSCommonUtility.GetLocalizedString("Common_Error_Title"),
                                             RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
            }
            return isConnected;
        }

        #endregion
    }
}
