/*
 * Wraps the app's account endpoints as async calls: password, Facebook, Google and Apple login and
 * registration, profile reads and updates, password reset and change, logout, push-token and
 * notification-permission reporting, notification-open tracking, verification-email resend and
 * log-file upload. Most methods follow one path: write a start line to the file log, build a
 * RestRequest for one resource with form parameters, post it through a fresh BaseClient, and
 * unwrap the typed response. Failures become a null or false result instead of an exception: a
 * WebException goes to the inherited HandleWebException, and any other exception is logged and in
 * most methods also shown as a generic localized alert. Secure storage is the state shared between
 * calls: SendPushToken writes the "PushToken" key that SetNotificationPermissionStatus later
 * reads, and RegisterByApple stores the returned Apple token there.
 */
using CyveTix.Model;
using RestSharp.Portable;
using System;
using System.Threading.Tasks;
using CyveTix.Helpers;
using CyveTix.Interfaces;
using Plugin.SecureStorage;
using Plugin.DeviceInfo;
using System.Globalization;
using MvvmCross;
using System.Net;
using System.IO;
using System.Net.Http;
using MvvmCross.Navigation;
using System.Linq;
using PCLCrypto;
using MvvmCross.Logging;
using MvvmCross.Plugin.File;

namespace CyveTix.Services

{
	/// <summary>
	/// HandleWebException, which every WebException handler below calls, is inherited rather than
	/// defined in this class. Apart from the two fields, instances keep no state between calls, so
	/// the request methods can be called in any order except where a secure storage key links them.
	/// </summary>
	public class UserService : BaseService
    {
        /// <summary>
        /// Localized prefix put in front of every exception message written to the file log; it is
        /// looked up once, when the service instance is constructed.
        /// </summary>
        private string ExceptionTitle = RSCommonUtility.GetLocalizedString("Common_Log_Error_Exception");
		/// <summary>
		/// Resolved from the MvvmCross container in a field initializer, so an IFileLogService must
		/// be registered before any UserService is constructed, or construction itself fails.
		/// </summary>
		private IFileLogService LogToFileHelper = Mvx.IoCProvider.Resolve<IFileLogService>();

		/// <summary>
		/// Call the user login service by posting email, password and os version
		/// </summary>
		/// <param name="user">User.</param>
		/// <returns>The authorization.</returns>
		public async Task<User> DoAuthorization(User user)
		{
			// The whole request sits inside the try so that any failure while building or posting
			// it falls into the catches below and the method returns null instead of throwing to
			// the caller.
			try
			{
                LogToFileHelper.SaveLogData("***** Auth service  Service Started *****", true);
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Auth service called");
                App.IsConnectedToInternet(true);
                // Resource "login". isTokenToBeSent is false here and in the other login and
                // registration calls, and true in calls made for a signed-in user such as
                // getprofile, updateprofile, changepassword and logout.
                var apiRestRequest = new RestRequest("login");
				apiRestRequest.AddParameter("email", user.Email);
                apiRestRequest.AddParameter("password", user.Password);
                // os_version comes from the device info plugin's VersionNumber, not from the User
                // object.
                apiRestRequest.AddParameter("os_version", CrossDeviceInfo.Current.VersionNumber);
                //No need to send the push token now,later when logged in this token is sent

                var obj = new BaseClient();
                // isRequestRepeated is passed as false on this call, as on most calls in this
                // class.
                var userData = await obj.ExecutePost<RootUserObject>(apiRestRequest, isTokenToBeSent:false,isRequestRepeated:false);
                // A null response falls through to the end log and returns null, the same result
                // as a caught failure, so callers cannot tell the two apart.
                if (userData != null) 
                {
                    // Only the nested user is returned; any other fields of RootUserObject are
                    // dropped here.
                    return userData.user;
                }
            }
            catch (UnVerifiedEmailIdException uex)
            {
                // This handler is listed before the WebException and Exception handlers, so this
                // exception type is handled here and never reaches the generic alert. The server's
                // message is shown as the alert text. DisplayAlertWithActionAsync is not awaited,
                // so DoAuthorization returns null as soon as the alert is raised, without waiting
                // for the user's choice.
                RSCommonUtility.DisplayAlertWithActionAsync(uex.Message, null, RSCommonUtility.GetLocalizedString("Cancel_title"),RSCommonUtility.GetLocalizedString("SendVerificationEmail"),(obj) => {
                    // When the callback receives true, a verification email is requested for the
                    // same address that was used to log in.
                    if (obj) {
                        // ResendVerificationEmail is async void and runs independently of this
                        // method, which has already returned by then.
                        ResendVerificationEmail (user.Email);
                    }
                });
            }
            catch (WebException ex)
			{
				// The message is written to the file log first, then the inherited handler deals
				// with the web failure; no generic alert is raised on this path.
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
				HandleWebException(ex);
			}
			catch (Exception ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
				// Any other exception gets the generic localized error alert, and the method then
				// continues to the end log and returns null.
				RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
			}
            finally
			{
                // finally runs on every path, including the return inside try, so this trace is
                // written on success, on a null response and on failure alike.
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Auth service ended");
			}
            // Reached only when the try did not return a user, that is on a null response or after
            // any caught exception; a successful login returns earlier and skips this line.
            LogToFileHelper.SaveLogData("*****  DoAuthorization Service Started *****", true);
            return null;
		}
		/// <summary>
		/// Call the user registration service by posting name, email and facebook id
		/// </summary>
		/// <returns>The registered user.</returns>
		/// <param name="user">User.</param>
		public async Task<User> RegisterBySocialMedia(User user)
		{
			// Same flow as DoAuthorization against resource "registerbysocialmedia", without a
			// token, returning the created user or null.
			try
			{
                LogToFileHelper.SaveLogData("***** RegisterBySocialMedia  Service Started *****", true);
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("RegisterBySocialMedia service called");
                App.IsConnectedToInternet(true);
                var apiRestRequest = new RestRequest("registerbysocialmedia");
				apiRestRequest.AddParameter("name", user.Name);
				apiRestRequest.AddParameter("email", user.Email);
                // IsNullOrEmpty lets a whitespace-only birthdate through to Convert.ToDateTime,
                // which throws FormatException; that ends in the general catch, the generic alert
                // and a null result.
                if (!string.IsNullOrEmpty(user.birthdate))
                {
                    // The stored birthdate is parsed with US rules (month first) and re-emitted as
                    // year-month-day, e.g. "03/15/2001" becomes "2001-03-15"; a string that cannot
                    // be parsed throws and ends in the generic alert.
                    apiRestRequest.AddParameter("birthdate", Convert.ToDateTime(user.birthdate,new CultureInfo("en-US")).ToString("yyyy-MM-dd"));
                }
                apiRestRequest.AddParameter("facebook_uid", user.FacebookUId);
                // api-version=2 travels in the query string, while the other fields are added as
                // regular request parameters.
                apiRestRequest.AddParameter("api-version", 2, ParameterType.QueryString);
                // mobile_number is added without any check, so an empty or null number is passed
                // to the request as it stands.
                apiRestRequest.AddParameter("mobile_number", user.MobNum);

				var obj = new BaseClient();
                var userData = await obj.ExecutePost<RootUserObject>(apiRestRequest, isTokenToBeSent: false, isRequestRepeated: false);
                if (userData != null)
                {
                    return userData.user;
                }
            }
            catch (WebException ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
                HandleWebException(ex);
			}
			catch (Exception ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
				RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
            }
            finally
			{
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("RegisterBySocialMedia service ended");
			}
            LogToFileHelper.SaveLogData("***** RegisterBySocialMedia  Service Ended *****", true);
            return null;
		}
		/// <summary>
		/// Logs in with a Facebook id and an email at "loginbysocialmedia", without a token;
		/// returns the user, or null on a null response or any caught failure.
		/// </summary>
		public async Task<User> DoSocialAuthorization(string facebookid, string emailid)
		{
			try
			{
                LogToFileHelper.SaveLogData("***** Social Auth  Service Started *****", true);
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Social Auth service called");
                App.IsConnectedToInternet(true);
                var apiRestRequest = new RestRequest("loginbysocialmedia");
				apiRestRequest.AddParameter("email", emailid);
				apiRestRequest.AddParameter("facebook_uid", facebookid);
				var obj = new BaseClient();
				var userData = await obj.ExecutePost<RootUserObject>(apiRestRequest, isTokenToBeSent: false, isRequestRepeated: false);
                if (userData != null)
                {
                    return userData.user;
                }
            }
            catch (WebException ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
                HandleWebException(ex);
			}
			catch (Exception ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
				RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
            }
            finally
			{
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Social Auth service ended");
			}
            LogToFileHelper.SaveLogData("***** Social Auth  Service Ended *****", true);
            return null;
		}
		/// <summary>
		/// Same flow as DoSocialAuthorization, but posts google_id with the email to
		/// "loginbygoogle".
		/// </summary>
		public async Task<User> DoGoogleAuthorization(string googleId, string emailId)
		{
			try
			{
                LogToFileHelper.SaveLogData("***** DoGoogleAuthorization Service Started *****", true);
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("DoGoogleAuthorization service called");
                App.IsConnectedToInternet(true);
                var apiRestRequest = new RestRequest("loginbygoogle");
				apiRestRequest.AddParameter("email", emailId);
				apiRestRequest.AddParameter("google_id", googleId);
				var obj = new BaseClient();
				var userData = await obj.ExecutePost<RootUserObject>(apiRestRequest, isTokenToBeSent: false, isRequestRepeated: false);

				if (userData != null)
                {
                    return userData.user;
                }
			}
			catch (WebException ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
                HandleWebException(ex);
			}
			catch (Exception ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
				RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
			}
            finally
			{
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("DoGoogleAuthorization service ended");
			}
            LogToFileHelper.SaveLogData("***** DoGoogleAuthorization Service Ended *****", true);
            return null;
		}

        /// <summary>
        /// Same flow as the other social logins, posting the Apple user identifier with the email
        /// to "loginbyapple".
        /// </summary>
        public async Task<User> DoAppleLogin(string appleUserID, string emailId)
        {
            try
            {
                LogToFileHelper.SaveLogData("***** DoAppleLogin Service Started *****", true);
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("DoAppleLogin service called");
                App.IsConnectedToInternet(true);
                var apiRestRequest = new RestRequest("loginbyapple");
                apiRestRequest.AddParameter("email", emailId);
                apiRestRequest.AddParameter("apple_user_identifier", appleUserID);
                var obj = new BaseClient();
                var userData = await obj.ExecutePost<RootUserObject>(apiRestRequest, isTokenToBeSent: false, isRequestRepeated: false);
                
                if (userData != null)
                {
                    return userData.user;
                }
            }
            catch (WebException ex)
            {
                LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
                HandleWebException(ex);
            }
            catch (Exception ex)
            {
                LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
                RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
            }
            finally
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("DoAppleLogin service ended");
            }
            LogToFileHelper.SaveLogData("***** DoAppleLogin Service Ended *****", true);
            return null;
        }

        /// <summary>
        /// RegisterByGoogle API will send data to backend and create db records for the user.
        /// </summary>
        /// <returns>The social authorization.</returns>
        /// <param name="user">User with user information.</param>
        public async Task<User> RegisterByGoogle(User user)
		{
			try
			{
                LogToFileHelper.SaveLogData("***** RegisterByGoogle Service Started *****", true);
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("RegisterByGoogle service called");
                App.IsConnectedToInternet(true);
                var apiRestRequest = new RestRequest("registerbygoogle");
				apiRestRequest.AddParameter("name", user.Name);
				apiRestRequest.AddParameter("email", user.Email);
                if (!string.IsNullOrEmpty(user.birthdate))
                {
                    // Same en-US parse and year-month-day reformat as in RegisterBySocialMedia; a
                    // blank or missing birthdate is left out of the request.
                    apiRestRequest.AddParameter("birthdate", Convert.ToDateTime(user.birthdate, new CultureInfo("en-US")).ToString("yyyy-MM-dd"));
                }
                // Unlike RegisterBySocialMedia, no api-version query parameter or mobile number is
                // added to this request.
                apiRestRequest.AddParameter("google_id", user.GoogleUserId);

				var obj = new BaseClient();
				var userData = await obj.ExecutePost<RootUserObject>(apiRestRequest, isTokenToBeSent: false, isRequestRepeated: false);
                if (userData != null)
                {
                    return userData.user;
                }
            }
            catch (WebException ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
                HandleWebException(ex);
            }
            catch (Exception ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
				RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
			}
            finally
			{
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("RegisterByGoogle service ended");
			}
            LogToFileHelper.SaveLogData("***** RegisterByGoogle Service Ended *****", true);
            return null;
		}

        /// <summary>
        /// Registers an Apple account: beyond name, email and optional birthdate it forwards the
        /// password and every Apple credential field of the User unchanged.
        /// </summary>
        public async Task<User> RegisterByApple(User user)
        {
            try
            {
                LogToFileHelper.SaveLogData("***** RegisterByApple Service Started *****", true);
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("RegisterByApple service called");
                App.IsConnectedToInternet(true);
                var apiRestRequest = new RestRequest("registerbyapple");
                apiRestRequest.AddParameter("name", user.Name);
                apiRestRequest.AddParameter("email", user.Email);
                if (!string.IsNullOrEmpty(user.birthdate))
                {
                    apiRestRequest.AddParameter("birthdate", Convert.ToDateTime(user.birthdate, new CultureInfo("en-US")).ToString("yyyy-MM-dd"));
                }
                apiRestRequest.AddParameter("password", user.Password);
                apiRestRequest.AddParameter("apple_user_identifier", user.AppleUserIdentifire);
                apiRestRequest.AddParameter("apple_jwt_token", user.AppleJWTToken);
                apiRestRequest.AddParameter("apple_jwt_token_new", user.AppleJWTTokenNew);
                apiRestRequest.AddParameter("apple_authorization_code", user.AppleAuthCode);
                apiRestRequest.AddParameter("apple_app_audience", user.AppleAppAudience);
                // The request carries an explicit form-urlencoded Content-Type header, which no
                // other request in this class sets.
                apiRestRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");

                var httpclient = new HttpClient();
                httpclient.Timeout = TimeSpan.FromSeconds(360);

                var obj = new BaseClient();
                var userData = await obj.ExecutePost<RootUserObject>(apiRestRequest, isTokenToBeSent: false, isRequestRepeated: false);
                if (userData != null)
                {
                    // When the returned user carries an AppleJWTToken it is saved in secure
                    // storage under the identifier that was sent plus "AppleJWT", e.g. identifier
                    // "abc" gives the key "abcAppleJWT".
                    if (!string.IsNullOrEmpty(userData.user.AppleJWTToken))
                    {
                        CrossSecureStorage.Current.SetValue(user.AppleUserIdentifire + "AppleJWT", userData.user.AppleJWTToken);
                    }
                    return userData.user;
                }
            }
            catch (WebException ex)
            {
                LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
                HandleWebException(ex);
            }
            catch (Exception ex)
            {
                LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
                RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
            }
            finally
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("RegisterByApple service ended");
            }
            LogToFileHelper.SaveLogData("***** RegisterByApple Service Ended *****", true);
            return null;
        }

		/// <summary>
		/// This API added for sending push notifiication token to API to keep track of users working devices
		/// </summary>
		/// <param name="token">Push token.</param>
		/// <param name="isEnabled">Whether notifications are permitted.</param>
		public async Task SendPushTokenAndNotiPermissionStatus(string token, bool isEnabled)
		{
			// Order matters: SendPushToken saves the token under "PushToken" only after its post
			// completes, and SetNotificationPermissionStatus reads that key. The permission call
			// runs even when SendPushToken returned false, and then sends whatever token was
			// stored earlier, or none.
			await SendPushToken(token);
			await SetNotificationPermissionStatus(isEnabled);
		}

		public async Task<bool> SendPushToken(string token) 
		{
			try
			{
				// A null, empty or whitespace token returns false before any file log or request;
				// since that return is inside try, the finally trace still runs.
				if (string.IsNullOrWhiteSpace(token))
				{
					return false;
				}

				LogToFileHelper.SaveLogData("***** SendPushToken  Service Started *****", true);
				Mvx.IoCProvider.Resolve<IMvxLog>().Trace("SendPushToken service called");
				App.IsConnectedToInternet(true);
				var apiRestRequest = new RestRequest("setpushtoken");
				apiRestRequest.AddParameter("push_token", token);
				apiRestRequest.AddParameter("os_version", CrossDeviceInfo.Current.VersionNumber);
				// version_number=3 is sent as a form parameter and api-version=3 in the query,
				// while most other calls here use api-version 2.
				apiRestRequest.AddParameter("version_number", 3);
				apiRestRequest.AddParameter("app_version", Settings.CurrentAppVersionName);
				// PlayerId is read with an empty default, and only a non-blank value is added to
				// the request as player_id.
				var deviceToken = CrossSecureStorage.Current.GetValue("PlayerId",string.Empty);
                if (!string.IsNullOrWhiteSpace(deviceToken))
				{
					apiRestRequest.AddParameter("player_id", deviceToken);
				}
                // AddOrUpdateParameter replaces any api-version already on the request instead of
                // adding a second one.
                apiRestRequest.AddOrUpdateParameter("api-version", 3, ParameterType.QueryString);

                var obj = new BaseClient();
				// The response is not inspected: the token is saved and true returned whenever
				// ExecutePost does not throw, even if it yields null.
				var userData = await obj.ExecutePost<RSSuccess>(apiRestRequest, isTokenToBeSent: true, isRequestRepeated: false);
                CrossSecureStorage.Current.SetValue("PushToken", token);
                return true;
			}
			catch (WebException ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
                HandleWebException(ex);
			}
			catch (Exception ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
				RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
			}
            finally
			{
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("SendPushToken service ended");
			}
            LogToFileHelper.SaveLogData("***** SendPushToken  Service Ended *****", true);
			return false;
		}

		public async Task<bool> SetNotificationPermissionStatus(bool isEnabled)
		{
			try
			{
				LogToFileHelper.SaveLogData("***** SendStatusOfNotificationPermission  Service Started *****", true);
				Mvx.IoCProvider.Resolve<IMvxLog>().Trace("SendStatusOfNotificationPermission service called");
				App.IsConnectedToInternet(true);
				var apiRestRequest = new RestRequest("setnotipermission");
                // push_token is added only when an earlier SendPushToken stored one; otherwise the
                // permission status is sent without any token.
                if (CrossSecureStorage.Current.HasKey("PushToken"))
                {
                    apiRestRequest.AddParameter("push_token", CrossSecureStorage.Current.GetValue("PushToken"));

                }
                apiRestRequest.AddParameter("os_version", CrossDeviceInfo.Current.VersionNumber);
				apiRestRequest.AddParameter("version_number", 3);
				// Needs App.User to be set: a null App.User throws NullReferenceException here,
				// which lands in the general catch and gives false.
				apiRestRequest.AddParameter("student_id", App.User.id);
				apiRestRequest.AddParameter("app_version", Settings.CurrentAppVersionName);
				apiRestRequest.AddParameter("api-version", 2, ParameterType.QueryString);
				// The permission flag is sent as 1 for enabled and 0 for disabled.
				apiRestRequest.AddParameter("notification_permission", isEnabled ? 1 : 0);

				var obj = new BaseClient();
				var result = await obj.ExecutePost<RSSuccess>(apiRestRequest, isTokenToBeSent: true, isRequestRepeated: false);
                // true means only that the post did not throw; the RSSuccess result is not
                // checked.
                return true;
            }
            catch (WebException ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
                HandleWebException(ex);
			}
			catch (Exception ex)
			{
				// Unlike the other methods, this general handler only logs and raises no alert, so
				// a failed permission report is not shown to the user.
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
			}
            finally
			{
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("SendStatusOfNotificationPermission service ended");
			}
            LogToFileHelper.SaveLogData("***** SendStatusOfNotificationPermission  Service Ended *****", true);
            return false;
		}

		/// <summary>
		/// Call the user Update Info service with user's email, name, referral code, mobile number and Birth date
		/// </summary>
		/// <returns>The user info.</returns>
		/// <param name="user">User.</param>
		public async Task<User> UpdateUserInfo(User user)
		{
			try
			{
                LogToFileHelper.SaveLogData("***** Update info  Service Started *****", true);
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Update info service called");
                App.IsConnectedToInternet(true);
                var apiRestRequest = new RestRequest("updateprofile");
				apiRestRequest.AddParameter("email", user.Email);
				apiRestRequest.AddParameter("name", user.Name);
                apiRestRequest.AddParameter("referralcode", user.MyReferralCode);
                // This check uses IsNullOrWhiteSpace, so a whitespace-only birthdate is left out
                // here instead of being parsed; other values get the en-US parse and
                // year-month-day reformat.
                if (!string.IsNullOrWhiteSpace(user.birthdate))
                {
                    apiRestRequest.AddParameter("birthdate", Convert.ToDateTime(user.birthdate,new CultureInfo("en-US")).ToString("yyyy-MM-dd"));
                }
                // The privacy-policy flag is sent as 1 or 0.
                apiRestRequest.AddParameter("accept_privacy_policy", user.AcceptPrivacyPolicy ? 1 : 0);
                apiRestRequest.AddParameter("api-version", 2, ParameterType.QueryString);
                apiRestRequest.AddParameter("mobile_number", user.MobNum);
                apiRestRequest.AddParameter("mobile_code", user.MobCode);

                var obj = new BaseClient();
				// Sent with the token, so the server applies the change to the signed-in account;
				// the updated user from the response is returned.
				var userData = await obj.ExecutePost<RootUserObject>(apiRestRequest, isTokenToBeSent: true, isRequestRepeated: false);
                if (userData != null)
                {
                    return userData.user;
                }
			}
			catch (WebException ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
                HandleWebException(ex);
			}
			catch (Exception ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
				RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
			}
            finally
			{
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Update Info service ended");
			}
            LogToFileHelper.SaveLogData("***** Update info  Service Ended *****", true);
            return null;
		}

		/// <summary>
		/// Returns the whole RootUserObject rather than only its user, so the caller sees every
		/// field of the registration response; referralCode is optional.
		/// </summary>
		public async Task<RootUserObject> DoRegistration(User user, string referralCode = null)
		{
			try
			{
				LogToFileHelper.SaveLogData("***** Registration  Service Started *****", true);
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Registration service called");
				App.IsConnectedToInternet(true);
				var apiRestRequest = new RestRequest("register");
				apiRestRequest.AddParameter("name", user.Name);
				apiRestRequest.AddParameter("email", user.Email);
                if (!string.IsNullOrEmpty(user.birthdate))
                {
                    // Here the birthdate is forwarded exactly as stored, without the en-US parse
                    // and year-month-day reformat that the social registration calls apply.
                    apiRestRequest.AddParameter("birthdate", user.birthdate);
                }

                apiRestRequest.AddParameter("password", user.Password);
                apiRestRequest.AddParameter("password_confirmation", user.ConfirmPassword);

				// referral_code is added only when a non-empty code was passed, so the default
				// null leaves it out.
				if (!string.IsNullOrEmpty(referralCode))
				{
					apiRestRequest.AddParameter("referral_code", referralCode);
				}
				apiRestRequest.AddParameter("api-version", 2, ParameterType.QueryString);
				apiRestRequest.AddParameter("mobile_number", user.MobNum);
                apiRestRequest.AddParameter("mobile_code", user.MobCode);
                var obj = new BaseClient();
				var userData = await obj.ExecutePost<RootUserObject>(apiRestRequest, isTokenToBeSent: false, isRequestRepeated: false);
                if (userData != null)
                {
                    return userData;
                }
            }
            catch (WebException ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
                HandleWebException(ex);
			}
			catch (Exception ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
				RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
			}
            finally
			{
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Registration service ended");
			}
            LogToFileHelper.SaveLogData("***** Registration  Service Ended *****", true);
            return null;
		}


		/// <summary>
		/// Gets the user info.
		/// Call the user get info service
		/// </summary>
		/// <returns>User information.</returns>
		public async Task<User> GetUserInfo()
		{
			try
			{
                LogToFileHelper.SaveLogData("***** Get User   Service Started *****", true);
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Get User Info service called");
                App.IsConnectedToInternet(true);
                // The request has no form parameters; the account is identified only by the token
                // that BaseClient attaches.
                var apiRestRequest = new RestRequest("getprofile");
				var obj = new BaseClient();
				var userData = await obj.ExecutePost<RootUserObject>(apiRestRequest, isTokenToBeSent: true,isRequestRepeated:false);
                if (userData != null)
                {
                    return userData.user;
                }
            }
            catch (WebException ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
                HandleWebException(ex);
			}
			catch (Exception ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
				RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
			}
            finally
			{
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Get User Info Service ended");
			}
            LogToFileHelper.SaveLogData("***** Get User   Service Ended *****", true);
            return null;
		}

		public async Task<RSSuccess> ForgotPassword(string email)
		{
			try
			{
                LogToFileHelper.SaveLogData("***** Forgot Password   Service Started *****", true);
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Forgot Password Service called");
                App.IsConnectedToInternet(true);
                // Resource path "student/password/email", with only the email address as a
                // parameter.
                var apiRestRequest = new RestRequest("student/password/email");
				apiRestRequest.AddParameter("email", email);
				var obj = new BaseClient();
				// isTokenToBeSent is omitted, so BaseClient's default applies; the RSSuccess is
				// returned as it comes, which may be null.
				var userData = await obj.ExecutePost<RSSuccess>(apiRestRequest, isRequestRepeated: false);
                return userData;
            }
            catch (WebException ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
                HandleWebException(ex);
			}
			catch (Exception ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
				RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));

			}
            finally
			{
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Forgot Password service ended");
			}
            LogToFileHelper.SaveLogData("***** Forgot Password   Service Ended *****", true);
            return null;
		}

		public async Task<bool> ChangePassword(string password, string passwordconfirm, string oldpassword)
		{
			try
			{
                LogToFileHelper.SaveLogData("***** Change Password   Service Started *****", true);
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Change Password Service called");
                App.IsConnectedToInternet(true);
                var apiRestRequest = new RestRequest("changepassword");
                apiRestRequest.AddParameter("password", password);
                apiRestRequest.AddParameter("password_confirmation", passwordconfirm);
				apiRestRequest.AddParameter("old_password", oldpassword);
				var obj = new BaseClient();
				var userData = await obj.ExecutePost<RSSuccess>(apiRestRequest, isTokenToBeSent: true,isRequestRepeated:false);
                // true only for a non-null RSSuccess; its contents are not checked, and a null
                // response or any failure gives false.
                if (userData != null)
                {
                    return true;
                }
            }
            catch (WebException ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
                HandleWebException(ex);
			}
			catch (Exception ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
				RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
			}
            finally
			{
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Change password service ended");
			}
            LogToFileHelper.SaveLogData("***** Change Password   Service Ended *****", true);
            return false;
		}



		public async Task<bool> LogOut()
		{
			try
			{
                LogToFileHelper.SaveLogData("***** Log out  Service Started *****", true);
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Log out Service called");
                App.IsConnectedToInternet(true);
                var apiRestRequest = new RestRequest("logout");

				var obj = new BaseClient();
				// isRequestRepeated is omitted, so BaseClient's default applies; the result is
				// ignored and true returned whenever the post does not throw. No locally stored
				// values are cleared here.
				var userData = await obj.ExecutePost<RSSuccess>(apiRestRequest, isTokenToBeSent: true);
                return true;
            }
            catch (WebException ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
                HandleWebException(ex);
			}
			catch (Exception ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
								RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));


			}
            finally
			{
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Log out Service ended");
			}
            LogToFileHelper.SaveLogData("***** Log out  Service Ended *****", true);
            return false;
		}


        /// <summary>
        /// Tells the server that the user opened a deal notification
        /// </summary>
        /// <returns>true/False</returns>
        /// <param name="dealId">id of the deal in the notification</param>
        /// <param name="uniqueId">unique id of the notification</param>
        public async Task<bool> Notificationopened(string dealId,string uniqueId)
        {
            try
            {
				LogToFileHelper.SaveLogData("***** Notification Open  Service Started *****", true);
				Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Notification Open service started");
				App.IsConnectedToInternet(true);
				var apiRestRequest = new RestRequest("notificationopen");
				apiRestRequest.AddParameter("deal_id", dealId);
				apiRestRequest.AddParameter("unique_id", uniqueId);
				// api-version is passed as the string "2" here, rather than the number used by the
				// other calls.
				apiRestRequest.AddParameter("api-version", "2", ParameterType.QueryString);
				var obj = new BaseClient();
				var userData = await obj.ExecutePost<RSSuccess>(apiRestRequest, isTokenToBeSent: true, isRequestRepeated: false);
				// The status must equal "success" exactly; the null-conditional sends a null
				// response to the else branch instead of throwing.
				if (userData?.status == "success")
				{
					Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Notificationservice called Opened successfully");
                    LogToFileHelper.SaveLogData("Notificationservice called Opened successfully", true);
				}
				else
				{
					Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Error at ----Notificationservice  Opened Failed");
				}
				// This end log is written inside try, and there is none after the catches, so
				// failure paths leave only the exception line in the file log.
				LogToFileHelper.SaveLogData("***** Notification Open  Service Ended *****", true);
				// true is returned on both branches: it reports that the call finished without an
				// exception, not whether the server accepted it.
				return true;
			}
			catch (WebException ex)
			{
				LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
                HandleWebException(ex);
			}
			catch (Exception ex)
			{
                LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
				RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));

			}
            finally
			{
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("notificationreceive service ended");
			}
            return false;
        }

		/// <summary>
		/// Static, so it uses neither instance field; it reaches the file store, secure storage and
		/// HttpClient directly and reports its outcome only through alerts, not through a return
		/// value.
		/// </summary>
		public static async Task UploadDataAsync(string filepath)
		{
            // A BaseClient is created only to read its base URL; the upload itself bypasses
            // BaseClient.
            var baseUrl = new BaseClient().BaseWebServiceURL;

            //Get file from iOS path
            var fileStore = Mvx.IoCProvider.Resolve<IMvxFileStore>();
            // A missing file gives an alert, with "Failed to Search File" used as the localization
            // key, and no request is made.
            if (fileStore.Exists(filepath))
            {
                // The using declaration keeps the stream open until the end of this if block,
                // after the upload has completed.
                using var streamContent = fileStore.OpenRead(filepath);
                try
                {
                    var content = new StreamContent(streamContent);
                    // The part is always named "logfile" with file name "logfile.txt", whatever
                    // the real path passed in.
                    content.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("form-data")
                    {
                        FileName = "logfile.txt",
                        Name = "logfile"
                    };
                    // The part is labelled text/plain whatever the file holds.
                    content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("text/plain");
                    Uri uri = new Uri(string.Format(baseUrl));
                    using HttpClient client = new HttpClient(new ModernHttpClient.NativeMessageHandler())
                    {
                        BaseAddress = uri
                    };
                    // The bearer token is read from the "Token" key in secure storage each time
                    // this method runs.
                    client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", CrossSecureStorage.Current.GetValue("Token"));

                    // api-version=2 is added as a request header here, not as a query parameter.
                    client.DefaultRequestHeaders.Add("api-version", "2");
					using var multipartformdata = new MultipartFormDataContent();
					multipartformdata.Add(content);

                    using HttpResponseMessage res = await client.PostAsync("/api/uploadlogfile", multipartformdata);
                    // The post path starts with "/", so it resolves from the host root of
                    // BaseAddress: any path part of the base URL is dropped, and a base ending in
                    // /v1/ still posts to /api/uploadlogfile at the root.
                    if (res.IsSuccessStatusCode)
                    {
                        RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("Support_Thank_you_Message"), RSCommonUtility.GetLocalizedString("Common_Success_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
                        return;
                    }
                    // Only status 500 gets an error alert; any other failure code ends without
                    // telling the user.
                    if (res.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
                    }
                }
                catch (Exception ex)
                {
                    string exceptionMsg = ex.Message;
                    // Any exception from building or sending the upload ends in the generic error
                    // alert.
                    RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
                }
            }
            else {
                RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("Failed to Search File"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
            }
        }

        /// <summary>
        /// Declared async void, so callers such as the alert callback in DoAuthorization start it
        /// and cannot await it; a null or blank email returns before any log or request.
        /// </summary>
        public async void ResendVerificationEmail(string emailId)
        {

            if (string.IsNullOrWhiteSpace(emailId))
            {
                return;

            }
            try
            {
                LogToFileHelper.SaveLogData("***** Resend-verification-email Service Started *****", true);
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Resend-verification-email service called");
                App.IsConnectedToInternet(true);
                var apiRestRequest = new RestRequest("resend-verification-email");
                apiRestRequest.AddParameter("email", emailId);
                // The busy indicator starts before the post; it is stopped right after the
                // response and again in finally, so failure paths close it too.
                App.StartIndicator("");
                var obj = new BaseClient();
                // Sent with isTokenToBeSent true, although it is reached from the login flow.
                ResendVerificationEmailResponseModel userData = await obj.ExecutePost<ResendVerificationEmailResponseModel>(apiRestRequest, isTokenToBeSent: true, isRequestRepeated: false);
                App.StopIndicator();
                // A non-null response shows the server's own message under the success title; a
                // null response shows nothing.
                if (userData != null)
                    RSCommonUtility.DisplayAlert(userData.message, RSCommonUtility.GetLocalizedString("Common_Success_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));

            }
            catch (WebException ex)
            {
                LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
                HandleWebException(ex);
            }
            catch (Exception ex)
            {
                LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
                RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
            }
            finally
            {
                // On success this second StopIndicator runs after the first; on failure it is the
                // only one that closes the indicator.
                App.StopIndicator();
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Resend-verification-email service ended");
            }
            // Reached after success and after caught failures alike, because this method returns
            // no value from inside the try.
            LogToFileHelper.SaveLogData("***** Resend-verification-email  Service Ended *****", true);
        }
    }

}
