/*
 * Wraps the badge endpoints: listing badges and badge history page by page, redeeming and sharing
 * a badge, and recording whether a shared deal was accepted. Each method follows the same shape:
 * log a start marker to the file, trace, run the connectivity check, build a RestRequest, and post
 * it through a new BaseClient with the token sent. A WebException goes to the inherited
 * HandleWebException for its alert, and any other exception shows a generic localized alert. Both
 * then fall through to the method's failure value, null or false, after the trace in finally.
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
    public class BadgeService : BaseService
    {
        private string ExceptionTitle = RSCommonUtility.GetLocalizedString("Common_Log_Error_Exception");
        /// <summary>
        /// Resolved from the MvvmCross IoC container at construction, so IFileLogService must be
        /// registered before any service instance is created.
        /// </summary>
        private IFileLogService LogToFileHelper = Mvx.IoCProvider.Resolve<IFileLogService>();

        /// <summary>
        /// Returns the deserialized page on success and null after any caught exception, so callers
        /// must treat null as a failure rather than an empty list.
        /// </summary>
        public async Task<RootBadgeObject> GetMyBadges(int currentPage = 1)
        {
            LogToFileHelper.SaveLogData("***** GetMyBadgeService Started *****", true);
            try
            {
                MvxLogExtensions.Trace(Mvx.IoCProvider.Resolve<IMvxLog>(), "My badge service called");
                App.IsConnectedToInternet(showAlertIfNoConnection: true);

                var request = new RestRequest("mybadges");
                // Sent as an HTTP header, not a form parameter; this call asks for version 2 of
                // the endpoint.
                request.AddOrUpdateParameter("api-version", 2, ParameterType.HttpHeader);
                // Page 1 sends no current_page at all. For example, currentPage 1 posts only
                // per_page=10, while currentPage 3 posts current_page=3 and per_page=10. Zero or
                // negative values take the same path as page 1.
                if (currentPage > 1)
                {
                    request.AddParameter("current_page", currentPage);
                }
                request.AddParameter("per_page", 10);
                // A fresh BaseClient is created for each request, so no client state is shared
                // between calls or methods.
                var client = new BaseClient();
                var badgesWrapper = await client.ExecutePost<RootBadgeObject>(request, isTokenToBeSent: true, isRequestRepeated:false);

                return badgesWrapper;
            }
            catch (WebException e)
            {
                // HandleWebException shows the alert, the log line follows, and execution then
                // falls through past finally to return null.
                HandleWebException(e);
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + e.Message.ToString(), true);
            }
            catch (Exception ex)
            {
                LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message.ToString(), true);
                RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
            }
            finally
            {
                MvxLogExtensions.Trace(Mvx.IoCProvider.Resolve<IMvxLog>(), "My badge service ended");
            }
            // Reached only after a caught exception, because a successful call returns from inside
            // the try; the finally trace still runs on both paths.
            LogToFileHelper.SaveLogData("***** GetMyBadgeService Ended *****", true);
            return null;
        }

        /// <summary>
        /// Posts the receiver, the share URL and the acceptance flag using api-version 3, and
        /// returns the server's reply, or null after a caught exception.
        /// </summary>
        public async Task<RootBadgeReceivedObject> SaveDealShareinfo(bool accept, int receiverId, string shareURL)
        {
            LogToFileHelper.SaveLogData("***** SaveDealShareinfo Started *****", true);
            try
            {
                MvxLogExtensions.Trace(Mvx.IoCProvider.Resolve<IMvxLog>(), "SaveDealShareinfo called");
                App.IsConnectedToInternet(showAlertIfNoConnection: true);

                var request = new RestRequest("savedealshareinfo");
                request.AddParameter("receiver_id", receiverId);
                // The bool is sent as an integer: true becomes 1 and false becomes 0.
                request.AddParameter("acceptance", accept ? 1 : 0);
                request.AddParameter("url", shareURL);
                request.AddOrUpdateParameter("api-version", 3, ParameterType.HttpHeader);
                var client = new BaseClient();
                return await client.ExecutePost<RootBadgeReceivedObject>(request, isTokenToBeSent: true, isRequestRepeated:false);
            }
            catch (WebException e)
            {
                HandleWebException(e);
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + e.Message.ToString(), true);
            }
            catch (Exception ex)
            {
                LogToFileHelper.SaveLogData(ExceptionTitle + ex.Message.ToString(), true);
                RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
            }
            finally
            {
                MvxLogExtensions.Trace(Mvx.IoCProvider.Resolve<IMvxLog>(), "SaveDealShareinfo ended");
            }
            LogToFileHelper.SaveLogData("***** SaveDealShareinfo Ended *****", true);
            return null;
        }


        /// <summary>
        /// Success depends only on the post completing without an exception; the deserialized reply
        /// is kept in a local and not read, and false is returned after any caught exception.
        /// </summary>
        public async Task<bool> RedeemBadge(int badgeId)
        {
            LogToFileHelper.SaveLogData("***** RedeemBadge Service Started *****", true);
            try
            {
                MvxLogExtensions.Trace(Mvx.IoCProvider.Resolve<IMvxLog>(), "Redeem Badge service called");
                App.IsConnectedToInternet(showAlertIfNoConnection: true);

                var request = new RestRequest("redeembadge");
                request.AddParameter("badge_id", badgeId);
                var client = new BaseClient();
                var badgesWrapper = await client.ExecutePost<RootBadgeObject>(request, isTokenToBeSent: true, isRequestRepeated:false);

                return true;
            }
            catch (WebException e)
            {
                HandleWebException(e);
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + e.Message.ToString(), true);
            }
            catch (Exception ex)
            {
                RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + ex.Message.ToString(), true);
            }
            finally
            {
                MvxLogExtensions.Trace(Mvx.IoCProvider.Resolve<IMvxLog>(), "Redeem Badge service ended");
            }
            LogToFileHelper.SaveLogData("***** RedeemBadge Service Ended *****", true);
            return false;
        }

        /// <summary>
        /// Shares one unit of the given badge. A null badge throws when badge.id is read, and the
        /// general catch turns that into the generic alert and a false result.
        /// </summary>
        public async Task<bool> ShareBadge(Badge badge)
        {
            try
            {
                LogToFileHelper.SaveLogData("***** ShareBadge Service Started *****", true);
                MvxLogExtensions.Trace(Mvx.IoCProvider.Resolve<IMvxLog>(), "ShareBadge service called");
                App.IsConnectedToInternet(showAlertIfNoConnection: true);

                var request = new RestRequest("badgeshare");
                request.AddParameter("badge_id", badge.id);
                // The share count is fixed at 1 per call.
                request.AddParameter("num_badge_share", 1);
                var client = new BaseClient();
                var badgesWrapper = await client.ExecutePost<RootBadgeObject>(request, isTokenToBeSent: true, isRequestRepeated:false);

                return true;
            }
            catch (WebException e)
            {
                HandleWebException(e);
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + e.Message.ToString(), true);
            }
            catch (Exception ex)
            {
                RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + ex.Message.ToString(), true);
            }
            finally
            {
                MvxLogExtensions.Trace(Mvx.IoCProvider.Resolve<IMvxLog>(), "ShareBadge service ended");
            }
            LogToFileHelper.SaveLogData("***** ShareBadge Service Ended *****", true);
            return false;
        }

        /// <summary>
        /// Same paging contract as GetMyBadges, against the badgeshistory endpoint: page 1 omits
        /// current_page, every page asks for 10 items, and null means a caught failure.
        /// </summary>
        public async Task<RootBadgeObject> GetMyBadgesHistory(int currentPage = 1)
        {
            try
            {
                LogToFileHelper.SaveLogData("***** GetMyBadgesHistory Service Started *****", true);
                MvxLogExtensions.Trace(Mvx.IoCProvider.Resolve<IMvxLog>(), "My badgeHistory service called");
                App.IsConnectedToInternet(showAlertIfNoConnection: true);

                var request = new RestRequest("badgeshistory");
                request.AddOrUpdateParameter("api-version", 2, ParameterType.HttpHeader);
                if (currentPage > 1)
                {
                    request.AddParameter("current_page", currentPage);
                }
                request.AddParameter("per_page", 10);
                var client = new BaseClient();
                var badgesWrapper = await client.ExecutePost<RootBadgeObject>(request, isTokenToBeSent: true, isRequestRepeated:false);

                return badgesWrapper;
            }
            catch (WebException e)
            {
                HandleWebException(e);
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + e.Message.ToString(), true);
            }
            catch (Exception ex)
            {
                RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + ex.Message.ToString(), true);
            }
            finally
            {
                MvxLogExtensions.Trace(Mvx.IoCProvider.Resolve<IMvxLog>(), "My badgeHistory  service ended");
            }
            // As in the other methods that return a value, this marker is written only on the
            // failure path.
            LogToFileHelper.SaveLogData("***** GetMyBadgesHistory Service Ended *****", true);
            return null;
        }

    }
}
