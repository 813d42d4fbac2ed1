/*
 * Base view model holding the navigation service and the shared session logic. ViewAppeared forces
 * a logout and a return to login when the inactive-user flag is set. Logout clears stored
 * credentials and the cached login file. SaveUserDetailAndNavigateToNextView stores a signed-in
 * user's details and caches the user on disk. It then lets ShowNextViewAferLoginOrSignUp pick the
 * next screen from what the user still lacks.
 */
using System;


using System.Threading.Tasks;
using Plugin.SecureStorage;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Plugin.File;
using MvvmCross.ViewModels;
using CyveTix.Helpers;
using CyveTix.Interfaces;
using CyveTix.Model;
using CyveTix.Services;

namespace CyveTix.ViewModels
{
    public class RSBaseViewModel : MvxViewModel
    {
        /// <summary>
        /// Resolved in the field initializer, so the IoC container must already hold a navigation
        /// service when any view model is constructed.
        /// </summary>
        public IMvxNavigationService navigationSVC = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
        public enum NavigationFrom
        {
            FromHome,
            FromPrivacy


        }
        public RSBaseViewModel() : base()
        {

        }
        public override void ViewAppeared()
        {
            base.ViewAppeared();

             // The flag is reset before logging out so later appearances don't repeat it;
             // navigation isn't awaited and any exception is swallowed.
             if (Settings.IsCurrentUserInActive)
            {
                try
                {
                    Settings.IsCurrentUserInActive = false;

                    Logout();

                    this.navigationSVC.Navigate<LoginViewModel>();
                    this.navigationSVC.Close(this);


                }
                catch (Exception)
                {
                }
            }
        }
        public void OnBackPress()
        {
            navigationSVC.Close(this);
        }

        public virtual string HeaderTitle
        {
            get { return ""; }
        }

        private void DoCleanupOfLocalLoginCacheFile()
        {
            var localStore = Mvx.IoCProvider.Resolve<IMvxFileStore>();
            //clean up this cached LoginViewModel user detail for current session clean-up
            localStore.DeleteFile(Constants.CachedLoginViewModelPath());
        }

        /// <summary>
        /// Removes the username, password and token entries and the cached user file; the
        /// facebook_uid, apple_authorisation and google_uid entries stay, and a stored google_uid
        /// is what triggers the Google sign-out.
        /// </summary>
        public void Logout()
        {
            Settings.IsChangePasswordToBeShown = false;
            CrossSecureStorage.Current.DeleteKey("Username_Key");
            CrossSecureStorage.Current.DeleteKey("Password_Key");
            CrossSecureStorage.Current.DeleteKey("Token");
            DoCleanupOfLocalLoginCacheFile();
            if (!string.IsNullOrWhiteSpace(CrossSecureStorage.Current.GetValue("google_uid", string.Empty)))
            {
                Mvx.IoCProvider.Resolve<IGoogleManager>().Logout();
            }
        }

        /// <summary>
        /// Does nothing for a null user. The password is kept only for accounts with neither a
        /// Facebook nor a Google id and a non-empty password. Every other value is stored only when
        /// non-empty, so an earlier stored entry survives a blank field.
        /// </summary>
        protected async Task SaveUserDetailAndNavigateToNextView(User userDetail, string password, bool isNewUserRegistered = false)
        {

            if (userDetail != null)
            {
                Settings.IsFileLogAvailable=true;
                App.User = userDetail;
                if (string.IsNullOrEmpty(userDetail.FacebookUId) && string.IsNullOrEmpty(userDetail.GoogleUserId) && !string.IsNullOrEmpty(password))
                {
                    CrossSecureStorage.Current.SetValue("Password_Key", password);

                }

                if (!string.IsNullOrEmpty(userDetail.Email))
                {
                    CrossSecureStorage.Current.SetValue("Username_Key", userDetail.Email);
                }

                if (!string.IsNullOrEmpty(userDetail.Token))
                {
                    CrossSecureStorage.Current.SetValue("Token", userDetail.Token);
                }
                if (!string.IsNullOrEmpty(userDetail.FacebookUId))
                {
                    CrossSecureStorage.Current.SetValue("facebook_uid", userDetail.FacebookUId);
                }
                if (!string.IsNullOrEmpty(userDetail.AppleUserIdentifire))
                {
                    CrossSecureStorage.Current.SetValue("apple_authorisation", userDetail.AppleUserIdentifire);
                }
                if (!string.IsNullOrEmpty(userDetail.GoogleUserId))
                {
                    CrossSecureStorage.Current.SetValue("google_uid", userDetail.GoogleUserId);
                }
                // Cached before routing; ProfileViewModel reads the user back from this file.
                RSCommonUtility.SerializeModelOnDisk(userDetail, Constants.CachedLoginViewModelPath());
                await ShowNextViewAferLoginOrSignUp(userDetail, isNewUserRegistered);
                RSCommonUtility.SetCurrentUserDetailsInLogFile();
				var token = Settings.DevicePushToken;
				// Not awaited, so the method returns without waiting for the token upload.
				SendPushToken(token).ConfigureAwait(false);
            }

        }

        public async Task ShowNextViewAferLoginOrSignUp(User userDetail, bool isNewUserRegistered = false)
        {
            // && binds tighter than ||, so setup opens for a new user without a mobile number, or
            // for anyone without an email. A returning user with an email but no mobile number
            // falls to the privacy branch, which also sends them to setup if the policy is
            // unaccepted.
            if (isNewUserRegistered && string.IsNullOrWhiteSpace(userDetail.MobNum) || string.IsNullOrWhiteSpace(userDetail.Email))
            {
				Mvx.IoCProvider.Resolve<INavigationParameter>().Parameter = userDetail;
				await navigationSVC.Navigate<UserDetailSetupViewModel>(null, default(System.Threading.CancellationToken));

            }
            else if (!userDetail.AcceptPrivacyPolicy)
            {
				if (string.IsNullOrWhiteSpace(userDetail.MobNum) || string.IsNullOrWhiteSpace(userDetail.Email))
				{
					Mvx.IoCProvider.Resolve<INavigationParameter>().Parameter = userDetail;
					await navigationSVC.Navigate<UserDetailSetupViewModel>(null, default(System.Threading.CancellationToken));
				}
				else
				{

					// The privacy and home routes replace this view by closing it; the setup and
					// campus routes leave it on the stack.
					await navigationSVC.Navigate<PrivacyViewModel>(null, default(System.Threading.CancellationToken));
					await navigationSVC.Close(this, default(System.Threading.CancellationToken));
				}

            }
            else if (string.IsNullOrWhiteSpace(userDetail.CampusId))
            {
                await navigationSVC.Navigate<CampusListViewModel>();

            }
            else
            {

                await navigationSVC.Navigate<HomeViewModel>();
                await navigationSVC.Close(this, default(System.Threading.CancellationToken));

            }
        }

        public async Task SendPushToken(string token)
        {
            UserService apiService = new UserService();
            await apiService.SendPushToken(token);
        }

        /// <summary>
        /// async void, so callers can't await it and an exception from the call isn't returned to
        /// them.
        /// </summary>
        public async void UserOpenedNotificationsTrackingAPI(string dealID, string uniqueID)
        {
            UserService apiService = new UserService();
            await apiService.Notificationopened(dealID, uniqueID);
        }
    }
}
