/*
 * Backs the forgot-password screen. ResetPasswordCommand sends the entered user name to
 * UserService.ForgotPassword. On a non-null response it shows the server's message and closes the
 * screen once the alert is dismissed. The caption properties are read from localized resources
 * each time they are accessed.
 */
using System.Threading.Tasks;
using MvvmCross.Commands;
using CyveTix.Model;
using CyveTix.Services;

namespace CyveTix.ViewModels
{
    public class ForgotPasswordViewModel : RSBaseViewModel
    {
        string _userName;
        string _responseText;

        #region properties
        public string UserName
        {
            get => _userName;
            set
            {
                _userName = value;
                RaisePropertyChanged(() => UserName);
            }
        }

        public string ResponseText
        {
            get => _responseText;
            set
            {
                _responseText = value;
                RaisePropertyChanged(() => ResponseText);
            }
        }

        #endregion

        #region commands
        /// <summary>
        /// The property is expression-bodied, so each read builds a new command instance.
        /// </summary>
        public IMvxCommand NavigateToLoginCommand => new MvxCommand(NavigateToLogin);

        void NavigateToLogin()
        {
            this.navigationSVC.Close(this);
        }


        /// <summary>
        /// Like the command above, each read builds a new MvxAsyncCommand.
        /// </summary>
        public IMvxCommand ResetPasswordCommand => new MvxAsyncCommand(ResetPassword);

        private async Task ResetPassword()
        {
            UserService service = new UserService();
            // A null or empty user name never reaches the service. The else branch uses the email
            // caption text as the alert message instead.
            if (!string.IsNullOrEmpty(UserName))
            {
                App.StartIndicator("");
                var response = await service.ForgotPassword(UserName);
                App.StopIndicator();
                // A null response, after the indicator is stopped, shows nothing and leaves the
                // screen open.
                if (response != null)
                {
                    RSCommonUtility.DisplayAlert(response.message, RSCommonUtility.GetLocalizedString("Common_Success_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"), () =>
                    {
                       
                           // The screen closes only from the alert's callback, so it stays until
                           // the user taps OK.
                           this.navigationSVC.Close(this);
                       
                    });
                }
            }
            else
            {
                RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("ForgotPassword_Lbl_Email"), "Error", "Ok");
                App.StopIndicator();
            }
        }

        #endregion
        #region Title Texts
        public string EmailCaptionText => RSCommonUtility.GetLocalizedString("ForgotPassword_Lbl_Email");
        public string ResetPasswordCaptionText => RSCommonUtility.GetLocalizedString("ForgotPassword_Lbl_Reset");
        public string ScreenTitleText => RSCommonUtility.GetLocalizedString("ScreenTitle_ForgetPassword");
        #endregion
    }
}
