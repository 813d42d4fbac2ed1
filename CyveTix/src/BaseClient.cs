/*
 * Sends requests to the shop API through RestSharp.Portable and turns replies into typed objects
 * with Json.NET. ExecuteGet and ExecutePost set the HTTP method, attach a bearer token read from
 * secure storage, time the call, and write request and response details to the file log service
 * resolved from MvvmCross IoC. On a first 401 (for ExecutePost, only when a token was sent) they
 * call TryToRefreshTokenIfPossible. That method logs in again with stored credentials through a
 * new BaseClient and saves the new token, and the caller then retries the same request object once
 * with the updated header. Other statuses set shared Settings flags, ExecutePost may also show
 * alerts or throw, and the remaining outcomes return default(T).
 */
using System;
using System.Diagnostics;
using System.Net;
using Newtonsoft.Json;
using RestSharp.Portable;
using RestSharp.Portable.HttpClient;
using CyveTix.Helpers;
using CyveTix.Interfaces;
using CyveTix.Model;
using MvvmCross.Logging;
using Plugin.DeviceInfo;
using Plugin.SecureStorage;
using RestRequest = RestSharp.Portable.RestRequest;
using System.Threading.Tasks;

namespace CyveTix
{
    public class BaseClient
    {
        const string localServer = "http://172.16.8.199:35/api";
        const string newLocalServer = "http://203.0.113.51:7256/app/public/api";
        const string clientServer = "http://203.0.113.51:7256/app/public/api";
        const string qaServer = "http://203.0.113.51:7047/app_dev/public/api/";
        const string stagingServer = "https://stage.shopapi.example/api/";
        /// <summary>
        /// Fallback base address used when the SHOP_API_URL environment variable is not set.
        /// </summary>
        const string liveserver = "https://apicdn.shopapi.example/api/";

        /// <summary>
        /// Read once per instance by the field initializer, which runs before the constructor, so
        /// the RestClient is built with it; changing this field later does not move an existing
        /// client.
        /// </summary>
        public string BaseWebServiceURL = Environment.GetEnvironmentVariable("SHOP_API_URL") ?? liveserver;

        private readonly RestClient _restClient;

        /// <summary>
        /// Localized label inserted before every message written by
        /// WriteToFileResponseForDebugPurpose.
        /// </summary>
        private string ResponseTitle = RSCommonUtility.GetLocalizedString("Common_Log_Response_Exception");
        private string requstTitle = RSCommonUtility.GetLocalizedString("Common_Log_Request_Exception");

        public BaseClient()
        {
            // IgnoreResponseStatusCode makes non-success replies come back as responses instead of
            // exceptions, which lets the methods below branch on 401, 410, 412 and 500.
            _restClient = new RestClient(BaseWebServiceURL) { HttpClientFactory = new ModernHttpClientFactory(), IgnoreResponseStatusCode = true };
        }

        public async Task<T> ExecuteGet<T>(RestRequest request, bool isTokenToBeSent = true, bool isRequestRepeated = false) where T : new()
        {
            #region LogToFile -> FilerHelp.txt

            // Resolved from the MvvmCross container on each call, so the file log service must be
            // registered before the first request.
            IFileLogService LogToFileHelper = MvvmCross.Mvx.IoCProvider.Resolve<IFileLogService>();

            #endregion
            request.Method = RestSharp.Portable.Method.GET;

            // The retry path below passes false here and instead replaces the existing header with
            // AddOrUpdateParameter.
            if (isTokenToBeSent)
            {
                request.AddParameter("Authorization", "Bearer " + CrossSecureStorage.Current.GetValue("Token"), RestSharp.Portable.ParameterType.HttpHeader);
            }

            #region LogToFile -> ProjectLog.txt

            WriteToFileRequestForDebugPurpose(request);

            #endregion
          
            Stopwatch mStopWatch = new Stopwatch();
            mStopWatch.Start();

            // Transport exceptions are not caught here and reach the caller, unlike in
            // ExecutePost.
            var response = await _restClient.Execute(request); 

            // Timing covers only the awaited Execute call and is logged in the form "Name :
            // dailydeals Time : 230".
            String ElapsedTime = "Name : " + request.Resource + " Time : " + mStopWatch.ElapsedMilliseconds.ToString();
            LogToFileHelper.SaveLogData(ElapsedTime);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                #region LogToFile -> ProjectLog.txt

                //Adding Response logs into file for debging in case of Web service failed.

                if (!request.Resource.Equals("login")  && !request.Resource.Equals("registerbysocialmedia") && !request.Resource.Equals("loginbysocialmedia"))
                {
                    // For dailydeals only the deal ids are logged instead of the full body; deals
                    // with ids 4 and 9 produce "{4,9,}". Bodies of the three login resources are
                    // not logged at all.
                    if (request.Resource.Equals("dailydeals"))
                    {
                        RootDealObject dealobject = JsonConvert.DeserializeObject<RootDealObject>(response.Content);
                        string strDeleIds = "{";
                        foreach (Deal ids in dealobject.deals){
                            strDeleIds +=ids.id.ToString()+",";
                        }
                        WriteToFileResponseForDebugPurpose("All Deals ID's :" + strDeleIds + "}", request);
                    }
                    else
                    WriteToFileResponseForDebugPurpose(response.Content, request);
                }

                #endregion

                // Deserialization errors are not caught here and reach the caller.
                return JsonConvert.DeserializeObject<T>(response.Content);
            }
            else if (response.StatusCode == HttpStatusCode.Gone)
            {
                // A 410 marks the current user inactive in shared settings; there is no retry and
                // the caller receives default(T).
                Settings.IsCurrentUserInActive = true;
                #region LogToFile -> ProjectLog.txt

                //Adding Response logs into file for debging in case of Web service failed.
                WriteToFileResponseForDebugPurpose(request.Resource + "Status Gone" + response.StatusCode.ToString() + "(" + ((int)response.StatusCode).ToString() + ")", request);

                #endregion
            }
            else if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                #region LogToFile -> ProjectLog.txt

                //Adding Response logs into file for debging in case of Web service failed.
                WriteToFileResponseForDebugPurpose(request.Resource + "Status Unauthorized" + response.StatusCode.ToString() + "(" + ((int)response.StatusCode).ToString() + ")", request);

                #endregion

                // Refreshes at most once: the retry passes isRequestRepeated true, so a second 401
                // falls through to default(T). Here a refresh is tried even when no token was
                // sent.
                if (!isRequestRepeated && await TryToRefreshTokenIfPossible())
                {
                    if (isTokenToBeSent)
                    {
                        // Replaces the header already on this request object with the newly stored
                        // token.
                        request.AddOrUpdateParameter("Authorization", "Bearer " + CrossSecureStorage.Current.GetValue("Token"), RestSharp.Portable.ParameterType.HttpHeader);
                    }

                    // isTokenToBeSent is false so the retry adds no second Authorization header;
                    // the updated one is already on the reused request.
                    return await ExecuteGet<T>(request, false, true);
                }
            }

            // Reached for any status other than 200, and for 410 or 401 without a successful
            // refresh; T is not limited to classes, so this can be a zeroed struct instead of
            // null.
            return default(T);
        }

        /// <summary>
        /// T must be a class, so each failure path returns null; transport exceptions and bad JSON
        /// are swallowed, while a 412 throws UnVerifiedEmailIdException.
        /// </summary>
        public async Task<T> ExecutePost<T>(RestRequest request, bool isTokenToBeSent = true, bool isRequestRepeated = false) where T : class, new()
        {
            #region LogToFile -> FilerHelp.txt

            IFileLogService LogToFileHelper = MvvmCross.Mvx.IoCProvider.Resolve<IFileLogService>();

            #endregion

            request.Method = RestSharp.Portable.Method.POST;

            // Prints the full request URI to the console before the token and device parameters
            // are added.
            System.Console.WriteLine(_restClient.BuildUri(request).ToString());

            // The retry passes the same request object, which already carries the header and
            // device parameters from the first attempt, so they are added only once.
            if (!isRequestRepeated)
            {
                if (isTokenToBeSent)
                {
                    request.AddParameter("Authorization", "Bearer " + CrossSecureStorage.Current.GetValue("Token"), RestSharp.Portable.ParameterType.HttpHeader);
                }

                // These two resources are sent without device_id and device_type.
                if (!request.Resource.Equals("checkpasscode") && !request.Resource.Equals("uploadlogfile"))
                {
                    // The platform name is compared case-insensitively by lowering both sides; on
                    // iOS the device id comes from secure storage instead of the plugin's Id.
                    if (CrossDeviceInfo.Current.Platform.ToString().ToLower().CompareTo("ios".ToLower()) == 0)
                    {
                        // Generated on first use and stored, so later iOS requests reuse the same
                        // id.
                        if (CrossSecureStorage.Current.GetValue("UniqueDeviceId_Key") == null)
                        {
                            CrossSecureStorage.Current.SetValue("UniqueDeviceId_Key", CrossDeviceInfo.Current.GenerateAppId()); 
                        }
                        request.AddParameter("device_id", CrossSecureStorage.Current.GetValue("UniqueDeviceId_Key"));
                    }
                    else
                    {
                        request.AddParameter("device_id", CrossDeviceInfo.Current.Id);
                    }

                    // Carries the platform name as the plugin reports it, without lowering.
                    request.AddParameter("device_type", CrossDeviceInfo.Current.Platform.ToString());
                }

            }
            // Stays null if Execute throws, and the check below turns that into a null result.
            IRestResponse response = null;

            #region LogToFile -> ProjectLog.txt

            WriteToFileRequestForDebugPurpose(request);
            try {
                Stopwatch mStopWatch = new Stopwatch();
                mStopWatch.Start();
                response = await _restClient.Execute(request);

                string ElapsedTime = "Name : " + request.Resource + " Time : " + mStopWatch.ElapsedMilliseconds.ToString();
                LogToFileHelper.SaveLogData(ElapsedTime);

            } catch(Exception ex) {
                // The exception is only printed; response is still null at this point.
                System.Console.WriteLine(ex);
                System.Console.WriteLine(response);
            }
            #endregion
            
            if (response != null) {
                // A status line such as "Status : OK(200)" is logged for every response before the
                // body handling below.
                WriteToFileResponseForDebugPurpose(" \n Status : " + response.StatusCode.ToString() + "(" + ((int)response.StatusCode).ToString() + ")", request);
            }
            if (response == null)
            {
                return default(T);
            }
            if (response.StatusCode == HttpStatusCode.OK)
            {

                #region LogToFile -> ProjectLog.txt

                //Adding Response logs into file for debging in case of Web service failed.
                if (!request.Resource.Equals("login") && !request.Resource.Equals("registerbysocialmedia") && !request.Resource.Equals("loginbysocialmedia"))
                {
                    // Same id-only logging for dailydeals as in ExecuteGet; for the login
                    // resources the else branch logs only the status instead of the body.
                    if (request.Resource.Equals("dailydeals"))
                    {
                        RootDealObject dealobject = JsonConvert.DeserializeObject<RootDealObject>(response.Content);
                        string strDeleIds = "{";
                        foreach (Deal ids in dealobject.deals)
                        {
                            strDeleIds += ids.id.ToString() + ",";
                        }
                        WriteToFileResponseForDebugPurpose("All Deals ID's:" + strDeleIds + "}", request);
                    }
                    else
                        WriteToFileResponseForDebugPurpose(response.Content, request);
                }
                else
                {
                    WriteToFileResponseForDebugPurpose(request.Resource + "StatusCode: " + response.StatusCode.ToString() + "(" + ((int)response.StatusCode).ToString() + ") Successfully Called", request);
                }
                #endregion
                try {
                   

                    // Bad or mismatched JSON is caught and turned into null instead of being
                    // thrown.
                    return JsonConvert.DeserializeObject<T>(response.Content);
                } catch (Exception ex)
                {
                    System.Console.WriteLine(ex);
                    return default(T);
                }
            }
            else {
                if (response.StatusCode == HttpStatusCode.Gone)
                {
                    // A 410 marks the user inactive and returns null with no alert.
                    Settings.IsCurrentUserInActive = true;
                }
                else if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // Only calls that sent a token try a refresh; the login post from
                    // TryToRefreshTokenIfPossible sends none, so its 401 reaches the alert branch
                    // instead of recursing.
                    if (isTokenToBeSent)
                    {
                        // Stays false unless a refreshed retry completes; it is set true after the
                        // retry returns, whatever that retry's result.
                        Settings.IsTokenRefreshed = false;
                        if (!isRequestRepeated && await TryToRefreshTokenIfPossible())
                        {
                            request.AddOrUpdateParameter("Authorization", "Bearer " + CrossSecureStorage.Current.GetValue("Token"), RestSharp.Portable.ParameterType.HttpHeader);
                            var repeated = await ExecutePost<T>(request, isTokenToBeSent, true);
                            Settings.IsTokenRefreshed = true;
                            return repeated;
                        }
                        else
                        {
                            // The refresh failed or this was already the retry, so the user is
                            // marked inactive and null is returned.
                            Settings.IsCurrentUserInActive = true;
                        }
                    }
                    else
                    {
                        // Requires a body that parses into RSErrorRootObject with at least one
                        // message; otherwise the exception leaves ExecutePost.
                        RSCommonUtility.DisplayAlert(JsonConvert.DeserializeObject<RSErrorRootObject>(response.Content).error.errormessage[0], RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
                    }
                }
                else if (response.StatusCode == HttpStatusCode.PreconditionFailed)
                {
                    // 412 is the only status that throws, so callers must catch
                    // UnVerifiedEmailIdException, which carries the server's first error message.
                    throw new UnVerifiedEmailIdException(JsonConvert.DeserializeObject<RSErrorRootObject>(response.Content).error.errormessage[0]);
                }
                else if (response.StatusCode == HttpStatusCode.InternalServerError)
                {
                    // The 500 body is parsed before the resource check, so even the silent
                    // dailydeals case needs an RSErrorRootObject-shaped body.
                    RSErrorRootObject objError = JsonConvert.DeserializeObject<RSErrorRootObject>(response.Content);
                    if (request.Resource.Equals("savedealshareinfo"))
                    {
                        //Restricting to dissmiss the progress incase of Error on Server side
                        App.StopIndicator();
                        // For savedealshareinfo the progress indicator is stopped and the alert is
                        // awaited before returning, whereas the general branch uses DisplayAlert.
                        await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(objError.error.errormessage[0], RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
                    }
                    else if (request.Resource.Equals("dailydeals"))
                    {
                        //We do not want to display the web service Internal Server error for these calling this Daily deals web service as a part of autorotating deals
                    }
                    else
                    {
                        RSCommonUtility.DisplayAlert(objError.error.errormessage[0], RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
                    }
                }
            }

            // Any other non-200 status, and the alert paths above, end with null.
            return default(T);
        }

        /// <summary>
        /// Writes the resource, method, and full URL with parameters to the file log, and traces
        /// the parameter list.
        /// </summary>
        public void WriteToFileRequestForDebugPurpose(RestRequest request)
        {
            IFileLogService LogToFileHelper = MvvmCross.Mvx.IoCProvider.Resolve<IFileLogService>();

            //Adding request logs to debug if any issue is there in web service calls.
            if (!request.Resource.Equals("login") && !request.Resource.Equals("registerbysocialmedia") && !request.Resource.Equals("loginbysocialmedia")){
                // For the three login resources the else branch writes only the name, so their
                // parameters, including password or facebook_uid, are not logged.
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

                foreach (Parameter parameter in request.Parameters)
                {
                    // The bearer header is left out of both the trace and the file log.
                    if (parameter.Name != "Authorization")
                    {
                        stringBuilder.AppendFormat("\r {0}: {1}", parameter.Name, parameter.Value);
                    }
                }
                MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Logging.IMvxLog>().Trace("request: " + stringBuilder.ToString());
                

                Uri RequestUrl = _restClient.BuildUri(request);
               
                string stringToWriteTofile = "Webservice Name : " + request.Resource;
                LogToFileHelper.SaveLogData(stringToWriteTofile);

                stringToWriteTofile = "Method : " + request.Method.ToString();
                LogToFileHelper.SaveLogData(stringToWriteTofile);

                // The URL is followed by the parameter list built above, so body parameters of a
                // POST appear in this line too.
                stringToWriteTofile = "Request Url : " + RequestUrl + stringBuilder.ToString();
                LogToFileHelper.SaveLogData(stringToWriteTofile);
            }
            else {
                string stringToWriteTofile = "\n\n Webservice Name : " + request.Resource;
                LogToFileHelper.SaveLogData(stringToWriteTofile);
            }
        }

        public void WriteToFileResponseForDebugPurpose(string message, RestRequest request)
        {
            // Every response entry is prefixed with the resource name and the localized
            // ResponseTitle; callers choose whether to pass a body, an id list or status text.
            string stringToWriteTofile = "Web service : " + request.Resource + "\n\n " + ResponseTitle + " " + message + "\n";                
            MvvmCross.Mvx.IoCProvider.Resolve<IFileLogService>().SaveLogData(stringToWriteTofile);
        }

        /// <summary>
        /// Returns true only when a stored username exists and the login call returns a user; any
        /// exception, including a 412 thrown by ExecutePost, is traced and yields false.
        /// </summary>
        public async Task<bool> TryToRefreshTokenIfPossible()
        {
            #region LogToFile -> FilerHelp.txt

            IFileLogService LogToFileHelper = MvvmCross.Mvx.IoCProvider.Resolve<IFileLogService>();

            #endregion
            try
            {

                // The cached user decides the login route: a non-empty FacebookUId selects social
                // login.
                User user = RSCommonUtility.DeserializedModelFromDisk<User>(Constants.CachedLoginViewModelPath());

                string userName = CrossSecureStorage.Current.GetValue("Username_Key");

                // Silently login user if data is book marked.
                string Password = CrossSecureStorage.Current.GetValue("Password_Key");
                // Without a stored username no login is attempted and false is returned.
                if (!string.IsNullOrWhiteSpace(userName))
                {
                    User loggedInUser = new User();
                    loggedInUser.Email = userName;
                    loggedInUser.Password = Password;

                    RestRequest request = new RestRequest("login");
                    // A new BaseClient, and so a new RestClient, sends the login request.
                    var client = new BaseClient();

                    if (!string.IsNullOrEmpty(user.FacebookUId))
                    {
                        // Replaces the plain login request; the password is sent only on the
                        // non-social route.
                        request = new RestRequest("loginbysocialmedia");
                        request.AddParameter("facebook_uid", user.FacebookUId);
                    }
                    else
                    {
                        request.AddParameter("password", Password);
                    }

                    request.AddParameter("email", userName);

                    #region LogToFile -> ProjectLog.txt

                    Stopwatch mStopWatch = new Stopwatch();
                    mStopWatch.Start();

                    #endregion

                    // Passing isTokenToBeSent false keeps the token out of the login call and
                    // stops a 401 here from starting another refresh.
                    RootUserObject resObj = await client.ExecutePost<RootUserObject>(request, false, false);

                    #region LogToFile -> ProjectLog.txt

                    string ElapsedTime = "Name : " + request.Resource + " Time : " + mStopWatch.ElapsedMilliseconds.ToString(); ;
                    LogToFileHelper.SaveLogData(ElapsedTime);

                    #endregion

                    // A null result from any failed status or transport error leaves the stored
                    // values unchanged.
                    if (resObj != null && resObj.user != null)
                    {
                        App.User = resObj.user;
                        CrossSecureStorage.Current.SetValue("Username_Key", resObj.user.Email);

                        if (!string.IsNullOrEmpty(Password))
                        {
                            // The password is stored again only when one existed, while the
                            // username is replaced with the email the server returned.
                            CrossSecureStorage.Current.SetValue("Password_Key", Password);
                        }
                        // Storing the new token here lets the callers' AddOrUpdateParameter pick
                        // it up for the retry.
                        CrossSecureStorage.Current.SetValue("Token", resObj.user.Token);

                        // The refreshed user overwrites the disk cache read at the start, so the
                        // next refresh uses its FacebookUId.
                        RSCommonUtility.SerializeModelOnDisk(resObj.user, Constants.CachedLoginViewModelPath());

                        return true;
                    }
                }

            }
            catch (Exception ex)
            {
                MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Logging.IMvxLog>().Trace(ex.Message);
            }

            return false;
        }
    }
}
