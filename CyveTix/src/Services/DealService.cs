/*
 * Wraps the deal-related backend calls. Each public method logs a start marker, runs App's
 * connectivity check, builds a RestSharp.Portable request and sends it through a new BaseClient
 * (GoogleClient for directions), then unwraps the response object. WebException goes to the base
 * class's HandleWebException. Other exceptions show a localized alert, except in
 * GetIntermediateWayPoints, and the method returns null or false. Only InActiveUserException
 * escapes, from the two list methods. GetDailyDeals and GetFavoriteDeals read and clear the shared
 * Helpers.Settings.IsTokenRefreshed flag, and GetDailyDeals also updates the deal image cache
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CyveTix.Helpers;
using CyveTix.Interfaces;
using CyveTix.Model;
using MvvmCross;
using MvvmCross.Logging;
using Plugin.SecureStorage;
using RestSharp.Portable.HttpClient;

namespace CyveTix.Services
{
    /// <summary>
    /// Holds no per-call state: a new client and request are built on every call, so one instance
    /// can be reused for any number of calls.
    /// </summary>
    public class DealService:BaseService
    {
        #region declaration
        /// <summary>
        /// Localized prefix written before every exception message in the file log; it is looked up
        /// once, when the instance is constructed.
        /// </summary>
        private string ExceptionTitle = RSCommonUtility.GetLocalizedString("Common_Log_Error_Exception");
        /// <summary>
        /// Resolved from the MvvmCross container during construction, so IFileLogService must
        /// already be registered before this service is created.
        /// </summary>
        private IFileLogService LogToFileHelper = Mvx.IoCProvider.Resolve<IFileLogService>();
        #endregion
        /// <summary>
        /// Gets the daily deals.
        /// </summary>
        /// <returns>The daily deals.</returns>
        /// <param name="OfferType">Offer type.</param>
        /// <param name="DealCategoryId">Deal category identifier.</param>
        public async Task<List<Deal>> GetDailyDeals(string OfferType=null,int DealCategoryId=-1 )
        {
            try
            {
                LogToFileHelper.SaveLogData("***** GetDailyDeals  Service Started *****", true);
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("GetDailyDeals service called for OfferType - {0} & DealCategory - {1}", OfferType, DealCategoryId);
                App.IsConnectedToInternet(true);
                var request = new RestSharp.Portable.RestRequest("dailydeals");
                // A null OfferType leaves offer_type off the request entirely rather than sending
                // an empty value.
                if (OfferType != null)
                    request.AddParameter("offer_type", OfferType);

                // -1 is the default and stands for no category; any other value, including 0, is
                // sent as deal_category_id.
                if (DealCategoryId != -1)
                    request.AddParameter("deal_category_id", DealCategoryId);

                // The API version is forced into the query string, while the other parameters keep
                // the request's default parameter type.
                request.AddParameter("api-version", 3, RestSharp.Portable.ParameterType.QueryString);

                var client = new BaseClient();
                // A null result skips the block below and ends at the final return null.
                var root = await client.ExecutePost<RootDealObject>(request, true, false);

                // reattempting again if token expires
                if (Helpers.Settings.IsTokenRefreshed)
                {
                    // If the shared IsTokenRefreshed flag is set after the first attempt, the same
                    // request object is sent once more and the flag is cleared, so the next
                    // service call starts with it false. Only one retry is made, whatever the
                    // second result is.
                    root = await client.ExecutePost<RootDealObject>(request, true, false);
                    Helpers.Settings.IsTokenRefreshed = false;
                }

                // Both date strings go through Convert.ToDateTime. A null UpdatedAt becomes
                // DateTime.MinValue and so never counts as newer. An unparseable string throws
                // FormatException, which lands in the generic catch with an alert and a null
                // result.
                if (root != null)
                {
                    // for checking whether we need to delete deal image cache  
                    if (String.IsNullOrEmpty(Helpers.Settings.DealLastUpdatedDate) || Convert.ToDateTime(Helpers.Settings.DealLastUpdatedDate) < Convert.ToDateTime(root.UpdatedAt))
                    {
                        // Example: if the stored date equals root.UpdatedAt, the comparison is
                        // false and the refresh flag becomes false. A later UpdatedAt sets it to
                        // true and replaces the stored value, so the next identical response
                        // resets it.
                        Helpers.Settings.DealLastUpdatedDate = root.UpdatedAt;
                        Helpers.Settings.IsDealImageCacheToBeRefreshed = true;
                    }
                    else
                    {
                        Helpers.Settings.IsDealImageCacheToBeRefreshed = false;
                    }
                    // Only the deals list is handed back; UpdatedAt is consumed only by the cache
                    // check above.
                    return root.deals;
                }

            }
            catch (System.Net.WebException ex)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("GetDailyDeals - WebException occured -{0}", ex);
                // The method then falls through the finally block to the end marker and returns
                // null.
                HandleWebException(ex);
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + ex.Message.ToString(),true);
            }
            catch (InActiveUserException ex)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("GetDailyDeals - InActiveUserException Expection occured -{0}", ex);
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + ex.Message.ToString(), true);
                // A fresh InActiveUserException is thrown to the caller, so the original
                // exception's details survive only in the trace and file log. The finally block
                // still runs before it propagates.
                throw new InActiveUserException();
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("GetDailyDeals - InActiveUserException Expection occured -{0}", ex);
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + ex.Message.ToString(), true);
                // Any other failure, including a date parse error above, shows a localized error
                // alert and is swallowed; the caller receives null.
                RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"),
                                                 RSCommonUtility.GetLocalizedString("Common_Error_Title"),
                                                 RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
            }
            finally
            {
                // Runs on every exit path, including the return inside try and the rethrow,
                // whereas the end marker below does not.
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("GetDailyDeals ended");
            }
            // Reached only when the try block did not return, that is after a handled exception or
            // a null response; a successful call logs the start marker but no end marker.
            LogToFileHelper.SaveLogData("***** GetDailyDeals  Service Ended *****", true);

            return null;

        }
        /// <summary>
        /// Gets the favorite deals.
        /// </summary>
        /// <returns>The favorite deals.</returns>
        /// <param name="currentPage">Current page.</param>
        public async Task<List<Deal>> GetFavoriteDeals(int currentPage=1)
        {
            try
            {
                LogToFileHelper.SaveLogData("***** GetFavorite  Service Started *****", true);
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("GetFavorite service called for currentPage - {0}", currentPage);
                App.IsConnectedToInternet(true);

                var request = new RestSharp.Portable.RestRequest("studentfavouritedeals");
                // Requests page currentPage with the page size fixed at 500; the default is page
                // 1.
                request.AddParameter("current_page", currentPage);
                request.AddParameter("per_page", 500);

                var client = new BaseClient();
                // Uses ExecuteGet with a single flag argument, unlike the ExecutePost calls
                // elsewhere in this class.
                var root = await client.ExecuteGet<RootDealObject>(request, true);

                // reattempting again if token expires
                if (Helpers.Settings.IsTokenRefreshed)
                {
                    // Same single retry on a refreshed token as in GetDailyDeals; no image cache
                    // bookkeeping follows here.
                    root = await client.ExecuteGet<RootDealObject>(request, true);
                    Helpers.Settings.IsTokenRefreshed = false;
                }
                if (root != null)
                {
                    return root.deals;
                }
            }
            catch (System.Net.WebException ex)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("GetFavorite - WebException occured -{0}", ex);
                HandleWebException(ex);
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + ex.Message.ToString(), true);
            }
            catch (InActiveUserException ex)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("GetFavorite - InActiveUserException Expection occured -{0}", ex);
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + ex.Message.ToString(), true);
                // Rethrown as a new InActiveUserException, as in GetDailyDeals; every other
                // exception type is swallowed.
                throw new InActiveUserException();
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("GetFavorite - InActiveUserException Expection occured -{0}", ex);
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + ex.Message.ToString(), true);
                RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"),
                                                   RSCommonUtility.GetLocalizedString("Common_Error_Title"),
                                                   RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
            }
            finally
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("GetFavorite ended");
            }
            LogToFileHelper.SaveLogData("***** GetFavorite  Service Ended *****", true);
            // The end marker and null are reached only after a caught exception or a null response
            // body.
            return null;
        }

        /// <summary>
        /// Gets the deal detail.
        /// </summary>
        /// <returns>The deal detail.</returns>
        /// <param name="dealId">Deal identifier.</param>
        public async Task<Deal> GetDealDetail(int dealId)
        {
            try
            {
                LogToFileHelper.SaveLogData("***** GetDealDetail  Service Started *****", true);
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("GetDealDetail service called");
                App.IsConnectedToInternet(true);
                var request = new RestSharp.Portable.RestRequest("dealdetail");
                request.AddParameter("deal_id", dealId);

                var client = new BaseClient();
                // Sent once: this method never reads IsTokenRefreshed, so a refreshed token does
                // not cause a resend here.
                var root = await client.ExecutePost<RootObject>(request, true, false);

               
                // A null response returns null straight from the try block, so the end marker is
                // not written on that path.
                return root?.deal;
            }
            catch (System.Net.WebException ex)
            {
                // No trace entries are written for exceptions in this method. An
                // InActiveUserException has no dedicated handler here and ends in the generic
                // catch with an alert.
                HandleWebException(ex);
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + ex.Message, true);
            }
            catch (Exception ex)
            {
                RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"),
                                                   RSCommonUtility.GetLocalizedString("Common_Error_Title"),
                                                   RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + ex.Message, true);
            }
            finally
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("GetDealDetail service ended");
            }
            LogToFileHelper.SaveLogData("***** GetDealDetail  Service Ended *****", true);
            return null;

        }

        /// <summary>
        /// Dos the favorite deal.
        /// </summary>
        /// <returns>The favorite deal.</returns>
        /// <param name="dealId">Deal identifier.</param>
        /// <param name="isNeedToFavorite">If set to <c>true</c> is need to favorite.</param>
        public async Task<Deal> DoFavoriteDeal(int dealId, bool isNeedToFavorite)
        {
            try
            {
				LogToFileHelper.SaveLogData("***** Dealfavourite Service Started *****", true);
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Dealfavourite service called");
                App.IsConnectedToInternet(true);
                var request = new RestSharp.Portable.RestRequest("dealfavourite");
                request.AddParameter("deal_id", dealId);
                // The bool is sent as an integer, for example true gives is_favourite=1 and false
                // gives is_favourite=0.
                request.AddParameter("is_favourite", isNeedToFavorite ? 1 : 0);

                var client = new BaseClient();
                var root = await client.ExecutePost<FavoriteDealRes>(request, true, false);

                // Returns the DealObj carried in the response, or null when the response itself is
                // null.
                return root?.DealObj;
            }
            catch (System.Net.WebException ex)
            {
                HandleWebException(ex);
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + ex.Message, true);
            }
            catch (Exception ex)
            {
                RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"),
                                                   RSCommonUtility.GetLocalizedString("Common_Error_Title"),
                                                   RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + ex.Message, true);
            }
            finally
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Dealfavourite service ended");
            }
            LogToFileHelper.SaveLogData("***** Dealfavourite  Service Ended *****", true);
            return null;
        }

        /// <summary>
        /// Shares the deal.
        /// </summary>
        /// <returns>The deal.</returns>
        /// <param name="dealId">Deal identifier.</param>
        /// <param name="noOfBadges">No of badges.</param>
        public async Task<RSSuccess> ShareDeal(int dealId, int noOfBadges, string selectedContactsCommaSeparated = "", string sharedVia = "textsms")
        {
            try
            {
                LogToFileHelper.SaveLogData("***** ShareDeal  Service Started *****", true);
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("ShareDeal service called");
                App.IsConnectedToInternet(true);
                var request = new RestSharp.Portable.RestRequest("shareforbadge");
                request.AddParameter("deal_id", dealId);

                // Non-blank contacts select API version 4 and add selected_contacts. A null, empty
                // or whitespace string falls back to version 3 with no contacts parameter.
                // AddOrUpdateParameter replaces any api-version already on the request.
                if (!string.IsNullOrWhiteSpace(selectedContactsCommaSeparated))
                {
                    request.AddParameter("selected_contacts", selectedContactsCommaSeparated);
                    request.AddOrUpdateParameter("api-version", 4, RestSharp.Portable.ParameterType.QueryString);
                }
                else {
                    request.AddOrUpdateParameter("api-version", 3, RestSharp.Portable.ParameterType.QueryString);
                }

                // Example: ShareDeal(7, 2) sends deal_id=7, num_badge_share=2 and
                // sharedvia=textsms, with api-version=3 in the query string.
                request.AddParameter("num_badge_share", noOfBadges);
                request.AddParameter("sharedvia", sharedVia);

                // Reads the value stored under the PlayerId key, with an empty default; player_id
                // is sent only when a non-blank value is stored.
                var playerId = CrossSecureStorage.Current.GetValue("PlayerId", string.Empty);
                if (!string.IsNullOrWhiteSpace(playerId))
                {
                    request.AddParameter("player_id", playerId);
                }

                var client = new BaseClient();
                var ret = await client.ExecutePost<RSSuccess>(request, true, false);

                // The deserialized RSSuccess is returned as is and may be null, so callers must
                // check it as well as the failure null below.
                return ret;
            }
            catch (System.Net.WebException ex)
            {
                // Here the message is logged before HandleWebException runs, the reverse of the
                // order used in the deal list methods.
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + ex.Message.ToString(), true);
                HandleWebException(ex);
            }
            catch (Exception ex)
            {
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + ex.Message.ToString(), true);
                RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"),
                                                RSCommonUtility.GetLocalizedString("Common_Error_Title"),
                                                RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
            }
            finally
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("ShareDeal service ended");
            }
            LogToFileHelper.SaveLogData("***** ShareDeal  Service Ended *****", true);
            return null;
        }
        /// <summary>
        /// Sees the deal.
        /// </summary>
        /// <returns>The deal.</returns>
        /// <param name="dealId">Deal identifier.</param>
        public async Task<bool> SeeDeal(int dealId)
        {
            try
            {
                LogToFileHelper.SaveLogData("***** SeeDeal  Service Started *****", true);
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("SeeDeal service called");
                App.IsConnectedToInternet(true);
                var request = new RestSharp.Portable.RestRequest("dealseeit");
                request.AddParameter("deal_id", dealId);

                var client = new BaseClient();
                // The RSSuccess body is not inspected, so true means only that ExecutePost
                // completed without throwing.
                await client.ExecutePost<RSSuccess>(request, true, false);

                 return true;
            }
            catch (System.Net.WebException ex)
            {
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + ex.Message.ToString(), true);
                HandleWebException(ex);
            }
            catch (Exception ex)
            {
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + ex.Message.ToString(), true);
                RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"),
                                                RSCommonUtility.GetLocalizedString("Common_Error_Title"),
                                                RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
            }
            finally
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("SeeDeal service ended");
            }
            LogToFileHelper.SaveLogData("***** SeeDeal  Service Ended *****", true);
            // false means an exception was caught and handled above.
            return false;
        }

        /// <summary>
        /// Gets the intermediate way points from the direction service.
        /// </summary>
        /// <returns>The direction result.</returns>
        /// <param name="fromAddr">From addr.</param>
        /// <param name="toAddr">To addr.</param>
        public async Task<RootGoogleDirectionObject> GetIntermediateWayPoints(string fromAddr, string toAddr,string apikey)
        {
            try
            {
                LogToFileHelper.SaveLogData("***** GetIntermediateWayPoints  Service Started *****", true);
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("GetIntermediateWayPoints service called");
             
                App.IsConnectedToInternet(true);
                // The relative path is resolved by GoogleClient. Origin, destination and key are
                // always added as query parameters, whatever the client's default parameter type.
                var request = new RestSharp.Portable.RestRequest("directions/json");
                request.AddQueryParameter("origin", fromAddr);
                request.AddQueryParameter("destination", toAddr);
                request.AddQueryParameter("key", apikey);

                var client = new GoogleClient();
                // The whole direction object is returned unmodified; its route content and status
                // are not checked here.
                var root = await client.ExecuteGet<RootGoogleDirectionObject>(request);

                return root;
            }
            catch (System.Net.WebException ex)
            {
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + ex.Message.ToString(), true);
                HandleWebException(ex);
            }
            catch (Exception ex)
            {
                // A non-network exception is only logged: no alert is shown and the method returns
                // null.
                LogToFileHelper.SaveLogData(ExceptionTitle + " " + ex.Message.ToString(), true);
            }
            finally
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("GetIntermediateWayPoints service ended");
            }
            LogToFileHelper.SaveLogData("***** GetIntermediateWayPoints  Service Ended *****", true);
            return null;
        }
    }
}
