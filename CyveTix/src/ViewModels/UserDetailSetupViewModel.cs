/*
 * Collects the details a user still lacks after sign-in, before the privacy screen. The
 * constructor takes the User from the shared INavigationParameter, sets a null birthdate to
 * eighteen years before now and a blank mobile code to +1, and clears the parameter. Done
 * validates with SetupUserDetailValidator, then either registers a Facebook user who has no email
 * or updates the profile. It then caches the result and moves on; Close logs out instead.
 */
using System;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using CyveTix.Helpers;
using CyveTix.Model;
using CyveTix.Services;
using Plugin.SecureStorage;

namespace CyveTix.ViewModels
{
    public class UserDetailSetupViewModel : RSBaseViewModel
    {
        private User _user;

        public UserDetailSetupViewModel()
        {
            var navigationParameter = Mvx.IoCProvider.Resolve<INavigationParameter>();
            User = null;
            // A parameter that isn't a User leaves User null.
            if (navigationParameter?.Parameter is User)
            {
                User = (navigationParameter.Parameter as User);
                if (User.birthdate == null)
                {
                    // Only a migrated user arriving with a null birthdate is flagged for the
                    // change-password prompt.
                    if (User.IsMigrated)
                    {
                        Settings.IsChangePasswordToBeShown = true;
                    }
                    User.birthdate = (DateTime.Now.AddYears(-18)).ToString("MM/dd/yyyy");
                }
				if (string.IsNullOrWhiteSpace(User.MobCode))
				{
					User.MobCode = "+1";
				}
            }
         // Cleared whatever it held, so a later reader gets null.
         Mvx.IoCProvider.Resolve<INavigationParameter>().Parameter = null;
      }
        #region
      public string DoneText
      {
			get => RSCommonUtility.GetLocalizedString("UserSetup_Lbl_Done");
      }
        public string NameHintText
        {
            get => RSCommonUtility.GetLocalizedString("Registration_Lbl_Name");
        }
        public string EmailHintText
        {
            get => RSCommonUtility.GetLocalizedString("Registration_Lbl_Email");
        }
        public string MobNumHintText
        {
            get => RSCommonUtility.GetLocalizedString("Registration_Lbl_MobNum");
        }
        public string SignUpText
        {
            get => RSCommonUtility.GetLocalizedString("Registration_Lbl_HeaderTitle");
        }
        #endregion
        public User User
        {
            get => _user; set
            {
                _user = value;
                RaisePropertyChanged(() => User);
            }
        }

        public IMvxCommand DoneCommand

        {
            get
            {
                return new MvxAsyncCommand(Done);
            }
        }
        async Task  Done()
        {
            UserService userSvc = new UserService();
            var validator = new SetupUserDetailValidator();
            var results = validator.Validate(User);
			if (results.IsValid)
            {
                App.StartIndicator("");
                User userDetail;
                // Social registration is used only for a Facebook user with no email; its returned
                // email and token replace the stored username and token.
                if (!string.IsNullOrEmpty(User.FacebookUId) && string.IsNullOrEmpty(User.Email))
                {
                    userDetail = await userSvc.RegisterBySocialMedia(User);
                    if (userDetail != null)
                    {
                        //saving facebook login detail in secure storage
                        CrossSecureStorage.Current.SetValue("Username_Key", userDetail.Email);
                        CrossSecureStorage.Current.SetValue("Token", userDetail.Token);
                    }
                }
                else
                {
                    userDetail = await userSvc.UpdateUserInfo(User);
                }

                // A null result leaves this screen open with no message; the indicator is stopped
                // either way.
                if (userDetail != null)
                {
					App.User = userDetail;
					RSCommonUtility.SerializeModelOnDisk(userDetail, Constants.CachedLoginViewModelPath());
                    await navigationSVC.Navigate<PrivacyViewModel>();
                    await navigationSVC.Close(this);
                }
                App.StopIndicator();
            }
            else
            {
                RSCommonUtility.DisplayAlert(
               results.GetErrors(),
               RSCommonUtility.GetLocalizedString("Common_Error_Title"),
               RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));

            }

        }
        public IMvxCommand CloseCommand

        {
            get
            {
                // The command takes a bool from the view telling whether this screen has another
                // below it.
                return new MvxAsyncCommand<bool>(Close);
            }
        }
        async Task Close(bool isNotRootInStack)
        {
            // Logout runs first, so credentials are already cleared when navigation starts.
            Logout();
            await navigationSVC.Close(this);
            // When this screen was the root, login is opened after closing it.
            if (!isNotRootInStack)
            {
			 await navigationSVC.Navigate<LoginViewModel>();
            }
        }
    }
}
