/*
 * Builds the home screen's tabs and side-menu actions for the user restored from the cached login
 * file. The constructor goes back to login when no cached user exists; otherwise it reads a
 * one-shot navigation parameter and creates three tab view models. ViewCreated then loads the
 * campus name and the badge counts, updates both App.User and the cached user on disk, and
 * publishes messenger notices. Menu positions map onto _menuItemTypes, with some positions sent
 * instead to campus selection, log upload or a confirmed logout. Once subscribed, an Instagram
 * share message fetches the deal, reports the share and updates badge counts the same way.
 */
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Logging;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Commands;
using CyveTix.Message;
using MvvmCross.IoC;
using CyveTix.Services;
using CyveTix.Model;
using Acr.UserDialogs;
using Plugin.Settings.Abstractions;
using System.ComponentModel;
using Plugin.DeviceInfo;
using CyveTix.Interfaces;
using Xamarin.Essentials;
using CyveTix.Helpers;

namespace CyveTix.ViewModels
{
    public class HomeViewModel : RSBaseViewModel
    {

        #region Fields
        List<RSBaseViewModel> _tabList;
        IMvxMessenger messenger;
        MvxSubscriptionToken _dealShareInstaMessage;
        private IFileLogService LogToFileHelper;
        public bool isFromRegistration;

        public List<RSBaseViewModel> TabList { get => _tabList; set { _tabList = value; RaisePropertyChanged(() => TabList); } }

        /// <summary>
        /// NavigateToTabItem indexes into this array, so valid positions are 0 to 2.
        /// </summary>
        readonly Type[] _tabItemTypes = {
          typeof(DealDetailPagerViewModel),
          typeof(MyBadgesListViewModel),
          typeof(MyBedgeHistoryListViewModel)
        };


        /// <summary>
        /// The array has five entries. NavigateToMenuItem therefore treats position 4 as the log
        /// upload and position 5 as logout to the LoginViewModel entry.
        /// </summary>
        readonly Type[] _menuItemTypes = {
          typeof(ProfileEditViewModel),
          typeof(CampusListViewModel),
          typeof(ChangePasswordViewModel),
          typeof(OnBoardingViewModel),
          typeof(LoginViewModel)
        };

        /// <summary>
        /// Four labels are built for each instance, and the last three use the same resource key.
        /// </summary>
        public IEnumerable<string> TabItems { get; private set; } = new string[] {
          RSCommonUtility.GetLocalizedString("Menu_Lbl_Home"),
          RSCommonUtility.GetLocalizedString("Menu_Lbl_Events"),
          RSCommonUtility.GetLocalizedString("Menu_Lbl_Events"),
          RSCommonUtility.GetLocalizedString("Menu_Lbl_Events")
        };

        private User _user;
        public User User { get => _user; set { SetProperty(ref _user, value); } }
        public string SupportText => RSCommonUtility.GetLocalizedString("SupportText");
        public string CampusText => RSCommonUtility.GetLocalizedString("Menu_Lbl_ChooseCampus");
        public string ChangePassswordText => RSCommonUtility.GetLocalizedString("Menu_Lbl_ChangePassword");
        public string WalkthroughText => RSCommonUtility.GetLocalizedString("Menu_Lbl_Walkthrough");
        public string LogOutText => RSCommonUtility.GetLocalizedString("Menu_Lbl_Logout");
        #endregion

        #region Constructors
        public HomeViewModel()
        {

            // The user comes only from the cached login file; a null result means there is no
            // stored login.
            User = RSCommonUtility.DeserializedModelFromDisk<User>(Constants.CachedLoginViewModelPath());
            LogToFileHelper = Mvx.IoCProvider.Resolve<IFileLogService>();
            messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            if (User == null)
            {
                 // With no cached user the constructor clears the session, opens login and closes
                 // itself. CreateTabViewModelForTimeOff does not run in this branch, so TabList
                 // stays null.
                 Logout();
                navigationSVC.Navigate<LoginViewModel>();
                navigationSVC.Close(this);
            }
            else
            {
                isFromRegistration = false;
                INavigationParameter v = Mvx.IoCProvider.Resolve<INavigationParameter>();
                if (v != null && v.Parameter != null)
                {
                    var val = v.Parameter;
                    // Only a bool parameter sets isFromRegistration; a parameter of any other type
                    // leaves it false.
                    if (val is bool) isFromRegistration = (bool)val;
                }
                // The parameter is cleared so that a later screen reading the same shared
                // parameter does not pick up this value.
                Mvx.IoCProvider.Resolve<INavigationParameter>().Parameter = null;

                if (Settings.IsChangePasswordToBeShown)
                {
                    // The flag is reset before the toast, so the reminder is offered once. On
                    // platforms other than Android the flag is cleared and nothing is shown.
                    Settings.IsChangePasswordToBeShown = false;
                    if (CrossDeviceInfo.Current.Platform.ToString().Equals("Android"))
                    {
                        var dialog = Mvx.IoCProvider.Resolve<IToastService>();
                        dialog.ShowToast("For your security, we recommend to change password");
                    }
                }

           
                CreateTabViewModelForTimeOff();
            }
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);
        }


        void UnsubscribeMessage()
        {
            // Only a stored token can be unsubscribed, so this does nothing if
            // SetMessageSubscription never subscribed.
            if (_dealShareInstaMessage != null)
                messenger.Unsubscribe<DealShareInstaMessage>(_dealShareInstaMessage);
        }
        public override void ViewCreated()
        {
            base.ViewCreated();
            // LoadData is started but not awaited. ViewCreated returns before the campus name and
            // badge counts are loaded, and exceptions from LoadData are not observed here.
            LoadData().ConfigureAwait(false);
            
        }

        void SetMessageSubscription()
        {
            if (!messenger.HasSubscriptionsFor<DealShareInstaMessage>())
            {
                // Subscription is skipped when any subscription for DealShareInstaMessage already
                // exists, so repeated calls add no duplicate handlers. In that case
                // _dealShareInstaMessage keeps its earlier value.
                _dealShareInstaMessage = messenger.SubscribeOnMainThread<DealShareInstaMessage>(InstaDealShare);
            }
        }
        public async Task<Deal> GetDealByDealIdAsync(int DealId)
        {
            DealService service = new DealService();
            var response = await service.GetDealDetail(DealId);
            return response;
        }

        async void InstaDealShare(DealShareInstaMessage obj)
        {
            try
            {
                // A Result of 0 means no deal and is ignored; any other value is used as the deal
                // id.
                if (obj.Result != 0)
                {
                    var response = await GetDealByDealIdAsync(obj.Result);
                    // This call is not awaited because the update method is async void. That
                    // method handles its own failures in its own try block.
                    UpdateStatusOfInstagramShareForDeal(response);
                }
                else
                {
                    return;
                }
            }            
            catch (Exception)
            {
            }
        }

        async void UpdateStatusOfInstagramShareForDeal(Deal deal)
        {
            LogToFileHelper?.SaveLogData("HomeViewModel: Started UpdateStatusOfInstagramShareForDeal" , true);
            try
            {
                DealService service = new DealService();
                LogToFileHelper?.SaveLogData("HomeViewModel: start call to method to share deal DealId: "
                    + deal.id.ToString() + "NoShareBadges: " + deal.NoShareBadges.ToString(), true);
                var response = await service.ShareDeal(deal.id, deal.NoShareBadges, "", "instagram");
                if (response != null)
                {

                    // Counts change only when the service returns a badge id. Each such share adds
                    // one to both the total and the redeem-pending count, and the new values are
                    // written into the cached user file so the stored copy matches App.User.
                    if (response.badgeId.HasValue)
                    {
                        App.User.TotBadgeCount = App.User.TotBadgeCount + 1;
                        App.User.RedeemPendingBadgeCount = App.User.RedeemPendingBadgeCount + 1;
                        var cachedUser = RSCommonUtility.DeserializedModelFromDisk<User>(Constants.CachedLoginViewModelPath());
                        cachedUser.TotBadgeCount = App.User.TotBadgeCount;
                        cachedUser.RedeemPendingBadgeCount = App.User.RedeemPendingBadgeCount;
                        RSCommonUtility.SerializeModelOnDisk(cachedUser, Constants.CachedLoginViewModelPath());

                    }
                    LogToFileHelper?.SaveLogData("HomeViewModel: publish message to update badge indicator over tab icon", true);
                    var Messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
                    // Both messages are published whether or not a badge was awarded. The bool
                    // argument tells subscribers which case applied, and BadgeOnShareDeal carries
                    // 0 when there was no badge id.
                    BadgeUpdateMessage msg = new BadgeUpdateMessage(this, App.User.RedeemPendingBadgeCount, response.badgeId.HasValue, deal, true);
                    Messenger.Publish(msg);
                    BadgeOnShareDeal btmsg = new BadgeOnShareDeal(this, response.badgeId ?? 0);
                    Messenger.Publish(btmsg);
                }
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Exception on Deal Share - {0}", ex);
                LogToFileHelper?.SaveLogData("DailyDealsListViewModel: Ended" + ex.Message.ToString(), true);
            }

            LogToFileHelper?.SaveLogData("DailyDealsListViewModel: Ended UpdateStatusOfInstagramShareForDeal", true);
        }
        async Task LoadData()
        {
            // The campus name is resolved before the badge counts are fetched; the two calls run
            // one after the other, not in parallel.
            await LoadUniversityForUserCampusName();
            await SetBadgeCount();
        }
        #endregion

        private void CreateTabViewModelForTimeOff()
        {
            
                // TabList is replaced with a new list and filled in the same order as
                // _tabItemTypes, so tab index and type index line up.
                TabList = new List<RSBaseViewModel>();
                var homeTab = new DealDetailPagerViewModel();
                TabList.Add(homeTab);

                var badgesTub = new MyBadgesListViewModel();
                TabList.Add(badgesTub);

                var badgesList = new MyBedgeHistoryListViewModel();
                TabList.Add(badgesList);
            
        }
        private async Task LoadUniversityForUserCampusName()
        {
            CampusService service = new CampusService();
            List<University> campuses = new List<University>();
            var oldResponse = RSCommonUtility.DeserializedModelFromDisk<RootUniversityObject>(Constants.CachedUniversitiesViewModelPath());
            // The cache is tried first, and the service is called only when no cached universities
            // response exists.
            if (oldResponse == null || oldResponse.response == null)
            {
                oldResponse = await service.GetUniversitiesWithCampus();
            }
            if (oldResponse != null && oldResponse.response != null)
            {
                
                // Whatever was loaded, from the cache or from the service, is written back to the
                // cache file.
                RSCommonUtility.SerializeModelOnDisk(oldResponse, Constants.CachedUniversitiesViewModelPath());
                foreach (var U in oldResponse.response.universities)
                {
                    foreach (var C in U.Campuses)
                    {
                        // Campus ids are compared to App.User.CampusId as strings. The break
                        // leaves only the inner loop, so the remaining universities are still
                        // scanned.
                        if (C.id.ToString().Equals(App.User.CampusId))
                        {
                            App.User.CampusName = C.Name;
                            break;
                        }
                    }
                }
            }

        }
        private async Task SetBadgeCount()
        {
            BadgeService service = new BadgeService();
            var response = await service.GetMyBadges(1);
            if (response != null)
            {
                App.User.TotBadgeCount = response.total_badges;
                App.User.RedeemPendingBadgeCount = response.RedeemPendingBadgesCount;
                App.User.TotRedeemedBadgeCount = response.used_badges;
                // The cached user is reloaded from disk and given the same three counts, so the
                // stored copy matches App.User.
                var cachedUser = RSCommonUtility.DeserializedModelFromDisk<User>(Constants.CachedLoginViewModelPath());
                cachedUser.TotBadgeCount = response.total_badges;
                cachedUser.RedeemPendingBadgeCount = response.RedeemPendingBadgesCount;
                cachedUser.TotRedeemedBadgeCount = response.used_badges;
                RSCommonUtility.SerializeModelOnDisk(cachedUser, Constants.CachedLoginViewModelPath());


                //Message
                var Messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
                // This is published only after counts arrive. A null response skips both the
                // updates and this message.
                SetSelectedTabIndex msg = new SetSelectedTabIndex(this);
                Messenger.Publish(msg);
            }
        }


        public void ShowDefaultTabItem()
        {
            // Index 0 of _tabItemTypes is DealDetailPagerViewModel.
            NavigateToTabItem(0);
        }
        //Menu navigation
        public void NavigateToMenuItem(int position)
        {
            //Adding some validation just to make sure no menu item fails to navigate
            if (position == 0)
            {
                // Position 0 hands User to the profile editor through the shared navigation
                // parameter before navigating. Position 1 goes to campus selection, and positions
                // 2 and 3 navigate straight to change password and onboarding. Position 4 runs the
                // log upload, and position 5 calls LogOut with 4, whose entry is LoginViewModel.
                // Positions below 0 or above 5 fall into the else branch and index outside the
                // array.
                Mvx.IoCProvider.Resolve<INavigationParameter>().Parameter = User;
                navigationSVC.Navigate(_menuItemTypes[position]);
            }
            else if (position == 1)
            {
                ChooseCampus();
            }
            else if (position == _menuItemTypes.Length - 1)
            {
                showSupportAlert();
            }
            else if (position == _menuItemTypes.Length)
            {
                var val = position - 1;
                LogOut(position - 1);
            }
            else
                navigationSVC.Navigate(_menuItemTypes[position]);
        }
        public async Task showSupportAlert()
        {
            App.StartIndicator("");
            // No alert is shown by this method. It uploads the file at the log service's path,
            // with the busy indicator up for the whole upload.
            string path = Mvx.IoCProvider.Resolve<IFileLogService>().GetFilePath();
            await UserService.UploadDataAsync(( path));
            App.StopIndicator();

        }

        async void ChooseCampus()
        {
            // The indicator covers only loading the universities, from the cache or from the
            // service; a service result is also written to the cache.
            App.StartIndicator("");
            List<University> campuses = new List<University>();
            var oldResponse = RSCommonUtility.DeserializedModelFromDisk<RootUniversityObject>(Constants.CachedUniversitiesViewModelPath());
            if (oldResponse != null && oldResponse.response != null)
            {
                campuses = oldResponse.response.universities;
            }
            else
            {
                CampusService service = new CampusService();
                var response = await service.GetUniversitiesWithCampus();
                if (response != null && response.response != null)
                {
                    foreach (University c in response.response.universities)
                    {
                        campuses.Add(c);
                    }
                    RSCommonUtility.SerializeModelOnDisk(response, Constants.CachedUniversitiesViewModelPath());

                }
            }
            App.StopIndicator();

            foreach (University U in campuses)
            {
                bool found = false;
                foreach (Campus C in U.Campuses)
                {
                    // Navigation happens only when the user's current campus id is found among the
                    // loaded campuses; if it is not, the method ends without navigating. Home is
                    // closed before the campus list opens.
                    if (C.id.ToString().Equals(this.User.CampusId))
                    {
                         await 
                            navigationSVC.Close(this);
                            await
                            navigationSVC.Navigate<CampusListViewModel>();
                        found = true;
                        break;
                    }
                }
                if (found)
                    break;
            }


        }
        public void NavigateToTabItem(int position)
        {
            // position must be 0 to 2, the length of _tabItemTypes.
            navigationSVC.Navigate(_tabItemTypes[position]);
        }
        private async void LogOut(int position)
        {
            var config = new ConfirmConfig
            {
                Message = "Are you sure you want to log out?",
                OkText = "Yes",
                CancelText = "No"

            };
            // Declining the confirm dialog does nothing.
            if (await UserDialogs.Instance.ConfirmAsync(config))
            {
                UserService service = new UserService();
                // The local Logout and the navigation run only when the server logout returns
                // true. Otherwise the user stays on this screen and the local session is not
                // cleared.
                if(await service.LogOut()){
                    Logout();
                    // NavigateToMenuItem passes 4 here, so this opens LoginViewModel before home
                    // is closed.
                    await navigationSVC.Navigate(_menuItemTypes[position]);
                    await navigationSVC.Close(this);
                }
            }
           
        }
    }

    //No-op classes for type-safety
    public class TabItem : Tuple<string, Type>
    {
        /// <summary>
        /// Pairs a display name with a view model type. DisplayName and ViewModelType only rename
        /// Item1 and Item2.
        /// </summary>
        public TabItem(string displayName, Type viewModelType) : base(displayName, viewModelType) { }

        public string DisplayName => Item1;
        public Type ViewModelType => Item2;
    }

    /// <summary>
    /// Has the same constructor and the same two accessors as TabItem, but is a separate type.
    /// </summary>
    public class MenuItem : Tuple<string, Type>
    {
        public MenuItem(string displayName, Type viewModelType) : base(displayName, viewModelType) { }

        public string DisplayName => Item1;
        public Type ViewModelType => Item2;
    }
}
