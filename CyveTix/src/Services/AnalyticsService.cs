/*
 * Posts a named analytics event, with its detail and the app version, to the setanalytics
 * endpoint, and writes start and end markers to the file log around the call. Any exception is
 * written to the file log and swallowed, so callers get no error and the user sees no alert.
 */
using System;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Logging;
using CyveTix.Interfaces;
using CyveTix.Model;
using RestSharp.Portable;

namespace CyveTix.Services
{
    public class AnalyticsService : BaseService
    {
        /// <summary>
        /// Resolved once per instance when the service is constructed, and put in front of every
        /// logged exception message.
        /// </summary>
        private string ExceptionTitle = RSCommonUtility.GetLocalizedString("Common_Log_Error_Exception");
        private IFileLogService LogToFileHelper = Mvx.IoCProvider.Resolve<IFileLogService>();

        public async Task SendAnalytics(string eventName, string eventDetail)
        {
            try
            {
                LogToFileHelper.SaveLogData("***** setanalytics Service Started *****", true);
                MvxLogExtensions.Trace(Mvx.IoCProvider.Resolve<IMvxLog>(), "setanalytics service called");
                var request = new RestRequest("setanalytics");
                request.AddParameter("event_name", eventName);
                request.AddParameter("event_detail", eventDetail);
                request.AddParameter("app_version", App._versionNumber);
                var client = new BaseClient();
                var result = await client.ExecutePost<RSSuccess>(request, isTokenToBeSent: true, isRequestRepeated:false);
            }
            catch (Exception ex)
            {
                LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message, true);
            }
            finally
            {
                MvxLogExtensions.Trace(Mvx.IoCProvider.Resolve<IMvxLog>(), "setanalytics service ended");
            }
            // Runs after every call that does not throw out of the catch, whether it succeeded or
            // failed, because the method has no early return.
            LogToFileHelper.SaveLogData("***** setanalytics Service Ended *****", true);
        }

    }
}
