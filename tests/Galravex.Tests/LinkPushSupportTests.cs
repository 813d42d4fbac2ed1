// Deals shared with the member, opening by a link, a push notification, support.
using System.Linq;
using Android.Content;
using Android.Preferences;
using CyveTix;
using CyveTix.Interfaces;
using CyveTix.Model;
using CyveTix.ViewModels;
using MvvmCross;
using StandIn.Droid;
using Xunit;

namespace Galravex.Tests
{
    /// <summary>
    /// Tests what the app does with deal links and outside events: links shared with a member,
    /// which it asks about after sign-in, links opened from outside, a tapped push notification,
    /// and the support upload. Server effects are read back from run.State.Notes, the requests the
    /// server recorded by kind; Notes writes each one as key=value fields joined by commas, with
    /// requests separated by " | " and device_ fields left out, so they compare as one string. What
    /// the app keeps on the phone is read from default shared preferences, secure storage and the
    /// cached member.
    /// </summary>
    public class LinkPushSupportTests
    {
        const string Link1 = "https://www.shopapp.example/north-state/deal/1", Link2 = "https://www.shopapp.example/north-state/deal/2";

        static ISharedPreferences Prefs => PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);

        static string Notes(AppRun run, string kind) =>
            string.Join(" | ", run.State.Notes.Where(n => n.Kind == kind).Select(n => string.Join(",", n.Fields.Where(f => !f.Key.StartsWith("device_")).Select(f => f.Key + "=" + f.Value))));

        [Fact]
        public void DealsSharedWithTheMemberAreAskedAboutAndTheLikeEarnsABadge()
        {
            using (var run = new AppRun())
            {
                // Bob's shared links are asked about one at a time after sign-in, in the order
                // they were stored.
                var bob = run.State.Members.First(m => m.email == "bob@example.edu");
                bob.ShareUrls.AddRange(new[] { Link1, Link2 });
                run.SignIn("bob@example.edu");

                Assert.Equal("Like \"2 for 1 Burritos\" ?", run.Dialog().Message);
                run.Answer("cancel"); // the "Yes" button
                Assert.Equal("Like \"Free Coffee with any Pastry\" ?", run.Dialog().Message);
                run.Answer("ok"); // the "No" button

                // Each answer is sent with acceptance 1 or 0 and its link; only deal 1, the
                // accepted one, gives member 2 a badge, and the server empties the list of links.
                Assert.Equal("receiver_id=2,acceptance=1,url=" + Link1 + " | receiver_id=2,acceptance=0,url=" + Link2, Notes(run, "savedealshareinfo"));
                Assert.Equal(new[] { 1 }, run.State.AllBadges.Where(b => b.MemberId == 2).Select(b => b.DealId));
                Assert.Empty(bob.ShareUrls);
                // The cached member has lost its share URLs and counts the one pending badge,
                // which the home counter shows after Back.
                var cached = RSCommonUtility.DeserializedModelFromDisk<User>(Constants.CachedLoginViewModelPath());
                Assert.True(string.IsNullOrEmpty(cached.ShareURLs));
                Assert.Equal(1, cached.RedeemPendingBadgeCount);
                Phone.Back();
                run.Settle();
                Assert.Contains("\"My Badges\"  #txtCount \"1\"", run.Screen);
            }
        }

        [Fact]
        public void ALinkToADealNotListedIsFetchedAndALinkToNoDealGetsTheServersError()
        {
            using (var run = new AppRun())
            {
                // Members[0] is sam, receiver 1; the first link names deal 7, which the app must
                // fetch, and the second names deal 99, which the server does not have.
                run.State.Members[0].ShareUrls.AddRange(new[] { "https://www.shopapp.example/riverside/deal/7", "https://www.shopapp.example/x/deal/99" });
                run.SignIn("sam@example.edu");

                Assert.Equal("Like \"Kayak Rental 30% off\" ?", run.Dialog().Message);
                run.Answer("cancel");
                Assert.Equal("The deal could not be found.", run.Dialog().Message); // after the badge-won pause
                run.Answer("ok");
                run.Settle();
                Assert.Null(StandIn.Screen.Current); // the server's message is the only alert
                // Only the link that was answered is reported, and the one badge is for deal 7.
                Assert.Equal("receiver_id=1,acceptance=1,url=https://www.shopapp.example/riverside/deal/7", Notes(run, "savedealshareinfo"));
                Assert.Equal(new[] { 7 }, run.State.AllBadges.Select(b => b.DealId));
            }
        }

        [Fact]
        public void ALinkOpensHomeKeepsTheDealAndSendsTheLaunchAnalytics()
        {
            using (var run = new AppRun())
            {
                run.SignIn("sam@example.edu");
                // Another tab is selected first, so the return to tab 0 after the link is visible.
                run.Tap("tabs", 2);
                Assert.True(Phone.Link("https://x.shopapp.example/c/deal/12"));
                run.Settle();

                Assert.Contains("TabView 0 [selected]", run.Screen);
                // The link's last path segment, 12, is stored as the deal id along with the full
                // link, and a launch counts as an icon tap rather than a notification.
                Assert.Equal("https://x.shopapp.example/c/deal/12", Prefs.GetString("sharemsgurl", null));
                Assert.Equal("12", Prefs.GetString("dealId", null));
                Assert.False(Prefs.GetBoolean("IsAppOpenedByClickOfNotification", true));
                Assert.Contains("event_name=applaunch,event_detail=appicontap,app_version=1.0", Notes(run, "setanalytics")); // the manifest's versionName

                Phone.Stop(); // the app is not running: the link starts HomeView
                Assert.True(Phone.Link("https://x.shopapp.example/c/event/5"));
                run.Settle();
                run.Showing<HomeViewModel>();
                // An event link also stores its number as the deal id and sends a second launch
                // analytics request.
                Assert.Equal("5", Prefs.GetString("dealId", null));
                Assert.Equal(2, run.State.Notes.Count(n => n.Kind == "setanalytics"));
            }
        }

        [Fact]
        public void ATappedPushIsReportedKeptAndOpensItsDealFromTheDealsTab()
        {
            using (var run = new AppRun())
            {
                run.SignIn("sam@example.edu");
                run.Tap("tabs", 1);
                // A push with deal 3 and unique id u-77 opens that deal's detail, reports the open
                // to the server and stores both ids in preferences.
                Assert.True(Phone.Push("3", "u-77"));
                run.Settle();

                Assert.Equal(3, run.Showing<DealDetailViewModel>().Deal.id);
                Assert.Contains("deal_id=3,unique_id=u-77", Notes(run, "notificationopen"));
                Assert.Equal("3", Prefs.GetString("dealId", null));
                Assert.Equal("u-77", Prefs.GetString("uniqueId", null));
                Assert.True(Prefs.GetBoolean("IsAppOpenedByClickOfNotification", false));
                // The push SDK's player id is saved in secure storage, and the member's campus is
                // set as a tag.
                Assert.Equal(Sdk.PlayerId, Plugin.SecureStorage.CrossSecureStorage.Current.GetValue("PlayerId"));
                Assert.Equal("1", Sdk.Tags["Campus"]);
                Phone.Back();
                run.Settle();
                Assert.Contains("TabView 0 [selected]", run.Screen);
            }
        }

        [Fact]
        public void SupportUploadsTheLogFileAndThanks()
        {
            using (var run = new AppRun())
            {
                run.SignIn("sam@example.edu");
                run.Tap("home");
                // Drawer row 4 is Support; its upload ends in a success dialog that thanks the
                // member.
                run.Tap("left_drawer", 4);

                Assert.Equal("Success", run.Dialog().Title);
                Assert.Contains("Thank", run.Dialog().Message);
                var log = System.IO.File.ReadAllText(Mvx.IoCProvider.Resolve<IFileLogService>().GetFilePath());
                var sent = run.State.Notes.Single(n => n.Kind == "uploadlogfile");
                // Member 1 is sam, the member signed in here.
                Assert.Equal(1, sent.MemberId);
                Assert.Contains("GetDailyDeals - Started", sent.Fields["logfile"]);
                // The log can keep growing after the upload, so only the first 200 uploaded
                // characters are checked against the start of the file.
                Assert.StartsWith(sent.Fields["logfile"].Substring(0, 200), log);
                run.Answer("ok");
            }
        }
    }
}
