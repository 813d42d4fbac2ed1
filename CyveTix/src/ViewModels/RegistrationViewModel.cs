/*
 * Drives the sign-up form through localized label properties, bound input fields with change
 * notification, and commands for signing in or up. SignUp builds a User from the trimmed fields,
 * checks it with RegistrationValidator and then with a local password rule, and registers it with
 * the referral code. After the user dismisses the server's message, it stores the account and
 * routes onward through the base class as a newly registered user.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using CyveTix.Model;
using CyveTix.Services;

namespace CyveTix.ViewModels
{
    public class RegistrationViewModel : RSBaseViewModel
    {
        /// <summary>
        /// Created once in the constructor and reused for every sign-up attempt.
        /// </summary>
        private readonly FluentValidation.IValidator _validator;

        public RegistrationViewModel()
        {
            // DOB starts empty, so a birthdate is sent only if the user picks one; DefaultDOB
            // holds the date eighteen years before now in MM/dd/yyyy.
            _dob = "";
            _defaultdob = (DateTime.Now.AddYears(-18)).ToString("MM/dd/yyyy");
            _validator = new RegistrationValidator();
            // Set through the property so the default +1 code is raised to the bound view.
            MobCode="+1";
        }

        #region SignUpTexts/text
        public string NameHintText
        {
            get => RSCommonUtility.GetLocalizedString("Registration_Lbl_Name");
        }
        public string EmailHintText
        {
            get => RSCommonUtility.GetLocalizedString("Registration_Lbl_Email");

        }
        public string PasswordHintText
        {
            get => RSCommonUtility.GetLocalizedString("Registration_Lbl_Password");
        }
        public string ConfirmPasswordHintText
        {
            get => RSCommonUtility.GetLocalizedString("Registration_Lbl_ConfirmPassword");
        }
        public string SignUpText
        {
            get => RSCommonUtility.GetLocalizedString("Registration_Lbl_HeaderTitle");
        }
        public string SignUpUpperCaseText
        {
			get => RSCommonUtility.GetLocalizedString("Login_Button_SignUp");
        }
        public string AlreadyHaveAccountText
        {
			get => RSCommonUtility.GetLocalizedString("Register_Lbl_AlreadyHaveAnAccount");
        }
        public string SignInBtnText
        {
            get => RSCommonUtility.GetLocalizedString("Login_Header_SignIn");
        }
        public string BirthDateHintText
        {
            get => RSCommonUtility.GetLocalizedString("Registration_Lbl_DOB");
        }
        public string MobNumHintText
        {
            get => RSCommonUtility.GetLocalizedString("Registration_Lbl_MobNum");
        }
        public string LoginText
        {
            get => RSCommonUtility.GetLocalizedString("Registration_Lbl_SideHeaderTitle");
        }
        public string PassswordRuleNote
        {
			get => RSCommonUtility.GetLocalizedString("PassswordRule_Note");
        }
        public string PassswordRule
        {
			get => RSCommonUtility.GetLocalizedString("PassswordRule");
        }
        #endregion



        #region Properties
        /// <summary>
        /// Each field below raises its change notification on every set, even when the value is
        /// unchanged.
        /// </summary>
        private string _name;
        public string Name
        {
            get => _name; set
            {
                _name = value;
                RaisePropertyChanged(() => Name);
            }

        }

        private string _email;
        public string Email
        {
            get => _email; set
            {
                _email = value;
                RaisePropertyChanged(() => Email);
            }
        }

        private string _password;
        public string Password
        {
            get => _password; set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
            }
        }

        private string _confirmPassword;
        public string ConfirmPassword
        {
            get => _confirmPassword; set
            {
                _confirmPassword = value;
                RaisePropertyChanged(() => ConfirmPassword);
            }
        }

        private string _dob;
        public string DOB
        {
            get => _dob; set
            {
                _dob = value;
                RaisePropertyChanged(() => DOB);
            }
        }

      

        private string _defaultdob;
        public string DefaultDOB
        {
            get => _defaultdob; set
            {
                _defaultdob = value;
                RaisePropertyChanged(() => DefaultDOB);
            }
        }

        private string _referralCode;
        public string ReferralCode
        {
            get => _referralCode; set
            {
                _referralCode = value;
                RaisePropertyChanged(() => ReferralCode);
            }
        }

		private string _mobCode;
		public string MobCode
		{
			get => _mobCode; set
			{
				_mobCode = value;
				RaisePropertyChanged(() => MobCode);
			}
		}

		private string _mobNum;
		public string MobNum
		{
			get => _mobNum; set
			{
				_mobNum = value;
				RaisePropertyChanged(() => MobNum);
			}
		}

        #endregion

        public IMvxCommand ShowSignInCommand
        {
            get
            {
                return new MvxAsyncCommand(ShowSignIn);
            }
        }
        /// <summary>
        /// Opens the login screen on top of this one, whereas SignInNavigation below goes back by
        /// closing this view.
        /// </summary>
        private async Task ShowSignIn()
        {
            await this.navigationSVC.Navigate<LoginViewModel>();
        }
        public IMvxCommand SignInNavigationCommand
        {
			get
			{
				return new MvxAsyncCommand(SignInNavigation);
			}
        }
        private async Task SignInNavigation()
        {
			await this.navigationSVC.Close(this);
        }
        public IMvxCommand SignUpCommand
        {

            get
            {
                return new MvxAsyncCommand(SignUp);
            }
        }
        async Task SignUp()
        {
            RootUserObject userDetail;
            var user = new User();
            // Empty fields stay null on the User for the validator to reject; TrimEnd removes only
            // trailing whitespace, so a leading space is kept.
            if (!string.IsNullOrEmpty(Name))
            {
                user.Name = Name.TrimEnd();
            }
            if (!string.IsNullOrEmpty(Email))
            {
                user.Email = Email.TrimEnd();
            }
			if (!string.IsNullOrEmpty(DOB))
			{
				// Read with US month/day ordering and sent as yyyy-MM-dd.
				user.birthdate = (Convert.ToDateTime(DOB, new CultureInfo("en-US"))).ToString("yyyy-MM-dd");
			}
            // Passwords are copied as typed, without trimming.
            user.Password = Password;
            user.ConfirmPassword = ConfirmPassword;
            user.MobCode = MobCode;
			if (!string.IsNullOrEmpty(MobNum))
			{
				user.MobNum = MobNum.TrimEnd();
			}

            var result = _validator.Validate(user);

            if (result.IsValid)
            {
				// A second password rule runs after the validator and needs at least 8 characters
				// with at least one digit and one letter, so "abcdefg1" passes but "abcdefgh"
				// fails.
				if (Password.Length >= 8 &&
					Password.Any(char.IsDigit) &&
					Password.Any(char.IsLetter))
				{
					App.StartIndicator("");
					var userSvc = new UserService();
					// The referral code is passed alongside the User rather than on it.
					userDetail = await userSvc.DoRegistration(user, ReferralCode);
					// A null result shows no alert here; the indicator is still stopped below.
					if (userDetail != null)
					{
						RSCommonUtility.DisplayAlert(
		userDetail.message,
		RSCommonUtility.GetLocalizedString("Common_Success_Title"),
		RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"),
		 async () =>
		{
			// true marks a new registration, so routing sends a user without a mobile number to
			// detail setup.
			await SaveUserDetailAndNavigateToNextView(userDetail.user, Password, true);


		}
		);
					}
				}
				else
				{
					// Uses the localized rule text as the message under a fixed title.
					RSCommonUtility.DisplayAlert(PassswordRule,
					 "Password not valid",
					 RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
				}
            }
            else
            {
                RSCommonUtility.DisplayAlert(
                  result.GetErrors(),
                  RSCommonUtility.GetLocalizedString("Common_Error_Title"),
                  RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));


            }
            // Runs on every path, including the failure branches where the indicator was never
            // started.
            App.StopIndicator();
        }
    }

}
