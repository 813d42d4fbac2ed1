// Completing the missing details, the privacy statement and the campus choice.
using System.Linq;
using CyveTix.Model;
using CyveTix.ViewModels;
using StandIn.Droid;
using Xunit;
using static Galravex.Tests.SignInTests;

namespace Galravex.Tests
{
    public class OnboardingTests
    {
        [Fact]
        public void DetailsSetupUpdatesTheProfileThenShowsPrivacy()
        {
            using (var run = new AppRun())
            {
                // Clearing the mobile number and the privacy flag makes the account incomplete, so
                // sign-in opens the details setup screen instead of home.
                Member(run, "bob@example.edu").mobNum = null;
                Member(run, "bob@example.edu").acceptPrivacyPolicy = false;
                run.SignIn("bob@example.edu");
                // The edits go onto the view model's User on the UI thread, and "Done" sends them;
                // the assertion below reads them back from the server-side member.
                OnShown<UserDetailSetupViewModel>(run, vm => { vm.User.MobNum = "5550177"; vm.User.Name = "Bob C."; });
                run.Run("Done");
                Assert.Equal(("5550177", "Bob C."), (Member(run, "bob@example.edu").mobNum, Member(run, "bob@example.edu").name));
                // Privacy still follows because its flag is false, and the cached user holds the
                // new number, so the local copy is updated as well as the server.
                run.Showing<PrivacyViewModel>();
                Assert.Equal("5550177", AppRun.Cached().MobNum);
            }
        }

        [Fact]
        public void DetailsSetupRegistersASocialAccountWithoutMailOrSignsOut()
        {
            using (var run = new AppRun())
            {
                // A social sign-in without an e-mail creates no member yet, so setup must collect
                // details; Done with nothing filled in raises a "Please enter" alert.
                OnShown<LoginViewModel>(run, vm => vm.LogInBySocialMedia("fb-3002", "No Mail", null, null));
                run.Run("Done");
                Assert.Contains("Please enter", Alert(run));
                OnShown<UserDetailSetupViewModel>(run, vm => vm.User.MobNum = "5550166");
                run.Run("Done");
                // The new member has no e-mail, so it is found by its social id; the lock guards
                // the shared members list.
                lock (run.State) Assert.Equal("5550166", run.State.Members.Single(m => m.facebookUId == "fb-3002").mobNum);
                run.Showing<PrivacyViewModel>();
            }
            using (var run = new AppRun())
            {
                Member(run, "bob@example.edu").mobNum = null;
                Member(run, "bob@example.edu").acceptPrivacyPolicy = false;
                run.SignIn("bob@example.edu");
                // "Close" with "false" leaves setup without saving, and the checks below expect a
                // full sign-out: the sign-in screen, no cached user, and an empty stored "Token".
                run.Run("Close", "false");
                run.Showing<LoginViewModel>();
                Assert.Null(AppRun.Cached());
                // The read runs on the UI thread; the "" default means a removed token also reads
                // as empty.
                Assert.Equal("", Phone.Invoke(() => Plugin.SecureStorage.CrossSecureStorage.Current.GetValue("Token", "")));
            }
        }

        [Fact]
        public void PrivacyAcceptedThenCampusChosenThenWalkthrough()
        {
            using (var run = new AppRun())
            {
                // Only the privacy flag is cleared, and this member has no campus (campusId is
                // asserted null below), so agreeing leads to the campus list.
                Member(run, "nina@example.edu").acceptPrivacyPolicy = false;
                run.SignIn("nina@example.edu");
                run.Run("AgreeClick");
                var campuses = run.Showing<CampusListViewModel>();
                // IsFromPrivacy marks the list as reached from privacy; in that case Done goes on
                // to the walkthrough (OnBoardingViewModel) instead of home.
                Assert.True(campuses.IsFromPrivacy);
                Assert.True(AppRun.Cached().AcceptPrivacyPolicy);
                Assert.True(CyveTix.App.User.AcceptPrivacyPolicy);

                // Only the campuses of the member's university are listed, in this order.
                Assert.Equal(new[] { "North State - Main Campus", "North State - Riverside" }, campuses.University.Campuses.Select(c => c.Name));
                run.Run("DoneClick");
                // Done with no campus selected shows "Please select town" and leaves the server's
                // campusId null.
                Assert.Contains("Please select town", run.Screen);
                Assert.Null(Member(run, "nina@example.edu").campusId);
                // "2" leads to campus id 2, the second entry; after Done the server stores int 2,
                // the cache and the "Campus" SDK tag store the string "2", and App.User takes the
                // entry's name.
                run.Run("CampusClick", "2");
                run.Run("DoneClick");
                Assert.Equal(2, Member(run, "nina@example.edu").campusId);
                Assert.Equal("2", AppRun.Cached().CampusId);
                Assert.Equal("North State - Riverside", CyveTix.App.User.CampusName);
                Assert.Equal("2", Sdk.Tags["Campus"]);
                run.Showing<OnBoardingViewModel>();
            }
        }

        [Fact]
        public void CampusChangedFromHomeSendsThePushTokenThenGoesHome()
        {
            using (var run = new AppRun())
            {
                run.SignIn("sam@example.edu");
                run.Tap("home");
                // The drawer's entry at index 1 opens the campus list, with the member's current
                // campus (the first) already selected.
                run.Tap("left_drawer", 1);
                var campuses = run.Showing<CampusListViewModel>();
                Assert.True(campuses.University.Campuses[0].IsSelected);
                int homeSends;
                // Counts the push-token sends made on the way home, then clears Notes so that only
                // sends caused by the change remain; the lock guards the shared list.
                lock (run.State) { homeSends = run.State.Notes.Count(n => n.Kind == "setpushtoken"); run.State.Notes.Clear(); }
                run.Run("CampusClick", "2");
                run.Run("DoneClick");
                Assert.Equal(2, Member(run, "sam@example.edu").campusId);
                Assert.Equal("2", Sdk.Tags["Campus"]);
                var token = Member(run, "sam@example.edu").pushToken;
                Assert.False(string.IsNullOrEmpty(token));
                // homeSends + 1 is one send from the campus choice plus as many as the earlier
                // arrival at home made, each with member 1 and the same token.
                lock (run.State) Assert.Equal(homeSends + 1, run.State.Notes.Count(n => n.Kind == "setpushtoken" && n.MemberId == 1 && n.Fields["push_token"] == token)); // the campus choice's, then home's
                Assert.Contains("HomeView", run.Screen);
            }
        }
    }
}
