/*
 * Shows the user's badge history page by page, without any redeem action. ViewCreated creates the
 * empty collection and starts GetMyBadgesHistory without awaiting it. On page 1 the fetch clears
 * the list and copies the badge totals into App.User. Those totals are then written to the cached
 * user on disk and announced through a BadgeUpdateMessage, which here carries the redeemed count.
 * Later pages are appended after their expiry dates are reformatted.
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
using CyveTix.Helpers;

namespace CyveTix.ViewModels
{
    public class MyBedgeHistoryListViewModel : RSBaseViewModel
    {
        private ObservableCollection<Badge> _badges;
        private bool _isBadgeCountGreaterThanZero;
        public int CurrentPage { get; set; } = 1;
        public int TotPages { get; set; } = 1;

        public MyBedgeHistoryListViewModel() : base()
        {

        }

        public override void ViewCreated()
        {
            // The collection has to exist before the fetch starts, since the fetch clears and
            // fills it.
            Badges = new ObservableCollection<Badge>();
            GetMyBadgesHistory().ConfigureAwait(false);
            base.ViewCreated();
        }

        public string NoRecordText
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("MyHistory_Lbl_NoRecord");
            }
        }

        public ObservableCollection<Badge> Badges
        {
            get { return _badges; }
            set
            {
                // The flag follows the collection's count from the start and after every change to
                // it.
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
                if (_isBadgeCountGreaterThanZero != value)
                {
                    SetProperty(ref _isBadgeCountGreaterThanZero, value);
                }
            }
        }

        /// <summary>
        /// This static flag belongs to this class only, separate from the one in
        /// MyBadgesListViewModel; overlapping calls return at once without fetching.
        /// </summary>
        static bool isTaskExecutionStarted = false;

        #region "WS call"

        public async Task GetMyBadgesHistory()
        {
            if (!isTaskExecutionStarted)
            {
                isTaskExecutionStarted = true;
                App.StartIndicator("");

                //Call the webservice
                BadgeService service = new BadgeService();
                var jsonResult = await service.GetMyBadgesHistory(CurrentPage);

                if (jsonResult != null)
                {
                    // Only page 1 resets the list and refreshes TotPages and the three counts in
                    // App.User.
                    if (CurrentPage == 1)
                    {
                        Badges.Clear();
                        TotPages = jsonResult.total_pages;
                        //Updating the parameter
                        App.User.TotRedeemedBadgeCount = jsonResult.used_badges;
                        App.User.RedeemPendingBadgeCount = jsonResult.RedeemPendingBadgesCount;
                        App.User.TotBadgeCount = jsonResult.total_badges;

                        UpdateLocalCacheAndUi();
                    }

                    var badges = jsonResult.badges;
                    if (badges != null)
                    {
                        foreach (Badge badge in badges)
                        {
                            // format the expiry date and add at the end of the List
                            DateTime expiryDate = System.Convert.ToDateTime(badge.ExpiryDate, new CultureInfo("en-US"));
                            // The en-US parsed date becomes the day, GetDaySuffix of that day,
                            // then the month name and year.
                            badge.ExpiryDate = expiryDate.Day + RSCommonUtility.GetDaySuffix(expiryDate.Day) + expiryDate.ToString(" MMMM, yyyy");
                            Badges.Add(badge);
                        }
                        // CurrentPage advances only when a badge list came back, so a failed or
                        // empty response makes the next call retry the same page.
                        CurrentPage++;
                    }
                }

                // The indicator stays up while DealDetailPagerViewModel's fetch is still running.
                if (!DealDetailPagerViewModel.isTaskExecutionStarted)
                {
                    App.StopIndicator();
                }
                isTaskExecutionStarted = false;
            }
        }

        private void UpdateLocalCacheAndUi()
        {
            //To revert back we need to update the local cache.
            User user = RSCommonUtility.DeserializedModelFromDisk<User>(Constants.CachedLoginViewModelPath());
            user.TotBadgeCount = App.User.TotBadgeCount;
            user.RedeemPendingBadgeCount = App.User.RedeemPendingBadgeCount;
            user.TotRedeemedBadgeCount = App.User.TotRedeemedBadgeCount;
            RSCommonUtility.SerializeModelOnDisk(user, Constants.CachedLoginViewModelPath());

            var messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();

            // Unlike the badge list screen, this message carries TotRedeemedBadgeCount rather than
            // the pending count.
            BadgeUpdateMessage message2 = new BadgeUpdateMessage(this, App.User.TotRedeemedBadgeCount, false);
            messenger.Publish(message2);
        }
        #endregion
    }
}
