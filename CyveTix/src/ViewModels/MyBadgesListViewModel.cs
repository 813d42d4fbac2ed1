/*
 * Shows the user's badges page by page and lets the user redeem them. ViewCreated creates an empty
 * collection and starts the first fetch. GetMyBadges loads CurrentPage and, on page 1, clears the
 * list, copies the badge totals into App.User, writes them into the cached user on disk and
 * publishes a BadgeUpdateMessage. Each fetched badge gets a formatted expiry date and an Action
 * that starts RedeemBadge. Redeeming asks for confirmation, calls the service, publishes
 * BadgeRedeemedMessage, removes the badge and updates the counts both in memory and on disk.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using System.Collections.ObjectModel;
using CyveTix.Model;
using CyveTix.Services;
using CyveTix.Message;
using MvvmCross.Plugin.Messenger;
using MvvmCross;
using CyveTix;
using CyveTix.Interfaces;
using System.Globalization;
using Plugin.DeviceInfo;
using CyveTix.Helpers;
using Acr.UserDialogs;

namespace CyveTix.ViewModels
{
    public class MyBadgesListViewModel : RSBaseViewModel
    {
        private ObservableCollection<Badge> _badges;
        private bool _isBadgeCountGreaterThanZero;
        /// <summary>
        /// CurrentPage is the next page to request and advances after each page whose badge list is
        /// non-null; TotPages stores total_pages from the first page.
        /// </summary>
        public int CurrentPage { get; set; } = 1;
        public int TotPages { get; set; } = 1;

        private string ExceptionTitle = RSCommonUtility.GetLocalizedString("Common_Log_Error_Exception");
        private IFileLogService LogToFileHelper = Mvx.IoCProvider.Resolve<IFileLogService>();

        public MyBadgesListViewModel() : base()
        {

        }

        public override void ViewCreated()
        {
            // Badges must exist before the fetch, because GetMyBadges calls Clear and Add on it;
            // the fetch is not awaited, so ViewCreated returns before any data arrives.
            Badges = new ObservableCollection<Badge>();
            GetMyBadges().ConfigureAwait(false);
            base.ViewCreated();
        }

        public string NoRecordText
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("MyBadges_Lbl_NoRecord");
            }
        }

        public ObservableCollection<Badge> Badges
        {
            get { return _badges; }
            // Sets the flag from the starting count, then subscribes so that every later add,
            // remove or clear re-evaluates it; removing the last badge turns the flag false. The
            // handler reads the Badges property, not the collection it was attached to.
            set
            {
                IsBadgeCountGreaterThanZero = value.Count > 0 ? true : false;
                value.CollectionChanged += (sender, e) => IsBadgeCountGreaterThanZero = Badges.Count > 0;
                SetProperty(ref _badges, value);
            }
        }

        public bool IsBadgeCountGreaterThanZero
        {
            get
            {
                return _isBadgeCountGreaterThanZero;
            }
            set
            {
                // Notifications fire only on a real change between true and false.
                if (_isBadgeCountGreaterThanZero != value)
                {
                    SetProperty(ref _isBadgeCountGreaterThanZero, value);
                }
            }
        }

        /// <summary>
        /// Async void, started from a badge's Action; choosing "No" in the dialog ends it without
        /// any service call.
        /// </summary>
        private async void RedeemBadge(Badge badge)
        {
            LogToFileHelper.SaveLogData("***** Reedembadge Started *****", true);
            string message = "";
            // Picks the prompt text by comparing the platform name as a string with "Android";
            // every other platform gets the shorter question.
            if(CrossDeviceInfo.Current.Platform.ToString().Equals("Android"))
            {
                message = "Are you in the store and ready to redeem deal? If so, please click “Yes” now to redeem.";
            }
            else
            {
                message = "Are you in the store?";
            }
            var result = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
            {
                Message = message,
                OkText = "Yes",
                CancelText = "No"

            });
            if (result)
            {
                App.StartIndicator("");
                BadgeService client = new BadgeService();
                
                // RedeemBadge reports success as a bool; on false only the indicator is stopped,
                // and the list and counts stay unchanged.
                if (await client.RedeemBadge(badge.id))
                {
                    await Task.Delay(100);
                    var messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();

                    //Publish event to update the badge count.
                    BadgeRedeemedMessage message1 = new BadgeRedeemedMessage(this, badge.id);
                    // Other subscribers learn the redeemed badge id before this list removes it.
                    messenger.Publish(message1);

                    badge.IsRedeem = true;
                    Badges.Remove(badge);

                    // Counts move only while pending is above zero, so pending never goes
                    // negative: pending 3 and redeemed 5 become 2 and 6, while pending 0 leaves
                    // both as they are.
                    if (App.User.RedeemPendingBadgeCount > 0)
                    {
                        //Update Local Cache value for UI to update.
                        App.User.RedeemPendingBadgeCount--;
                        App.User.TotRedeemedBadgeCount++;
                    }

                    App.StopIndicator();
                    // The disk cache and BadgeUpdateMessage are updated one second after the
                    // indicator stops.
                    await Task.Delay(1000);
                    //To revert back we need to update the local cache.
                    UpdateLocalCacheAndUi();
                }
                else
                {
                    App.StopIndicator();
                }
            }
        }
        /// <summary>
        /// Static, so it is shared by every instance; a call made while a fetch is running only
        /// writes its start and end log lines and fetches nothing.
        /// </summary>
        static bool isTaskExecutionStarted = false;
        #region "WS call"

        public async Task GetMyBadges()
        {
            LogToFileHelper.SaveLogData("***** GetMyBadges Started *****", true);
            if (!isTaskExecutionStarted)
            {
                isTaskExecutionStarted = true;
                App.StartIndicator("");

                //Call the webservice
                BadgeService service = new BadgeService();
                var jsonResult = await service.GetMyBadges(CurrentPage);

                if (jsonResult != null)
                {
                    // Page 1 is treated as a fresh load: the list is emptied and the server totals
                    // replace the values held in App.User.
                    if (CurrentPage == 1)
                    {
                        Badges.Clear();
                        TotPages = jsonResult.total_pages;
                        //Updating the parameter
                        App.User.RedeemPendingBadgeCount = jsonResult.RedeemPendingBadgesCount;
                        App.User.TotBadgeCount = jsonResult.total_badges;
                        App.User.TotRedeemedBadgeCount = jsonResult.used_badges;

                        UpdateLocalCacheAndUi();
                    }

                    var badges = jsonResult.badges;
                    if (badges != null)
                    {
                        foreach (Badge badge in badges)
                        {
                            //  Convert and add at the end of the List
                            DateTime expiryDate = System.Convert.ToDateTime(badge.ExpiryDate, new CultureInfo("en-US"));
                            // The date is parsed with en-US rules and rewritten as the day, its
                            // suffix and the month name with the year; a badge expiring on the
                            // 21st of May becomes 21, then GetDaySuffix(21), then " May, " and the
                            // year.
                            badge.ExpiryDate = expiryDate.Day + RSCommonUtility.GetDaySuffix(expiryDate.Day) + expiryDate.ToString(" MMMM, yyyy");
                            
                            // The foreach variable is fresh on each pass, so each Action redeems
                            // the badge it was attached to.
                            badge.Action = (item) =>
                            {
                                RedeemBadge(badge);
                            }; 

                            Badges.Add(badge);
                        }
                        // When the result or its badge list is null, the page does not advance and
                        // the next call asks for the same page again.
                        CurrentPage++;
                    }
                }
                // While DealDetailPagerViewModel has its own fetch running, the indicator is left
                // for that view model to stop.
                if (!DealDetailPagerViewModel.isTaskExecutionStarted)
                {
                    App.StopIndicator();
                }
                isTaskExecutionStarted = false;
            }
            LogToFileHelper.SaveLogData("***** GetMyBadges Ended *****", true);
        }

        /// <summary>
        /// Reads the cached User from disk, overwrites its three badge counts from App.User and
        /// writes it back, then publishes the pending count with false.
        /// </summary>
        private void UpdateLocalCacheAndUi()
        {
            //To revert back we need to update the local cache.
            User user = RSCommonUtility.DeserializedModelFromDisk<User>(Constants.CachedLoginViewModelPath());
            user.TotBadgeCount = App.User.TotBadgeCount;
            user.RedeemPendingBadgeCount = App.User.RedeemPendingBadgeCount;
            user.TotRedeemedBadgeCount = App.User.TotRedeemedBadgeCount;
            RSCommonUtility.SerializeModelOnDisk(user, Constants.CachedLoginViewModelPath());

            var messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();

            BadgeUpdateMessage message2 = new BadgeUpdateMessage(this, App.User.RedeemPendingBadgeCount, false);
            messenger.Publish(message2);
        }
        #endregion
    }
}
