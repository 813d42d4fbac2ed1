/*
 * Runs the sign-in screen. A password login copies the entered UserName and Password into a User,
 * checks it with LoginValidator and authenticates it through UserService. Facebook, Apple and
 * Google logins first try to authenticate an existing linked account. When no account comes back,
 * they build a new User from the provider's data and register it, except that the Facebook and
 * Apple paths skip registration when no email was given. Every path that reaches the server ends
 * in SaveUserDetailAndNavigateToNextView, whose last argument is true only when a registration
 * call was made. The busy indicator is started before service calls and stopped at the end of each
 * flow.
 */
#region "UserDefined Refs"
using System;
using System.Threading.Tasks;
using CyveTix.Model;
using MvvmCross;
using MvvmCross.Commands;
using CyveTix.Services;
using FluentValidation;
using CyveTix.Helpers;
using MetroLog;
using CyveTix.Interfaces;
using CyveTix;
#endregion

namespace CyveTix.ViewModels
{
    public class LoginViewModel : RSBaseViewModel
    {
        private string _userName;
        private string _password;

        public LoginViewModel() : base()
        {
        }

        #region "Properties"

        /// <summary>
        /// The setter raises a change notification on every assignment, even when the value is
        /// unchanged, unlike the SetProperty-based properties elsewhere in these view models.
        /// </summary>
        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
                RaisePropertyChanged(() => UserName);
            }
        }

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
            }
        }
        #endregion

        #region "SignUp Command"

        /// <summary>
        /// Each read of this getter builds a new MvxCommand, so two bindings that read it get two
        /// separate command instances; the same holds for SignInCommand, ForgotPasswordCommand and
        /// GoogleLoginCommand.
        /// </summary>
        public IMvxCommand SignUpCommand
        {
            get
            {
                return (new MvxCommand(SignUp));
            }
        }

        private void SignUp()
        {
            navigationSVC.Navigate<RegistrationViewModel>();
        }
        #endregion "SignUp"

        #region "SignIn"

        public IMvxCommand SignInCommand
        {
            get
            {
                return (new MvxAsyncCommand(SignIn));
            }
        }

        private async Task SignIn()
        {
            // Email and Password are copied only when non-empty, so blank input leaves the User's
            // defaults in place and LoginValidator decides whether that passes; only the email is
            // trimmed, the password is sent exactly as typed.
            User userDetailModel = new User();

            if (!String.IsNullOrEmpty(UserName))
            {
                userDetailModel.Email = UserName.Trim();
            }

            if (!String.IsNullOrEmpty(Password))
            {
                userDetailModel.Password = Password;
            }

            var validator = new LoginValidator();
            var results = validator.Validate(userDetailModel);

            // The indicator is started only on the valid path, while StopIndicator below runs on
            // both paths, including after the error alert.
            if (results.IsValid)
            {
                App.StartIndicator("");
                UserService service = new UserService();
                // The authorization result goes straight on with ismailUpdated false, because this
                // path never creates an account.
                var user = await service.DoAuthorization(userDetailModel);
                await SaveUserDetailAndNavigateToNextView(user, Password, false);
            }
            else
            {
                // GetErrors gathers the validator's messages into a single string shown under
                // localized title and button texts.
                RSCommonUtility.DisplayAlert(results.GetErrors(), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
            }

            App.StopIndicator();
        }

        /// <summary>
        /// This function is used to log in by social media
        /// </summary>
        /// <param name="facebookid">Users Social Media identifier</param>
        /// <param name="name">Name given in social media</param>
        /// <param name="email">Email given in social media  and to be verified via Signup process</param>
        /// <param name="birthdate">Birthdateverified via Signup process</param>
        /// 
        public async void LogInBySocialMedia(string facebookid, string name, string email, string birthdate)
        {
            // Being async void, callers cannot await this method or catch its exceptions; the
            // indicator stays up until the final StopIndicator is reached.
            App.StartIndicator("");
            UserService client = new UserService();  
            // A null result means no account is linked to this social id and email, which leads to
            // the registration branch below.
            var user = await client.DoSocialAuthorization(facebookid, email);

            bool ismailUpdated = false;
            if (user == null)
            {
                User newUser = new User();
                newUser.Name = name;
                newUser.FacebookUId = facebookid;                
                newUser.Email = email;
                newUser.birthdate = birthdate;

                // Without an email no registration call is made, so the unsaved newUser is passed
                // on with ismailUpdated still false.
                if(email == null)
                {                    
                    user = newUser;
                }
                else
                {
                    user = await client.RegisterBySocialMedia(newUser);
                    ismailUpdated = true;
                }
            }
	      // The Password property is passed as it stands, which for a social login holds whatever
	      // the password field contained.
	      await SaveUserDetailAndNavigateToNextView(user, Password, ismailUpdated);

            App.StopIndicator();
        }

        /// <summary>
        /// This function is used to log in by Apple sign in
        /// </summary>
        /// <param name="appleUser">User details given by Apple sign in</param>
        /// <param name="message">Message given by Apple sign in</param>
        /// 
        public async void LogInByAppleSignIn(AppleUser appleUser, string message)
        {
            App.StartIndicator("");
            UserService client = new UserService();
            // Mirrors the social media flow, with the Apple user identifier and email as the
            // lookup keys.
            var user = await client.DoAppleLogin(appleUser.UserIdentifier, appleUser.Email);

            bool ismailUpdated = false;
            if (user == null)
            {
                User newUser = new User();
                newUser.Name = appleUser.FullName;
                newUser.AppleUserIdentifire = appleUser.UserIdentifier;
                newUser.AppleJWTToken = appleUser.IdentityToken;
                newUser.AppleAuthCode = appleUser.AuthorizationCode;
                newUser.AppleAppAudience = appleUser.AppleAppAudience;
                newUser.AppleJWTTokenNew = appleUser.IdentityTokenOld;
                newUser.Email = appleUser.Email;
                newUser.birthdate = null;

                // As in the social media flow, a missing Apple email skips RegisterByApple and
                // forwards the unsaved user with ismailUpdated false.
                if (appleUser.Email == null)
                {
                    user = newUser;
                }
                else
                {
                    user = await client.RegisterByApple(newUser);
                    ismailUpdated = true;
                }
            }
	     await SaveUserDetailAndNavigateToNextView(user, Password, ismailUpdated);

            App.StopIndicator();
        }
        #endregion "SignIn"

        #region "Forgot Password"

        public IMvxCommand ForgotPasswordCommand
        {
            get
            {
                return (new MvxCommand(ForgotPassword));
            }
        }

        private void ForgotPassword()
        {
            navigationSVC.Navigate<ForgotPasswordViewModel>();
        }
        #endregion "Forgot Password"

        #region "Social Integrations"
        public IMvxCommand GoogleLoginCommand
        {
            get
            {
                return (new MvxCommand(DoGoogleLoginCommand));
            }
        }

        /// <summary>
        /// The Google manager is resolved from the IoC container on each tap; Logout runs before
        /// Login, so any earlier session in that manager is ended before the callback-driven login
        /// begins.
        /// </summary>
        void DoGoogleLoginCommand()
        {
            var _GoogleManager = Mvx.IoCProvider.Resolve<IGoogleManager>();
            _GoogleManager.Logout();
            _GoogleManager.Login(OnLoginComplete);
        }

        private async void OnLoginComplete(GoogleUser googleUser, string message)
        {
            // Waits 100 ms before continuing. When googleUser is null, nothing else happens and no
            // indicator is started or stopped.
            await Task.Delay(100);

            if (googleUser!=null)
            {
                App.StartIndicator("");
                UserService client = new UserService();
                
                var user = await client.DoGoogleAuthorization(googleUser.Id, googleUser.Email);

                bool ismailUpdated = false;
                // Unlike the Facebook and Apple flows, there is no email check here, so a missing
                // account always leads to RegisterByGoogle and ismailUpdated true.
                if(user == null)
                {
                    User newUser = new User();
                    newUser.Name = googleUser.FullName;
                    newUser.GoogleUserId = googleUser.Id;
                    newUser.Email = googleUser.Email;
                    newUser.birthdate = null;
                    user = await client.RegisterByGoogle(newUser);
                    ismailUpdated = true;
                }
                // Null is passed as the password because this login carries no password of its
                // own.
                await SaveUserDetailAndNavigateToNextView(user, null, ismailUpdated);

                App.StopIndicator();
            }
        }

        #endregion "Social Integration"

        /// <summary>
        /// These caption properties call GetLocalizedString on every read, so the text follows the
        /// current localization without being stored.
        /// </summary>
        public string LoginCaptionText
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("Login_Lbl_Username");
            }
        }
        public string PasswordCaptionText
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("Login_Lbl_Password");
            }
        }

        public string ForgotPasswordBtnText
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("Login_Button_ForgotPassword");
            }
        }

        public string SignInBtnText
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("Login_Button_SignIn");
            }
        }

        public string DontHaveAccountText
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("Login_Title_DontHaveAccount");
            }
        }

        public string SignupBtnText
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("Login_Button_SignUp");
            }
        }

        public string SignUpLowerCaseText
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("Registration_Lbl_HeaderTitle");
            }
        }

        public string SignInLowerCaseText
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("Login_Header_SignIn");
            }
        }

        public string ForgotPasswordText
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("Login_Forgot_Password");
            }
        }

    }
}
