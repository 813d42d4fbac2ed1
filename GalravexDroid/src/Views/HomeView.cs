/*
 * Hosts the signed-in home screen: a tab strip over a non-swipeable pager of deal, badge,
 * badge-history and favourite pages, plus a side drawer whose row positions are passed to the view
 * model for navigation. OnCreate wires services, the action bar, drawer, pager, tabs and the
 * Facebook share dialog; the drawer, tabs and pager exist only when the view model has a user, so
 * later handlers null-check them. OnResume subscribes to tab-selection, badge-update and push-opened messages
 * and OnPause removes them, so the handlers run only while the screen is in front. A deal or event
 * link that opened the activity is stored in shared preferences on resume and then cleared from
 * the intent.
 */
using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using AndroidHUD;
using AndroidX.AppCompat.App;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using Newtonsoft.Json;
using Galravex.Droid.Adapters;
using Galravex.Droid.Fragments;
using Galravex.Droid.Helpers;
using Galravex.Droid.Message;
using Galravex.Droid.service;
using Galravex.Droid.Views;
using Galravex.Droid.Views.CustomControl;
using CyveTix;
using CyveTix.Interfaces;
using CyveTix.Message;
using CyveTix.Model;
using CyveTix.Services;
using CyveTix.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Google.Android.Material.Tabs;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;
using Xamarin.Facebook.Share;
using Xamarin.Facebook.Share.Model;
using Xamarin.Facebook.Share.Widget;
using Java.Lang;
using IFacebookCallback = Xamarin.Facebook.IFacebookCallback;
using MvvmCross;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platforms.Android;
using IListAdapter = Android.Widget.IListAdapter;
using AlertDialog = Android.App.AlertDialog;

namespace Galravex.Droid.Views
{
    /// <summary>
    /// The two filters let https links whose path holds a deal or event segment followed by at
    /// least one more character open this activity; OnResume reads and stores such a link.
    /// </summary>
    [Activity(Theme = "@style/CustomTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    [IntentFilter(new[] { Intent.ActionView },
                  DataScheme = "https",
                  DataHost = "*.shopapp.example",
                  DataPathPattern = "/.*/deal/..*",
                  Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable })]
    [IntentFilter(new[] { Intent.ActionView },
                  DataScheme = "https",
                  DataHost = "*.shopapp.example",
                  DataPathPattern = "/.*/event/..*",
                  Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable })]
    public class HomeView : MvxAppCompatActivity<HomeViewModel>
    {
        // Ties the action-bar home button to the drawer; created only when the view model has a
        // user.
        private ActionBarDrawerToggle _drawerToggle;
        private ListView _drawerListView;
        private DrawerLayout _drawerLayout;
        public TabLayout allTabs;
        // Counter inside the custom view of tab 1; set in SetupTabLayout and redrawn by
        // UpdateBadgeCountOnIndicator.
        TextView txtCount;
        private ImageView imageDroDown;
        public TextView ActionBarTitle;
        public TextView MyTownText;

        // Page indices match tab positions one to one, and SetCurrentTabFragment moves both
        // together.
        public NonSwipeableViewPager viewPager;
        public List<MvxFragmentStatePagerAdapter.FragmentInfo> fragments;
        public Deal sharedDeal;

        // False after OnCreate and true after OnRestart; OnResume sends the app-launch analytics
        // event only while it is false.
        private bool isRestart;
        // Tokens of the subscriptions made in OnResume, kept so OnPause can remove exactly those
        // subscriptions.
        private MvvmCross.Plugin.Messenger.MvxSubscriptionToken _setSelectedTabIndexmessengerToken;
        private MvvmCross.Plugin.Messenger.MvxSubscriptionToken _messengerToken;
        private MvvmCross.Plugin.Messenger.MvxSubscriptionToken _notificationOpenedToken;
        MvvmCross.Plugin.Messenger.IMvxMessenger messenger;

        protected Android.Net.Uri fileUri;

        // The callback manager and callback below are registered with this dialog at the end of
        // OnCreate; the same callback is also passed to ShareApi in ShowFbShareDialog.
        Xamarin.Facebook.Share.Widget.ShareDialog shareDialog;
        private ICallbackManager callbackManager;
        private FacebookCallback<Xamarin.Facebook.Share.SharerResult> shareCallback;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Xamarin.Essentials needs the activity and bundle before any of its APIs are used
            // here or in the pages.
            Xamarin.Essentials.Platform.Init(this, bundle);
            SetContentView(Resource.Layout.HomeViewLayout);
            
            isRestart = false;
            // Publishes any pending story-share message left in preferences; OnRestart repeats
            // this check.
            InstagramAPICallForStoryShare();
            messenger = Mvx.IoCProvider.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>();
            // UserDialogs resolves the current top activity each time it shows a dialog, so
            // dialogs appear on whatever screen is in front rather than always on this one.
            UserDialogs.Init(() => Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity);

            var TOKEN = "Bearer " + Plugin.SecureStorage.CrossSecureStorage.Current.GetValue("Token");
            var baseurl = (new BaseClient()).BaseWebServiceURL;

            // The base web-service URL is saved under "Baseurl" in the default shared preferences
            // for code that reads it from there.
            var preferences = PreferenceManager.GetDefaultSharedPreferences(global::Android.App.Application.Context);
            preferences.Edit().PutString("Baseurl", baseurl).Commit();

            // The push service is initialized before push is started and before the campus tag is
            // added further down.
            var FirebaseService = Mvx.IoCProvider.Resolve<IOneSignalService>();
            FirebaseService.InitializeOneSignalService();
            FirebaseService.StartPushNotificaiton(true);
            NotificationPermissionHelper.SendNotificationPermissionEnabledStateToServer(this);
            

            // The custom action-bar layout replaces the built-in title; its title and arrow both
            // open menu item 1, the same target as the drawer's location row.
            SupportActionBar.SetCustomView(Resource.Layout.custom_action_bar);
            SupportActionBar.SetDisplayShowCustomEnabled(true);
            SupportActionBar.SetDisplayShowTitleEnabled(false);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            messenger = Mvx.IoCProvider.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>();

            var customView = SupportActionBar.CustomView.FindViewById<RelativeLayout>(Resource.Id.titleTransparentegion);
            ActionBarTitle = customView.FindViewById<TextView>(Resource.Id.txtTitle);
            imageDroDown = customView.FindViewById<ImageView>(Resource.Id.imageDroDown);
            MyTownText = customView.FindViewById<TextView>(Resource.Id.MyTown);
            MyTownText.Visibility = ViewStates.Visible;
            imageDroDown.Visibility = ViewStates.Visible;
            // OnPrepareOptionsMenu sets this title again from the app-wide user whenever the menu
            // is prepared.
            ActionBarTitle.Text = CyveTix.App.User.CampusName;
            ActionBarTitle.Click += (e, p) =>
            {
                ViewModel.NavigateToMenuItem(1);
            };
            imageDroDown.Click += (e, p) =>
            {
                ViewModel.NavigateToMenuItem(1);
            };

            // Without a user, none of the drawer, tabs or pager are set up and their fields stay
            // null.
            if (ViewModel.User != null)
            {
                _drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
                _drawerListView = FindViewById<ListView>(Resource.Id.left_drawer);
                // Drawer row positions go on unchanged: 0 header, 1 location, 2 password, 3
                // walkthrough, 4 support, 5 sign-out.
                _drawerListView.ItemClick += (s, e) => ShowFragmentAt(e.Position);
                _drawerListView.Adapter = new CustomDrawerAdapter(this, Resource.Layout.list_item_drawer, GetItemsForNavigationDrawerMenu(ViewModel));
                _drawerToggle = new ActionBarDrawerToggle(this, _drawerLayout, Resource.String.open_drawer_menu, Resource.String.close_drawer_menu);
                _drawerLayout.AddDrawerListener(_drawerToggle);
                fragments = new List<MvxFragmentStatePagerAdapter.FragmentInfo>();
                allTabs = FindViewById<TabLayout>(Resource.Id.tabs);
                viewPager = FindViewById<NonSwipeableViewPager>(Resource.Id.HomeViewPager);
                // The pager gets its adapter before SetupTabLayout, which selects tab 0 and so
                // sets the pager's current item.
                if (viewPager != null)
                {

                    SetViewPagerData();
                }
                SetupTabLayout();
                IsPlayServicesAvailable();
                FirebaseService.AddTagsForCampus(ViewModel.User.CampusId);
            }
            // The SDK is given the app id resource before the share dialog and callback manager
            // are created from it.
            FacebookSdk.ApplicationId = GetString(Resource.String.facebook_app_id);
            FacebookSdk.SdkInitialize(this.ApplicationContext);
            shareDialog = new ShareDialog(this);
            callbackManager = CallbackManagerFactory.Create();
            // Success shows an alert; cancel and error both log to the console, and error then
            // shows an alert with the SDK's message.
            shareCallback = new FacebookCallback<Xamarin.Facebook.Share.SharerResult>
            {
                HandleSuccess = shareResult =>
                {
                    ShowAlert(GetString(Resource.String.success), GetString(Resource.String.successfully_shared));
                },
                HandleCancel = () =>
                {
                    System.Console.WriteLine("ShareFacebook: Canceled");
                },
                HandleError = shareError =>
                {
                    System.Console.WriteLine("ShareFacebook: Error: {0}", shareError);
                    ShowAlert(RSCommonUtility.GetLocalizedString("Common_Error_Title"), shareError.Message);
                }
            };

            shareDialog.RegisterCallback(callbackManager, shareCallback);
        }

        // Removing the subscriptions here pairs with OnResume creating them, so each resume
        // leaves exactly one handler of each kind; the null checks cover a pause before any
        // resume.
        protected override void OnPause()
        {
            base.OnPause();
            if (_setSelectedTabIndexmessengerToken != null)
                messenger.Unsubscribe<SetSelectedTabIndex>(_setSelectedTabIndexmessengerToken);
            if (_messengerToken != null)
                messenger.Unsubscribe<BadgeUpdateMessage>(_messengerToken);
            if (_notificationOpenedToken != null)
                messenger.Unsubscribe<NotificationOpenedMessage>(_notificationOpenedToken);
        }

        // A tapped push notification opens its deal from the deals tab.
        private void NotificationOpened(NotificationOpenedMessage obj)
        {
            Mvx.IoCProvider.Resolve<IOneSignalService>().NavigateToDeal(Convert.ToInt32(obj.Result.notification.payload.additionalData["dealId"]));
        }

        // The message content is not read; the pager always returns to the first tab.
        private void SetSelectedTabIndexBasedOnBadgeCount(SetSelectedTabIndex obj)
        {
            SetCurrentTabFragmentBasedOnPref();
        }

        // Builds one pager fragment for each tab view model in TabList order, matched by exact
        // runtime type, so a subclass or unknown type gets no page and every later page moves down
        // one index relative to the tabs.
        private void SetViewPagerData()
        {
            foreach (var item in ViewModel.TabList)
            {
                if (item.GetType() == typeof(DealDetailPagerViewModel))
                {
                    var dviewmodel = item as DealDetailPagerViewModel;
                    var DealDetailPagerFragment = new DealDetailPagerFragment(dviewmodel);
                    
                    fragments.Add(new MvxFragmentStatePagerAdapter.FragmentInfo()
                    {
                        FragmentType = typeof(DealDetailPagerFragment),
                        PagerFragment = DealDetailPagerFragment
                    });
                }

                else if (item.GetType() == typeof(MyBadgesListViewModel))
                {
                    var mviewmodel = item as MyBadgesListViewModel;
                    var MyBadgesListFragment = new MyBadgesListFragment(mviewmodel);
                    fragments.Add(new MvxFragmentStatePagerAdapter.FragmentInfo()
                    {
                        FragmentType = typeof(MyBadgesListFragment),
                        PagerFragment = MyBadgesListFragment
                    });
                }

                else if (item.GetType() == typeof(MyBedgeHistoryListViewModel))
                {
                    var moviewmodel = item as MyBedgeHistoryListViewModel;
                    var MyBedgeHistoryListFragment = new MyBedgeHistoryListFragment(moviewmodel);
                    fragments.Add(new MvxFragmentStatePagerAdapter.FragmentInfo()
                    {
                        FragmentType = typeof(MyBedgeHistoryListFragment),
                        PagerFragment = MyBedgeHistoryListFragment
                    });
                }

                else if (item.GetType() == typeof(FavoriteDealsViewModel))
                {
                    var moviewmodel = item as FavoriteDealsViewModel;
                    
                        var favoriteFragment = new FavoriteItemFragment(moviewmodel);
                        fragments.Add(new MvxFragmentStatePagerAdapter.FragmentInfo()
                        {
                            FragmentType = typeof(FavoriteItemFragment),
                            PagerFragment = favoriteFragment
                        });
                    
                }

            }

            viewPager.Adapter = new MvxFragmentStatePagerAdapter(this, SupportFragmentManager, fragments);
            // Keeps up to four pages on each side of the current one alive, so with the four page
            // types here every page stays created while switching tabs.
            viewPager.OffscreenPageLimit = 4;
        }
        // The button's handler is empty, so pressing it only closes the dialog.
        private void ShowAlert(string title, string msg, string buttonText = null)
        {
            var builder = new AlertDialog.Builder(this);

            var dialog = builder.SetTitle(title)
                   .SetMessage(msg)
                   .SetPositiveButton(buttonText ?? RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"), (s2, e2) => { });

            dialog.Show();
        }

        // Builds a header with the user's name and email followed by five entries whose list
        // positions ShowFragmentAt passes on unchanged. If reading a view-model value throws, the
        // rows added so far are returned, e.g. a null user yields an empty list.
        private List<object> GetItemsForNavigationDrawerMenu(HomeViewModel viewModel)
        {
            var drawerItems = new List<object>();
            try
            {
                var header = new DrawerHeaderItem(viewModel.User.Name, viewModel.User.Email, Resource.Drawable.logo_blue);
                drawerItems.Add(header);

                var changeCampus = new DrawerItem(viewModel.CampusText, Resource.Drawable.marker);
                drawerItems.Add(changeCampus);

                var changePasswordItem = new DrawerItem(viewModel.ChangePassswordText, Resource.Drawable.change_pass);
                drawerItems.Add(changePasswordItem);

                var shareGalravexItem = new DrawerItem(viewModel.WalkthroughText, Resource.Drawable.how_it_works9);
                drawerItems.Add(shareGalravexItem);

                var supportItem = new DrawerItem(viewModel.SupportText, Resource.Drawable.support);
                drawerItems.Add(supportItem);

                var signOutItem = new DrawerItem(viewModel.LogOutText, Resource.Drawable.logout);
                drawerItems.Add(signOutItem);
            }
            catch (System.Exception)
            { }


            return drawerItems;
        }

        // Replaces the activity's intent so a link delivered to the running activity is seen by
        // the next OnResume, which reads Intent.Data.
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            this.Intent = intent;
        }

        // Marks the restart so OnResume skips the launch analytics, and re-checks the pending
        // story-share flag.
        protected override void OnRestart()
        {
            base.OnRestart();
            isRestart = true;
            InstagramAPICallForStoryShare();
            MyTownText.Visibility = ViewStates.Visible;
        }

        // Reads the story-share flag and deal id from default shared preferences; when the flag is
        // set it resets them to false and 0 before publishing DealShareInstaMessage with the id
        // read, so one flag gives one message. Example: flag true with id 42 publishes a message
        // for 42, and the next call publishes nothing.
        public void InstagramAPICallForStoryShare()
        {
            var preferences = PreferenceManager.GetDefaultSharedPreferences(global::Android.App.Application.Context);
            var instaSharedDone = preferences.GetBoolean("instagram_shared", false);
            var instaSharedDealId = preferences.GetInt("instagram_shared_deal_id", 0);
            var messengerMain = Mvx.IoCProvider.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>();
            var shareInstaMsg = new DealShareInstaMessage(instaSharedDealId);
            if (instaSharedDone)
            {
                var preferences1 = PreferenceManager.GetDefaultSharedPreferences(global::Android.App.Application.Context);
                var editor = preferences1.Edit();
                editor.PutBoolean("instagram_shared", false);
                editor.PutInt("instagram_shared_deal_id", 0);
                editor.Commit();
                editor.Apply();
                messengerMain.Publish(shareInstaMsg);
            }
        }
        protected override void OnResume()
        {
            MyTownText.Visibility = ViewStates.Visible;
            // All subscriptions deliver on the main thread because their handlers change views.
            _setSelectedTabIndexmessengerToken = messenger.SubscribeOnMainThread<SetSelectedTabIndex>(SetSelectedTabIndexBasedOnBadgeCount);
            _messengerToken = messenger.SubscribeOnMainThread<BadgeUpdateMessage>(UpdateBadgeCount);
            _notificationOpenedToken = messenger.SubscribeOnMainThread<NotificationOpenedMessage>(NotificationOpened);
            // allTabs is null when no user was present in OnCreate.
            if (allTabs != null)
            {
                // Same rule as SetupTabLayout: a count of zero or less hides the counter,
                // otherwise it shows the number, e.g. 3 pending badges shows "3".
                if (allTabs.GetTabAt(1) != null)
                {
                    var txtCountView = allTabs.GetTabAt(1).CustomView.FindViewById<TextView>(Resource.Id.txtCount);
                    if (CyveTix.App.User.RedeemPendingBadgeCount <= 0)
                        txtCountView.Visibility = ViewStates.Gone;
                    else
                    {
                        txtCountView.Visibility = ViewStates.Visible;
                        txtCountView.Text = CyveTix.App.User.RedeemPendingBadgeCount.ToString() ?? "";
                    }
                }
                if (allTabs.GetTabAt(2) != null)
                {
                    var txtCountView = allTabs.GetTabAt(2).CustomView.FindViewById<TextView>(Resource.Id.txtCount);
                    if (CyveTix.App.User.TotRedeemedBadgeCount <= 0)
                        txtCountView.Visibility = ViewStates.Gone;
                    else
                    {
                        txtCountView.Visibility = ViewStates.Visible;
                        txtCountView.Text = CyveTix.App.User.TotRedeemedBadgeCount.ToString() ?? "";
                    }
                }
                if (allTabs.GetTabAt(3) != null)
                    txtCount.Visibility = ViewStates.Gone;
            }

            // A link that launched the activity or arrived through OnNewIntent; handled once and
            // cleared at the end of this block.
            if (Intent.Data != null)
            {
                if (!isRestart)
                {
                    // The task is not awaited, so resuming does not wait on the analytics call.
                    var task = Task.Run(async () =>
                    {
                        var service = new AnalyticsService();
                        await service.SendAnalytics("applaunch", "appicontap");
                    });
                }
                var logService = Mvx.IoCProvider.Resolve<IFileLogService>();
                logService.SaveLogData("Intent has data! " + Intent.Data.ToString().Replace(")", ""), true);

                var preferences = PreferenceManager.GetDefaultSharedPreferences(global::Android.App.Application.Context);
                var editor = preferences.Edit();
                // Closing parentheses are stripped from the stored link and id; for a path ending
                // in "/deal/123", LastPathSegment gives "123" as dealId.
                editor.PutString("sharemsgurl", Intent.Data.ToString().Replace(")", ""));
                editor.PutString("dealId", Intent.Data.LastPathSegment.Replace(")", ""));
                // Records that this open came from a link rather than a notification.
                editor.PutBoolean("IsAppOpenedByClickOfNotification", false);
                editor.Commit();
                editor.Apply();
                SetCurrentTabFragmentBasedOnPref();
                // Clearing the data keeps a later resume from storing and logging the same link
                // again.
                Intent.SetData(null);
            }

            base.OnResume();
        }
        // Redraws only the tab-1 counter from RedeemPendingBadgeCount; tab 2's counter is
        // refreshed only in OnResume and SetupTabLayout.
        public void UpdateBadgeCountOnIndicator()
        {
            if (txtCount != null)
            {
                if (CyveTix.App.User.RedeemPendingBadgeCount <= 0)
                    txtCount.Visibility = ViewStates.Gone;
                else
                {
                    txtCount.Visibility = ViewStates.Visible;
                    txtCount.Text = CyveTix.App.User.RedeemPendingBadgeCount.ToString() ?? "";
                }
            }
        }

        // Always refreshes the counter, and shows the badge-won popup when a badge was added: with
        // the message's deal when it came from the deal view model, else with the pending deal.
        private async void UpdateBadgeCount(BadgeUpdateMessage obj)
        {
            UpdateBadgeCountOnIndicator();
            if (obj.IsBadgeAdded)
            {
                await ShowBadgeWonViewIfNeedBe(obj.isFromDealViewModel ? obj.Deal : null);
            }
        }

        // With a deal, the popup shows at once. Without one, it polls the "IsServiceCallFinished"
        // preference every 250 ms until it is true, then takes the pending deal id, clears it so
        // it is shown once, and loads that deal; an empty id or a deal that comes back null ends
        // without a popup. The popup stays two seconds with the pager's loading indicator turned
        // off.
        private async Task ShowBadgeWonViewIfNeedBe(Deal deal = null)
        {
            if (deal == null)
            {
                var _preference = PreferenceManager.GetDefaultSharedPreferences(global::Android.App.Application.Context);

                while (true)
                {
                    _preference = PreferenceManager.GetDefaultSharedPreferences(global::Android.App.Application.Context);
                    var isServiceCallFinished = _preference.GetBoolean("IsServiceCallFinished", false);
                    if (isServiceCallFinished)
                    {
                        break;
                    }
                    await Task.Delay(250);
                }

                var service = Mvx.IoCProvider.Resolve<IInternalStorage>();
                service.SaveValueForKey("IsServiceCallFinished", true);
                var dealId = _preference.GetString("BadgeWonViewToBeShownPendingForDealId", "");
                if (string.IsNullOrEmpty(dealId))
                {
                    return;
                }
                service.SaveValueForKey("BadgeWonViewToBeShownPendingForDealId", "");

                // Convert.ToInt32 throws on an id that is not a whole number.
                deal = await ViewModel.GetDealByDealIdAsync(Convert.ToInt32(dealId));
                if (deal == null)
                {
                    return;
                }
            }

            BadgeWonViewFragment badgeWonViewFragment = BadgeWonViewFragment.newInstance(deal, this);
            DealDetailPagerViewModel.ShowLoadingIndicator = false;
            badgeWonViewFragment.Show(SupportFragmentManager, "badgeWonDialog");
            await Task.Delay(2000);
            // DismissAllowingStateLoss lets the dismissal go through even if the activity's state
            // was saved during the two-second wait.
            badgeWonViewFragment.DismissAllowingStateLoss();
            DealDetailPagerViewModel.ShowLoadingIndicator = true;
        }


        // When Play Services is usable, the registration service is started and true is returned.
        // An error the user cannot resolve closes the activity; a resolvable one only returns
        // false.
        public bool IsPlayServicesAvailable()
        {
            int resultCode = Android.Gms.Common.GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if (resultCode != Android.Gms.Common.ConnectionResult.Success)
            {
                if (!Android.Gms.Common.GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                    Finish();
                return false;
            }
            else
            {
                Intent intent = new Intent(this, typeof(Galravex.Droid.service.RegistrationIntentService));
                StartService(intent);
                return true;
            }
        }

        // Forwarding to Xamarin.Essentials lets its pending permission requests complete.
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }




        // Adds three tabs with custom layouts; tab 1's counter is kept in txtCount and tab 2's is
        // set only here. TabSelected is attached after the first selection, so selecting tab 0
        // here does not run the handler.
        void SetupTabLayout()
        {
            allTabs.AddTab(allTabs.NewTab().SetCustomView(Resource.Drawable.tab_layout_home_all));
            allTabs.AddTab(allTabs.NewTab().SetCustomView(Resource.Drawable.tab_layout_home_my_badges));
            txtCount = allTabs.GetTabAt(1).CustomView.FindViewById<TextView>(Resource.Id.txtCount);
            if (CyveTix.App.User.RedeemPendingBadgeCount <= 0)
                txtCount.Visibility = ViewStates.Gone;
            else
            {
                txtCount.Visibility = ViewStates.Visible;
                txtCount.Text = CyveTix.App.User.RedeemPendingBadgeCount.ToString() ?? "";
            }
            allTabs.AddTab(allTabs.NewTab().SetCustomView(Resource.Drawable.tab_layout_home_my_loyalties));
            var txtCountView = allTabs.GetTabAt(2).CustomView.FindViewById<TextView>(Resource.Id.txtCount);
            if (CyveTix.App.User.TotRedeemedBadgeCount <= 0)
                txtCountView.Visibility = ViewStates.Gone;
            else
            {
                txtCountView.Visibility = ViewStates.Visible;
                txtCountView.Text = CyveTix.App.User.TotRedeemedBadgeCount.ToString() ?? "";
            }
            SetCurrentTabFragmentBasedOnPref();

            allTabs.TabSelected += AllTabs_TabSelected;
        }

        // Always selects the first tab.
        public void SetCurrentTabFragmentBasedOnPref()
        {
            SetCurrentTabFragment(0);
        }

        // Moves the pager to the chosen tab and invalidates the menu so OnPrepareOptionsMenu
        // refreshes the campus title.
        void AllTabs_TabSelected(object sender, TabLayout.TabSelectedEventArgs e)
        {
            SetCurrentTabFragment(e.Tab.Position);
            InvalidateOptionsMenu();
        }

        // When the toggle handles the home button, the drawer adapter is rebuilt from the view
        // model so the header shows the current user's name and email.
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (_drawerToggle != null && _drawerToggle.OnOptionsItemSelected(item))
            {
                if (_drawerListView != null)
                {
                    ///Dirty Work around fix for Drawer menu header not refreshing
                    CustomDrawerAdapter drawerAdapter = new CustomDrawerAdapter(this, Resource.Layout.list_item_drawer, GetItemsForNavigationDrawerMenu(ViewModel));
                    _drawerListView.Adapter = drawerAdapter;
                    drawerAdapter.NotifyDataSetChanged();
                }
                return true;
            }
            return base.OnOptionsItemSelected(item);

        }

        // Re-reads the campus name whenever the menu is prepared, e.g. after a tab change; skipped
        // when no user was present.
        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            if (ActionBarTitle != null && allTabs != null)
            {
                ActionBarTitle.Text = CyveTix.App.User.CampusName;
            }
            return base.OnPrepareOptionsMenu(menu);
        }

        // Page index and tab position are the same number; the tab is selected only when one
        // exists at that position.
        public void SetCurrentTabFragment(int tabPosition)
        {
            if (viewPager != null)
            {
                viewPager.CurrentItem = tabPosition;
                var selectedTab = allTabs.GetTabAt(tabPosition);
                if (selectedTab != null)
                {
                    selectedTab.Select();
                }
            }
        }

        // Position 5 is sign-out: the SDK is set up again with the app id and the Facebook session
        // is logged out first. Every position then goes to NavigateToMenuItem and the drawer
        // closes.
        private void ShowFragmentAt(int position)
        {
            if (position == 5)
            {
                FacebookSdk.ApplicationId = GetString(Resource.String.facebook_app_id);
                FacebookSdk.SdkInitialize(this.ApplicationContext);
                //FB sign out
                LoginManager.Instance.LogOut();
            }

            ViewModel.NavigateToMenuItem(position);
            _drawerLayout.CloseDrawer(_drawerListView);
        }

        // Syncs the toggle's icon with the drawer's restored state; the toggle is null when no
        // user was present.
        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            if (_drawerToggle != null)
            {
                _drawerToggle.SyncState();
            }
            base.OnPostCreate(savedInstanceState);

        }

        // Asks the framework to prepare the menu again, which reruns OnPrepareOptionsMenu.
        public void SetVisiblityOfMenuItemInActionBar()
        {
            SupportInvalidateOptionsMenu();
        }

        // Wraps the bitmap as a single-photo share. The dialog is used when it can show photo
        // content; otherwise a current profile with publish permission posts it through ShareApi
        // with the same callback; failing both, it starts a login asking for publish permission
        // and shares nothing.
        private void ShowFbShareDialog(Bitmap bitmap)
        {
            var logService = Mvx.IoCProvider.Resolve<IFileLogService>();
            logService.SaveLogData("PostStatusUpdate: Started!", true);

            var profile = Profile.CurrentProfile;


            SharePhoto fbsPZPhoto = new SharePhoto.Builder().SetBitmap(bitmap).Build();
            IList<SharePhoto> fbsSP = new List<SharePhoto>();
            fbsSP.Add(fbsPZPhoto);
            SharePhotoContent fbsSPhotoContent = new SharePhotoContent.Builder().SetPhotos(fbsSP).Build();

            if (ShareDialog.CanShow(Class.FromType(typeof(SharePhotoContent))))
            {
                shareDialog.Show(fbsSPhotoContent, ShareDialog.Mode.Automatic);
            }
            else if (profile != null && HasPublishPermission())
            {
                ShareApi.Share(fbsSPhotoContent, shareCallback);

            }
            else
            {
                LoginManager.Instance.LogInWithPublishPermissions(this, new[] { "publish_actions" });
            }

        }

        // True only when an access token exists and lists "publish_actions".
        private bool HasPublishPermission()
        {
            var accessToken = AccessToken.CurrentAccessToken;
            return accessToken != null && accessToken.Permissions.Contains("publish_actions");
        }
    }
}
