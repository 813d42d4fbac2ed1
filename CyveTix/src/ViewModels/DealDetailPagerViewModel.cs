/*
 * Loads the daily deal list for the current category filter and turns each deal into a page of a
 * detail pager. It also replays deal-share links stored on the user, asking whether each shared
 * deal is liked and updating badge counts. GetDailyDeals takes the device location, fetches deals,
 * reformats their dates, attaches share, map and Facebook callbacks, sorts them by distance, and
 * builds one DealDetailViewModel and banner URL per deal. The static isTaskExecutionStarted flag
 * stops a second load from starting while one runs, and the share-link handler waits for that flag
 * to clear. Deal and view collections are static, so all instances share them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using CyveTix.Interfaces;
using CyveTix.Message;
using CyveTix.Model;
using CyveTix.Services;
using Plugin.Geolocator.Abstractions;

namespace CyveTix.ViewModels
{
    public class DealDetailPagerViewModel : RSBaseViewModel
    {
        #region "Private Variables"

        /// <summary>
        /// Created on first read of SaveDealShareInfoCommand and reused after that.
        /// </summary>
        ICommand _saveDealShareInfoCommand;

        private IFileLogService LogToFileHelper;

        private int _selectedPosition;

        private int _dealId;

        private List<string> _bannerImageURLs;

        private bool _isDealCountLessThanZero;
  
        private string _filterDealCategoryText;

        /// <summary>
        /// Static, so every pager instance reads and replaces the same collection; each constructor
        /// call assigns a fresh one.
        /// </summary>
        static ObservableCollection<DealDetailViewModel> _dealViews;

        /// <summary>
        /// Static and shared like _dealViews; GetDailyDeals fills it sorted by distance, and
        /// SaveDealShareinfoDetail searches it by id.
        /// </summary>
        static ObservableCollection<Deal> _deals;

        /// <summary>
        /// Device location from the last load, or null if none was found; used for distances and
        /// passed to the map view.
        /// </summary>
        Position position;
        
        /// <summary>
        /// -1 is the starting category id sent to DealService.GetDailyDeals until a filter is
        /// chosen.
        /// </summary>
        private int _filterDealCategoryId = -1;
        #endregion

        #region "Public Observable Variables"

        /// <summary>
        /// Shared re-entry guard: GetDailyDeals does nothing while it is true, and
        /// SaveDealShareinfoDetail polls until it is false.
        /// </summary>
        public static bool isTaskExecutionStarted = false;
    
        /// <summary>
        /// When true, GetDailyDeals waits 200 ms and then shows the global loading indicator before
        /// fetching.
        /// </summary>
        public static Boolean ShowLoadingIndicator = true;

        public ICommand SaveDealShareInfoCommand
        {
            get
            {
                // The command runs SaveDealShareinfoDetail with a comma-separated string of share
                // URLs.
                _saveDealShareInfoCommand = _saveDealShareInfoCommand ?? new MvxAsyncCommand<string>(SaveDealShareinfoDetail);
                return _saveDealShareInfoCommand;
            }
        }

        #endregion

        #region "Constructors"

        public DealDetailPagerViewModel() : base()
        {
            Deals = new ObservableCollection<Deal>();
            LogToFileHelper = Mvx.IoCProvider.Resolve<IFileLogService>();
            DealViews = new ObservableCollection<DealDetailViewModel>();
            // Starts with three placeholder entries, so the banner list is never empty before the
            // first load finishes.
            BannerImageURLs = new List<string>
            {
                " ",
                " "
            };
            BannerImageURLs.Add(" ");
            // Reads App.User.CampusId, so a user must already be set when the pager is built.
            UpdateCampusToOneSignal();
        }
        #endregion
        
        #region Lifecycle

        public override void ViewCreated()
        {
            // Not awaited, so view creation goes on while deals load; GetDailyDeals catches its
            // own exceptions.
            GetDailyDeals().ConfigureAwait(false);
            base.ViewCreated();
        }

        /// <summary>
        /// Passed to each page as its Action; it closes the whole pager rather than a single page.
        /// </summary>
        private void DealRedeemedNavigateToDailyDealList()
        {
            navigationSVC.Close(this);
        }

        #endregion

        #region "Public Properties"

        public int SelectedPosition
        {
            set
            {
                SetProperty(ref _selectedPosition, value);
            }

            get
            {
                return _selectedPosition;
            }
        }

        public int DealId
        {
            set
            {
                SetProperty(ref _dealId, value);
            }

            get
            {
                return _dealId;
            }
        }

        public List<string> BannerImageURLs
        {
            set
            {
                SetProperty(ref _bannerImageURLs, value);
            }

            get
            {
                return _bannerImageURLs;
            }
        }

        public bool IsDealCountLessThanZero
        {
            set
            {
                SetProperty(ref _isDealCountLessThanZero, value);
            }

            get
            {
                return _isDealCountLessThanZero;
            }
        }

        public int FilterDealCategoryId
        {
            set
            {
                // Unlike the SetProperty setters, this raises PropertyChanged even when the value
                // is the same.
                _filterDealCategoryId = value;
                RaisePropertyChanged(() => FilterDealCategoryId);
            }

            get
            {
                return _filterDealCategoryId;
            }
        }

        public string NoDealText
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("Deal_Lbl_NoRecord");
            }
        }

        public string FilterDealCategoryText
        {
            set
            {
                _filterDealCategoryText = value;
                RaisePropertyChanged(() => FilterDealCategoryText);
            }

            get
            {
                return _filterDealCategoryText;
            }
        }

        public ObservableCollection<DealDetailViewModel> DealViews
        {
            set
            {
                SetProperty(ref _dealViews, value);
            }

            get
            {
                return _dealViews;
            }
        }

        public ObservableCollection<Deal> Deals
        {
            set
            {
                SetProperty(ref _deals, value);
            }

            get
            {
                return _deals;
            }
        }
        #endregion

        #region "Helper Methods"

        /// <summary>
        /// Runs only when no other load is in progress, and resets the flag both on success and in
        /// the catch block. Order matters: collections are cleared before the fetch, deals are
        /// sorted before page view models are built, and stored share URLs are handled last so they
        /// can find the new deals.
        /// </summary>
        public async Task GetDailyDeals()
        {
            try
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("GetDailyDeals - Started");
                LogToFileHelper.SaveLogData("***** GetDailyDeals - Started *****", true);
                if (!isTaskExecutionStarted)
                {
                    // Stays true until at least one deal arrives, so an empty or failed fetch
                    // shows the no-deals state.
                    IsDealCountLessThanZero = true;
                    isTaskExecutionStarted = true;

                    if (ShowLoadingIndicator)
                    {
                        // The short delay comes before the indicator starts.
                        await Task.Delay(200);
                        App.StartIndicator("");
                    }

                    var mStopWatch = new Stopwatch();
                    mStopWatch.Start();
                    // Timed only for the string on the next line, which is built but not used.
                    position = await RSCommonUtility.GetCurrentDeviceLocation();
                    var GetCurrentLocationTime = "Name : Get Current Location Time : " + mStopWatch.ElapsedMilliseconds.ToString();
                    // Both collections are emptied before the fetch, so a failed or null fetch
                    // leaves them empty.
                    Deals.Clear();
                    DealViews.Clear();

                    DealService dealService = new DealService();
                    // The current filter text and id (-1 by default) decide which deals come back.
                    var deals = await dealService.GetDailyDeals(_filterDealCategoryText, _filterDealCategoryId);

                    if (deals != null)
                    {
                        var tempDeals = new ObservableCollection<Deal>();
                        foreach (var deal in deals)
                        {
                            // Dates are parsed with en-US rules and rewritten as day number, the
                            // suffix from GetDaySuffix, then month name and year; the month name
                            // uses the current culture.
                            var date = Convert.ToDateTime(deal.EndDate, new CultureInfo("en-US"));
                            deal.EndDate = date.Day + RSCommonUtility.GetDaySuffix(date.Day) + date.ToString(" MMMM, yyyy");
                            var StartDate = Convert.ToDateTime(deal.StartDate, new CultureInfo("en-US"));
                            deal.StartDate = StartDate.Day + RSCommonUtility.GetDaySuffix(StartDate.Day) + StartDate.ToString(" MMMM, yyyy");
                            // Each lambda captures its own deal variable, so every callback acts
                            // on the deal it was attached to.
                            deal.ShareAction = (item) =>
                            {
                                ShowLocalContactListingView(deal);
                            };

                            deal.FBSharedAction = (item) =>
                            {
                                UpdateStatusOfFacebookShareForDeal(deal);
                            };

                            deal.InstaSharedAction = (item) =>
                            {
                                OpenInstagramForSharingDeal(deal);
                            };

                            deal.MapViewAction = async (item) =>
                            {
                                await ShowMapViewForDeal(deal);
                            };

                            // Without a location, Distance keeps whatever value the service
                            // returned, and sorting uses that value.
                            if (position != null)
                            {
                                deal.Distance = deal.FetchDistance(position);
                            }

                            deal.VendorAddress = deal.VendorAddress;

                            tempDeals.Add(deal);
                        }
                        // Ascending order puts the nearest deal on the first page; OrderBy keeps
                        // service order for equal distances.
                        foreach (var deal in tempDeals.OrderBy(d => d.Distance))
                        {
                            Deals.Add(deal);
                        }
                    }
                    // Cleared even when no deals come back, so the list is empty in that case.
                    BannerImageURLs.Clear();
                    if (Deals.Count > 0)
                    {
                        IsDealCountLessThanZero = false;
                        // Raises change for every property, so bindings pick up the cleared flag
                        // and the refilled collections.
                        await RaiseAllPropertiesChanged();

                        foreach (Deal pavp in Deals)
                        {
                            // One page view model per sorted deal, in the same order as Deals and
                            // BannerImageURLs.
                            DealViews.Add(new DealDetailViewModel(pavp)
                            {
                                Action = (DealDetailViewModel item) =>
                                {
                                    DealRedeemedNavigateToDailyDealList();
                                },
                                FavoriteBtnAction = async (DealDetailViewModel item) => 
                                {
                                    await DealFavoriteButtonSelectedFromList(item);
                                }
                            });
                            BannerImageURLs.Add(pavp.BannerImageURL);
                        }
                        // Pads the list to at least three entries: one deal gives 1 + 2 = 3, two
                        // deals give 2 + 1 = 3, and three or more are left alone.
                        if (BannerImageURLs.Count < 2)
                        {
                            BannerImageURLs.Add("");
                            BannerImageURLs.Add("");
                        }
                        else if (BannerImageURLs.Count < 3)
                        {
                            BannerImageURLs.Add("");
                        }

                        Mvx.IoCProvider.Resolve<IMvxLog>().Trace("COUNT FOR DEALS - {0}", Deals.Count);
                        // Cleared before publishing DealLoadingCompletedMessage, so listeners can
                        // start another load at once.
                        isTaskExecutionStarted = false;
                        App.StopIndicator();
                        var mMvxMessenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
                        var mMessage = new DealLoadingCompletedMessage(this);
                        mMvxMessenger.Publish(mMessage);
                    }
                    else
                    {
                        IsDealCountLessThanZero = true;
                        await RaiseAllPropertiesChanged();
                        App.StopIndicator();
                    }

                    // Share URLs stored on the user are handled only after the deal list is built;
                    // they are then cleared and the user is saved to disk so they run only once.
                    if(!string.IsNullOrWhiteSpace(App.User.ShareURLs))
                    {
                        await Task.Delay(250);
                        // Execute does not wait for the async handler; the handler polls until
                        // isTaskExecutionStarted is false, which happens at the latest a few lines
                        // below.
                        SaveDealShareInfoCommand.Execute(App.User.ShareURLs); 
                        App.User.ShareURLs = "";
                        RSCommonUtility.SerializeModelOnDisk(App.User, Constants.CachedLoginViewModelPath());
                    }
                    
                    isTaskExecutionStarted = false;
                    LogToFileHelper.SaveLogData("***** GetDailyDeals - Ended *****", true);
                }
            }
            catch (Exception ex)
            {
                // Clears the guard and stops the indicator so a later call can load again after a
                // failure.
                isTaskExecutionStarted = false;
                App.StopIndicator();
                LogToFileHelper?.SaveLogData("GetDailyDeals: Ended" + ex.Message.ToString(), true);
            }
        }

        /// <summary>
        /// Passes the deal through the shared navigation parameter, which the target view model
        /// reads when it is created.
        /// </summary>
        public async Task ShowLocalContactListingView(Deal obj)
        {
            var param = Mvx.IoCProvider.Resolve<INavigationParameter>();
            param.Parameter = obj;
            await navigationSVC.Navigate<PhoneBookViewModel>();
        }

        private async Task ShowMapViewForDeal(Deal deal)
        {
            // Awaits the location permission alert before opening the map, and passes the last
            // known position with the deal.
            await RSCommonUtility.ShowLocationPermissionAlert(null);
            var param = Mvx.IoCProvider.Resolve<INavigationParameter>();
            param.Parameter = deal;
            param.currentUserPosition = position;
            await navigationSVC.Navigate<MapViewModel>();
        }

        private async void OpenInstagramForSharingDeal(Deal deal)
        {
        }

        /// <summary>
        /// Reports a Facebook share to the server. If a badge was granted, the total and pending
        /// badge counts go up by one both in memory and in the cached user on disk. Any non-null
        /// response publishes a badge update and a BadgeOnShareDeal message, whose id is 0 when no
        /// badge was granted. Errors are logged and swallowed.
        /// </summary>
        private async void UpdateStatusOfFacebookShareForDeal(Deal deal)
        {
            LogToFileHelper?.SaveLogData("DailyDealsListViewModel: Started UpdateStatusOfFacebookShareForDeal", true);
            try
            {
                DealService dealService = new DealService();
                LogToFileHelper?.SaveLogData("DailyDealsListViewModel: start call to method to share deal DealId: " + deal.id + "NoShareBadges: " + deal.NoShareBadges, true);
                var response = await dealService.ShareDeal(deal.id, deal.NoShareBadges, "", "facebook");

                if (response != null)
                {
                    if (response.badgeId.HasValue)
                    {
                        App.User.TotBadgeCount = App.User.TotBadgeCount + 1;
                        App.User.RedeemPendingBadgeCount = App.User.RedeemPendingBadgeCount + 1;
                        var cachedUser = RSCommonUtility.DeserializedModelFromDisk<User>(Constants.CachedLoginViewModelPath());
                        cachedUser.TotBadgeCount = App.User.TotBadgeCount;
                        cachedUser.RedeemPendingBadgeCount = App.User.RedeemPendingBadgeCount;
                        RSCommonUtility.SerializeModelOnDisk(cachedUser, Constants.CachedLoginViewModelPath());
                    }

                    LogToFileHelper?.SaveLogData("DailyDealsListViewModel: publish message to update badge indicator over tab icon", true);
                    var mMvxMessenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();

                    var mMessage = new BadgeUpdateMessage(this, App.User.RedeemPendingBadgeCount, response.badgeId.HasValue, deal,true);
                    mMvxMessenger.Publish(mMessage);

                    var badgeOnMessage = new BadgeOnShareDeal(this, response.badgeId ?? 0);
                    mMvxMessenger.Publish(badgeOnMessage);
                }
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Exception on Deal Share - {0}", ex);
                LogToFileHelper?.SaveLogData("DailyDealsListViewModel: Ended" + ex.Message.ToString(), true);
            }

            LogToFileHelper?.SaveLogData("DailyDealsListViewModel: Ended UpdateStatusOfFacebookShareForDeal", true);
        }

        /// <summary>
        /// Tags the push-notification service with the user's campus id.
        /// </summary>
        private void UpdateCampusToOneSignal()
        {
            var oneSignalService = Mvx.IoCProvider.Resolve<IOneSignalService>();
            oneSignalService.AddTagsForCampus(App.User.CampusId);
        }

        /// <summary>
        /// Handles share URLs in order. It waits for any deal load to finish, opens the first URL's
        /// deal, then for each URL asks whether the user likes the deal, saves the answer, and
        /// opens the next URL's deal. The deal id is the last segment of the URL path: for
        /// "/deal/42", Split gives "", "deal", "42", so the id is 42.
        /// </summary>
        async Task SaveDealShareinfoDetail(string shareURLsCommaSeparated)
        {
            // Polls every 500 ms, so the lookups below see the list from the finished load.
            while (isTaskExecutionStarted)
            {
                await Task.Delay(500);
            }

            var oneSignalService = Mvx.IoCProvider.Resolve<IOneSignalService>();
            // A single URL with no commas gives a one-item list.
            List<string> shareURLList = shareURLsCommaSeparated.Split(',').ToList();
            var index = 0;
            if (shareURLList.Count() > 0)
            {
                // Unlike the loop below, this first navigation is not inside a try block.
                var uri = new Uri(shareURLList[index]);
                var path = uri.AbsolutePath;
                if (!string.IsNullOrWhiteSpace(path))
                {
                    var dealId = int.Parse(path.Split('/').Last());
                    oneSignalService.NavigateToDeal(dealId);
                }
            }

            foreach (var shareURL in shareURLList)
            {
            // Incremented before use, so inside the body index points at the URL after the current
            // one.
            index++;
            try
            {
                var uri = new Uri(shareURL);
                var path = uri.AbsolutePath;
                if (string.IsNullOrWhiteSpace(path))
                {
                    continue;
                }
                var dealId = int.Parse(path.Split('/').Last());
                LogToFileHelper?.SaveLogData("SaveDealShareinfoDetail Deal: queried", true);
                // SingleOrDefault throws if two loaded deals share the id; the catch below logs it
                // and moves on to the next URL.
                var Deal = Deals.Where(d => d.id == dealId).SingleOrDefault();
                // A deal not in the loaded list is fetched by id; if the fetch returns null, this
                // URL is skipped.
                if (Deal == null)
                {
                    App.StartIndicator("");
                    LogToFileHelper?.SaveLogData("SaveDealShareinfoDetail Deal: not found", true);
                    DealService Service = new DealService();
                    var dealResult = await Service.GetDealDetail(dealId);
                    App.StopIndicator();
                    if (dealResult == null)
                    {
                        continue;
                    }
                    Deal = dealResult;
                }

                // ConfirmAsync returns true for the OK button, which here reads "No", so result is
                // false when the user picks "Yes".
                var result = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
                {
                    Message = "Like \"" + Deal.Title + "\" ?",
                    OkText = "No",
                    CancelText = "Yes",
                });

                App.StartIndicator("");

                var badgeService = new BadgeService();

                //Show Badge Won for like
                var ShowBadgeWon = false;

                // Awaited, so ShowBadgeWon holds its new value when it is read after this call.
                await Task.Run(async () => {
                    var saveDealShareinfo = await badgeService.SaveDealShareinfo(!result, App.User.id, shareURL);
                    // Badge counts are updated only for a "Yes" answer with a non-null response;
                    // the server totals replace the local ones in memory and in the cached user on
                    // disk.
                    if (!result && saveDealShareinfo != null)
                    {
                        // A badge counts as won only when get_badge is exactly 1.
                        ShowBadgeWon = saveDealShareinfo.get_badge == 1;

                        var mMvxMessenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();

                        App.User.TotBadgeCount = saveDealShareinfo.total_badges;

                        App.User.RedeemPendingBadgeCount = saveDealShareinfo.redeem_badges;
                        var cachedUser = RSCommonUtility.DeserializedModelFromDisk<User>(Constants.CachedLoginViewModelPath());
                        cachedUser.TotBadgeCount = saveDealShareinfo.total_badges;

                        cachedUser.RedeemPendingBadgeCount = saveDealShareinfo.redeem_badges;
                        RSCommonUtility.SerializeModelOnDisk(cachedUser, Constants.CachedLoginViewModelPath());

                        var mMessage = new BadgeUpdateMessage(this, App.User.RedeemPendingBadgeCount, ShowBadgeWon, Deal,true);
                        mMvxMessenger.Publish(mMessage);
                    }
                });

                App.StopIndicator();
                
                // The last URL opens nothing after it.
                if(index < shareURLList.Count())
                {
                    if (!result && ShowBadgeWon)
                    {
                        // Waits 3.5 s after a won badge before opening the next deal.
                        await Task.Delay(3500);
                    }
                    var uri1 = new Uri(shareURLList[index]);
                    var path1 = uri1.AbsolutePath;
                    if (!string.IsNullOrWhiteSpace(path1))
                    {
                        var dealId1 = int.Parse(path1.Split('/').Last());
                        oneSignalService.NavigateToDeal(dealId1);
                    }
                }

            }
            catch (Exception ex)
            {
                LogToFileHelper.SaveLogData("Exception: " + ex.Message.ToString(), true);
                App.StopIndicator();
            }
        }
        }

        public IMvxCommand WalkThroughCommand
        {
            get
            {
                return new MvxCommand(WalkThrough);
            }
        }

        private void WalkThrough()
        {
            Mvx.Resolve<INavigationParameter>().Parameter = false;
            navigationSVC.Navigate<OnBoardingViewModel>();
        }

        #endregion

        #region DealSelectedCommand

        ICommand _dealSelectedCommand;
        public ICommand DealSelectedCommand
        {
            get
            {
                // Created on first read and reused after that.
                _dealSelectedCommand = _dealSelectedCommand ?? new MvxCommand<DealDetailViewModel>(DealSelectedFromList);
                return _dealSelectedCommand;
            }
        }

        private void DealSelectedFromList(DealDetailViewModel dealDetailViewModel)
        {
            OpenUpDetailDetailPage(dealDetailViewModel.Deal);
        }

        /// <summary>
        /// Flips the favorite state on the server and copies the server's answer to both the deal
        /// and its page view model. IsFavorite uses 1 for favorite, so a deal at 1 is sent false. A
        /// null response leaves both unchanged, and on any exception the indicator is stopped.
        /// </summary>
        private async Task DealFavoriteButtonSelectedFromList(DealDetailViewModel dealDetailViewModel)
        {
            try
            {
                App.StartIndicator("");
                var IsFavorite = dealDetailViewModel.Deal.IsFavorite == 1;
                var DealId = dealDetailViewModel.Deal.id;
                var IsFavoriteValue = !IsFavorite;
                DealService dealService = new DealService();

                LogToFileHelper?.SaveLogData("DealDetailPagerViewModel: start call to method to favorite deal DealId: " + DealId + "Is Favorite :" + IsFavoriteValue, true);
                
                var response = await dealService.DoFavoriteDeal(DealId, IsFavoriteValue);

                if (response != null)
                {
                    dealDetailViewModel.Deal.IsFavorite = response.IsFavorite;
                    dealDetailViewModel.IsFavorite = response.IsFavorite == 1;
                }
                App.StopIndicator();

            }
            catch (Exception)
            {
                App.StopIndicator();
            }
        }

        /// <summary>
        /// The deal goes into the shared navigation parameter, which the parameterless
        /// DealDetailViewModel constructor reads.
        /// </summary>
        public void OpenUpDetailDetailPage(Deal deal)
        {
            var param = Mvx.IoCProvider.Resolve<INavigationParameter>();
            param.Parameter = deal;            
            navigationSVC.Navigate<DealDetailViewModel>();
        }

        /// <summary>
        /// Scans the pages in order and opens the first one with a matching id; returns false when
        /// none matches or the list is empty.
        /// </summary>
        public bool FindDealAndNavigate(int dealID)
        {
            for (var i = 0; i < DealViews.Count(); i++)
            {
                var tempDealView = DealViews[i];
                if(tempDealView.Deal.id == dealID)
                {
                    OpenUpDetailDetailPage(tempDealView.Deal);
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
