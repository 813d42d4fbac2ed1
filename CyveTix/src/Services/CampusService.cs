/*
 * Handles choosing a campus and fetching the list of universities with their campuses.
 * SelectCampus posts the chosen campus id and reports success as a bool, while
 * GetUniversitiesWithCampus issues a GET and returns the deserialized list or null. Both follow
 * the flow of the other services: file-log markers, a trace in finally, a connectivity check, and
 * a fresh BaseClient per call with the token sent. A WebException goes to the inherited
 * HandleWebException, and any other exception gets a generic localized alert.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Logging;
using CyveTix.Interfaces;
using CyveTix.Model;
using RestSharp.Portable;

namespace CyveTix.Services
{
    public class CampusService : BaseService
    {
        private string ExceptionTitle = RSCommonUtility.GetLocalizedString("Common_Log_Error_Exception");
        private IFileLogService LogToFileHelper = Mvx.IoCProvider.Resolve<IFileLogService>();
        /// <summary>
        /// Returns true once the post finishes without throwing and false after any caught
        /// exception; the RSSuccess reply is not examined.
        /// </summary>
        public async Task<bool> SelectCampus(int campusId)
        {
            try
            {
                LogToFileHelper.SaveLogData("***** SelectCampus Service Started *****", true);
                MvxLogExtensions.Trace(Mvx.IoCProvider.Resolve<IMvxLog>(), "SelectCampus service called");
                App.IsConnectedToInternet(showAlertIfNoConnection: true);

                var request = new RestRequest("choosecampus");
                request.AddParameter("campus_id", campusId);
                var client = new BaseClient();
                var response = await client.ExecutePost<RSSuccess>(request, isTokenToBeSent: true, isRequestRepeated:false);
                return true;
            }
            catch (WebException e)
            {
                HandleWebException(e);
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + e.Message.ToString(), true);
            }
            catch (Exception ex)
            {
                RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));;
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + ex.Message.ToString(), true);
            }
            finally
            {
                MvxLogExtensions.Trace(Mvx.IoCProvider.Resolve<IMvxLog>(), "SelectCampus service ended");
            }
            // Written only when an exception was caught, since a successful call returns from the
            // try.
            LogToFileHelper.SaveLogData("***** SelectCampus Service Ended *****", true);
            return false;
        }

        public async Task<RootUniversityObject> GetUniversitiesWithCampus()
        {
            try
            {
                LogToFileHelper.SaveLogData("***** Get Universities  Service Started *****", true);
                MvxLogExtensions.Trace(Mvx.IoCProvider.Resolve<IMvxLog>(), "Get Universities service called");
                App.IsConnectedToInternet(showAlertIfNoConnection: true);

                var client = new BaseClient();
                var request = new RestRequest("campuslist");
                // The only request here sent as a GET, and it sets no extra parameters and no
                // api-version header.
                return await client.ExecuteGet<RootUniversityObject>(request, isTokenToBeSent: true);
            }
            catch (WebException e)
            {
                // Here the exception is logged before the alert, the reverse of SelectCampus; both
                // orders end by falling through to null.
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + e.Message.ToString(), true);
                HandleWebException(e);
            }
            catch (Exception ex)
            {
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + ex.Message.ToString(), true);
                RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
            }
            finally
            {
                MvxLogExtensions.Trace(Mvx.IoCProvider.Resolve<IMvxLog>(), "Get Universities service ended");
            }
            LogToFileHelper.SaveLogData("***** Get Universities  Service Ended *****", true);
            // Null signals failure to the caller; no empty list is built.
            return null;
        }
    }
}
