/*
 * Backs the profile-edit screen for a User handed over through the shared INavigationParameter.
 * The constructor normalizes that User's birthdate to MM/dd/yyyy, sets a blank mobile code to
 * "+1", then clears the parameter. Saving turns the birthdate into yyyy-MM-dd, validates with
 * UpdateProfileValidator and sends the update. It then rewrites the cached login user on disk and
 * closes the screen once the success alert is dismissed.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Logging;
using MvvmCross.ViewModels;
using CyveTix.Interfaces;
using CyveTix.Model;
using CyveTix.Services;
using CyveTix.Validators;

namespace CyveTix.ViewModels
{
    public class ProfileEditViewModel : RSBaseViewModel
    {
        IFileLogService fileLogService;
        private bool _isReferralCodeVisible;
        public ProfileEditViewModel()
        {
            var navigationParameter = Mvx.IoCProvider.Resolve<INavigationParameter>();
            fileLogService = Mvx.IoCProvider.Resolve<IFileLogService>();
            User = (navigationParameter.Parameter as User);
			// The referral-code field is only decided for Facebook-linked users; for others it
			// keeps its default false and stays hidden.
			if (User != null && User.FacebookUId != null)
			{
				IsReferralCodeVisible = !User.HasReferralCode;
			}
            // The null check guards the whole try, so a missing User skips the birthdate handling;
            // any conversion failure is logged and the birthdate falls back to eighteen years
            // before now.
            if (User != null)
            try
            {
                
				if (!string.IsNullOrWhiteSpace(User.birthdate))
				{
					// Reads the stored value with US month/day ordering so it is held in
					// MM/dd/yyyy form while editing.
					User.birthdate = (Convert.ToDateTime(User.birthdate, new CultureInfo("en-US"))).ToString("MM/dd/yyyy");
				}
				else
				{
					User.birthdate = (DateTime.Now.AddYears(-18)).ToString("MM/dd/yyyy");
				}
            }
            catch (Exception ex)
            {
                var StringExceptionLabel = RSCommonUtility.GetLocalizedString("Common_Log_Error_Exception");

                fileLogService.SaveLogData(StringExceptionLabel + "Edit Profile" + ex.Message.ToString(), true);
                User.birthdate = (DateTime.Now.AddYears(-18)).ToString("MM/dd/yyyy");
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Birthdate is in invalid format or null setting it to default");
            }
			if (User != null && string.IsNullOrWhiteSpace(User.MobCode))
			{
				User.MobCode = "+1";
			}

            // Clearing the shared parameter means a later reader gets null instead of this User.
            Mvx.IoCProvider.Resolve<INavigationParameter>().Parameter = null;
        }

		public bool IsReferralCodeVisible
        {
			get => _isReferralCodeVisible; set { _isReferralCodeVisible = value;
               RaisePropertyChanged(() => IsReferralCodeVisible);
            }

        }

        private User _user;
        public User User
        {
            get => _user; set
            {
                _user = value;
                RaisePropertyChanged(() => User);
            }
        }

        public IMvxCommand SaveUserCommand
        {
            get
            {
                return new MvxAsyncCommand(UpdateUserDetail);
            }
        }
        async Task UpdateUserDetail()
        {
            var UserDialogs = Mvx.IoCProvider.Resolve<IUserDialogs>();
            App.StartIndicator("");
            UserService userSvc = new UserService();
            // UpdateUserInfo receives the yyyy-MM-dd form; this rewrites the bound User itself, so
            // the value stays in that form even when validation fails.
            User.birthdate = (Convert.ToDateTime(User.birthdate, new CultureInfo("en-US"))).ToString("yyyy-MM-dd");
            var validator = new UpdateProfileValidator();
            var results = validator.Validate(User);
            if (results.IsValid)
            {

                var userDetail = await userSvc.UpdateUserInfo(User);
                if (userDetail != null)
                {

                    // Once a Facebook-linked user without a referral code has saved and now has
                    // MyReferralCode, the flag is set and the field is hidden.
                    if (User.FacebookUId != null && !User.HasReferralCode)
                    {
                        if (User.MyReferralCode != null)
                        {
                            User.HasReferralCode = true;
                        }
                        IsReferralCodeVisible = !User.HasReferralCode;
                    }
                    // Rewriting the cache lets ProfileViewModel.ReloadUserDetail pick up the
                    // edited values.
                    RSCommonUtility.SerializeModelOnDisk(User, Constants.CachedLoginViewModelPath());
                    RSCommonUtility.DisplayAlert("User detail updated successfully",
                                                 RSCommonUtility.GetLocalizedString("Common_Success_Title"),
                                                 RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"),
                                                 () => {
                                                     // Closing waits until the user taps the alert's
                                                     // button.
                                                     this.navigationSVC.Close(this); });
                    
                }
            }
            else
            {
                RSCommonUtility.DisplayAlert(

					results.GetErrors(), RSCommonUtility.GetLocalizedString("Common_Error_Title"),
                      RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
            }
            App.StopIndicator();
        }

    }
}
