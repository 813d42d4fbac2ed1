/*
 * Changes the signed-in user's password using three bound text fields. ChangePassword copies them
 * into a User, runs ChangePasswordValidator, and then checks that the new password has at least
 * eight characters with at least one digit and one letter before calling UserService. On success
 * it shows an alert whose OK button closes the screen, and it clears the fields. A rule failure
 * shows an alert and leaves the fields as typed. The caption properties supply localized labels
 * for the view.
 */
using Acr.UserDialogs;
using FluentValidation;
using CyveTix.Model;
using CyveTix.Properties;
using CyveTix.Services;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core;
using MvvmCross.Commands;
using FluentValidation.Results;
using CyveTix.Helpers;

namespace CyveTix.ViewModels
{
    public class ChangePasswordViewModel : RSBaseViewModel
    {
        
        /// <summary>
        /// Created in the constructor and used only by ChangePassword.
        /// </summary>
        private readonly IValidator _validator;

        private string _oldPassword;

        public string OldPassword
        {
            get { return _oldPassword; }
            set
            {
                _oldPassword = value;
                RaisePropertyChanged(() => OldPassword);
            }
        }

        private string _newPassword;

        public string NewPassword
        {
            get { return _newPassword; }
            set
            {
                _newPassword = value;
                RaisePropertyChanged(() => NewPassword);
            }
        }

        private string _confirmPassword;

        public string ConfirmPassword
        {
            get { return _confirmPassword; }
            set
            {
                _confirmPassword = value;
                RaisePropertyChanged(() => ConfirmPassword);
            }
        }


        public ChangePasswordViewModel()
        {
            _validator = new ChangePasswordValidator();
        }

        public IMvxCommand ChangePasswordCommand
        {
            // A new async command is created each time the property is read.
            get { return new MvxAsyncCommand(ChangePassword); }
        }

        public string OldPasswordCaptionText   //to change text in viewcontrol.
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("ChangePassword_Lbl_OldPassword");
            }
        }

        public string NewPasswordCaptionText  //to change text in viewcontrol.
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("ChangePassword_Lbl_NewPassword");
            }
        }

        public string ConfirmPasswordCaptionText   //to change text in viewcontrol.
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("ChangePassword_Lbl_ConfirmPassword");
            }
        }

        public string PassswordRuleNote
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("PassswordRule_Note");
            }
        }

        /// <summary>
        /// Localized rule text, also used as the message of the alert shown when the new password
        /// fails the length or character check.
        /// </summary>
        public string PassswordRule
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("PassswordRule");
            }
        }

        private async Task ChangePassword()
        {
            IUserDialogs userDialog = MvvmCross.Mvx.IoCProvider.Resolve<IUserDialogs>();
            User currentUser = RSCommonUtility.DeserializedModelFromDisk<User>(Constants.CachedLoginViewModelPath());
            // This User is built only as input for the validator; the service receives the three
            // strings directly.
            User oUserInfo = new User();
            oUserInfo.OldPassword = OldPassword;
            oUserInfo.Password = NewPassword;
            oUserInfo.ConfirmPassword = ConfirmPassword;

            ValidationResult results = _validator.Validate(oUserInfo);
            if (results.IsValid)
            {
                // Runs only after the validator passes. For example, "abcdefg1" passes with eight
                // characters, a digit and letters, while "abcdefgh" fails for lack of a digit. Any
                // Unicode letter or digit counts.
                if (NewPassword.Length >= 8 && NewPassword.Any(char.IsDigit) && NewPassword.Any(char.IsLetter))
                {
                    App.StartIndicator("");

                    var objUserService = new UserService();
                    var isSuccess = await objUserService.ChangePassword(NewPassword, ConfirmPassword, OldPassword);
                    if (isSuccess)
                    {
                        // The callback closes this screen when OK is tapped; the fields are
                        // cleared once the alert call returns.
                        RSCommonUtility.DisplayAlert("Password changed successfully", RSCommonUtility.GetLocalizedString("Common_Success_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"), () =>
                        {
                            navigationSVC.Close(this);
                        });
                        OldPassword = "";
                        NewPassword = "";
                        ConfirmPassword = "";
                    }

                    // Also reached when the service reports failure, which shows no message here.
                    App.StopIndicator();
                }
                else
                {
                    RSCommonUtility.DisplayAlert(PassswordRule, "Password not valid", RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
                }
            }
            else
            {
                // Shows the validator's errors from results under the localized error title.
                RSCommonUtility.DisplayAlert(results.GetErrors(), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
            }
        }
    }
}
