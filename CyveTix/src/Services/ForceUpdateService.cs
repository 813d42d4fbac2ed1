/*
 * Fetches the app version record with a single POST to student/app/version and returns the
 * deserialized RootDeviceObject. It follows the same logging, connectivity check and exception
 * handling pattern as the deal service calls. A WebException is passed to the base class and other
 * exceptions show a localized alert; both paths then return null.
 */
using System;
using System.Threading.Tasks;
using CyveTix.Model;
using RestSharp.Portable.HttpClient;
using MvvmCross;
using MvvmCross.Logging;
using System.Net;
using CyveTix.Interfaces;

namespace CyveTix.Services
{
    public class ForceUpdateService:BaseService
    {
        #region declaration
        /// <summary>
        /// Both fields are initialized once per instance at construction, so IFileLogService must
        /// be registered in the MvvmCross container before this service is created.
        /// </summary>
        private string ExceptionTitle = RSCommonUtility.GetLocalizedString("Common_Log_Error_Exception");
        private IFileLogService LogToFileHelper = Mvx.IoCProvider.Resolve<IFileLogService>();
        #endregion
        /// <summary>
        /// Gets the app version.
        /// </summary>
        /// <returns>The app version.</returns>
        public async Task<RootDeviceObject> GetAppVersion()
        {
            try
            {
                LogToFileHelper.SaveLogData("***** GetAppVersion  Service Started *****", true);
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("GetAppVersion service called");
                App.IsConnectedToInternet(true);

                // The request carries no parameters, and the first flag passed to ExecutePost is
                // false here, unlike the true used by the deal calls.
                var request = new RestSharp.Portable.RestRequest("student/app/version");

                 var client = new BaseClient();
                 var root = await client.ExecutePost<RootDeviceObject>((request),false, false);
                 

                    return root;

            }
            catch (System.Net.WebException ex)
            {
                HandleWebException(ex);
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + ex.Message.ToString(), true);
            }
            catch (Exception ex)
            {

                RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"),
                                                 RSCommonUtility.GetLocalizedString("Common_Error_Title"),
                                                 RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + ex.Message.ToString(), true);
            }
            finally
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("GetAppVersion service ended");
            }
            LogToFileHelper.SaveLogData("***** GetAppVersion  Service Ended *****", true);
            // null here means an exception was caught. A successful call returns from the try
            // block, which may still be null if nothing was deserialized.
            return null;
        }



    }
}
