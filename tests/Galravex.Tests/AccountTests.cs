// The walkthrough, the profile, the password, signing out, an expired token and a
// deactivated account.
using System;
using System.Linq;
using System.Threading;
using CyveTix;
using CyveTix.Helpers;
using CyveTix.Model;
using CyveTix.ViewModels;
using MvvmCross;
using MvvmCross.Navigation;
using Plugin.SecureStorage;
using StandIn.Droid;
using Xunit;

namespace Galravex.Tests
{
    /// <summary>
    /// Drives the app end to end through AppRun, which stops the last app, empties the phone's
    /// storage folder and starts a new server and app for each test, then checks both what the
    /// phone shows and the server's ShopState. Each test signs in as a seeded member, reaches a
    /// screen through the drawer, a command or the navigation service, sets view-model properties
    /// and runs commands by name. It answers every alert before the next step, because the app
    /// would otherwise still be waiting on that dialog. Server data is read or changed directly
    /// through run.State, for example to withhold privacy acceptance, expire tokens or deactivate
    /// the account, and Settings and the member cached on disk show what the app keeps.
    /// </summary>
    public class AccountTests
    {
        // Opens the drawer and taps a row: 0 header, 1 campus, 2 password, 3 walkthrough, 4 support, 5 sign out.
        static void Drawer(AppRun run, int row)
        {
            // The drawer opens from the home button, and Tap waits until its target can be tapped
            // and then settles, so the row tap below runs only once the drawer list is shown.
            run.Tap("home");
            run.Tap("left_drawer", row);
        }

        static void Navigate<T>(AppRun run) where T : MvvmCross.ViewModels.IMvxViewModel
        {
            // The navigation request runs through Phone.Invoke, on the phone's thread, and Settle
            // then waits for the phone to go idle; callers still use Showing, because the new view
            // model may appear later.
            Phone.Invoke(() => { Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<T>(); });
            run.Settle();
        }

        static string Alert(AppRun run)
        {
            // Fails if no dialog opens within Dialog's wait; Answer closes the dialog with "ok"
            // and settles, so the caller's next line sees the screen that follows the alert.
            var d = run.Dialog();
            Assert.NotNull(d);
            var text = d.Message;
            run.Answer("ok");
            return text;
        }

        [Fact]
        public void WalkthroughClosesOrGoesHomeAndAfterPrivacyKeepsTheFlag()
        {
            using (var run = new AppRun())
            {
                // With privacy not yet accepted, sign-in leads to the agree step, then to the
                // campus list, then to a walkthrough marked as coming from privacy.
                run.State.ByEmail("sam@example.edu").acceptPrivacyPolicy = false;
                run.SignIn("sam@example.edu");
                run.Run("AgreeClick");
                run.Showing<CampusListViewModel>();
                run.Run("DoneClick");
                var walk = run.Showing<OnBoardingViewModel>();
                Assert.True(walk.IsFromPrivacy);
                // The walkthrough-seen setting stays false until the walkthrough is left with
                // Skip.
                Assert.False(Settings.IsLookedAtOnBoardingView);
                run.Run("Skip");
                run.Showing<HomeViewModel>();
                Assert.True(Settings.IsLookedAtOnBoardingView);

                // Drawer row 3 reopens the walkthrough, this time not marked as coming from
                // privacy, and both Skip and NavigateToHome lead back to home.
                Drawer(run, 3);
                Assert.False(run.Showing<OnBoardingViewModel>().IsFromPrivacy);
                run.Run("Skip");
                run.Showing<HomeViewModel>();
                Drawer(run, 3);
                run.Run("NavigateToHome");
                run.Showing<HomeViewModel>();
                // No onboarding activity may be left on the phone, so every way out of the
                // walkthrough closes it rather than leaving it under home.
                Assert.DoesNotContain(Phone.Activities, a => a.GetType().Name.Contains("OnBoarding"));
            }
        }

        [Fact]
        public void EditProfileUpdatesServerAndCachedMember()
        {
            using (var run = new AppRun())
            {
                run.SignIn("sam@example.edu");
                Drawer(run, 0);
                run.Showing<ProfileEditViewModel>();
                run.Set("User.Name", "Sam Quinn");
                // The date is typed as month/day/year and the server keeps it as year-month-day,
                // so 05/06/2002 must arrive as 2002-05-06.
                run.Set("User.birthdate", "05/06/2002");
                run.Run("SaveUser");
                Assert.Equal("User detail updated successfully", Alert(run));
                run.Showing<HomeViewModel>();
                var m = run.State.ByEmail("sam@example.edu");
                Assert.Equal(("Sam Quinn", "2002-05-06"), (m.name, m.birthdate));
                // Cached reads the member the app saved on disk, so the new name has to reach the
                // server, the phone's cache and the drawer header.
                Assert.Equal("Sam Quinn", AppRun.Cached().Name);
                run.Tap("home");
                Assert.Contains("#drawerHeaderName \"Sam Quinn\"", run.Screen);
            }
        }

        [Fact]
        public void EditProfileRefusesEmptyNameAndFutureBirthdate()
        {
            using (var run = new AppRun())
            {
                run.SignIn("sam@example.edu");
                Drawer(run, 0);
                var vm = run.Showing<ProfileEditViewModel>();
                run.Set("User.Name", "");
                // A date three days ahead is invalid; both validation messages arrive in one
                // alert, joined by a newline.
                run.Set("User.birthdate", DateTime.Now.AddDays(3).ToString("MM/dd/yyyy"));
                run.Run("SaveUser");
                Assert.Equal("Please enter your name.\nPlease enter a valid date of birth.", Alert(run));
                // The server still has the seeded name and the same view model is still shown, so
                // a failed check sends nothing and stays on the form.
                Assert.Equal("Sam Student", run.State.ByEmail("sam@example.edu").name);
                Assert.Same(vm, run.ViewModel);
            }
        }

        [Fact]
        public void ChangePasswordChangesItOnTheServer()
        {
            using (var run = new AppRun())
            {
                run.SignIn("sam@example.edu");
                Drawer(run, 2);
                run.Showing<ChangePasswordViewModel>();
                run.Set("OldPassword", "secret123");
                run.Set("NewPassword", "newpass42");
                run.Set("ConfirmPassword", "newpass42");
                run.Run("ChangePassword");
                Assert.Equal("Password changed successfully", Alert(run));
                run.Showing<HomeViewModel>();
                Assert.Equal("newpass42", run.State.ByEmail("sam@example.edu").password);
                // Drawer row 5 signs out once its confirmation is answered with "ok".
                Drawer(run, 5);
                run.Answer("ok");
                // SignIn uses secret123 by default, the old password, which the server now
                // refuses; only the new password reaches home.
                run.SignIn("sam@example.edu");
                Assert.Equal("These credentials do not match our records.", Alert(run));
                run.SignIn("sam@example.edu", "newpass42");
                run.Showing<HomeViewModel>();
            }
        }

        [Fact]
        public void ChangePasswordShowsValidationRuleAndServerMessages()
        {
            using (var run = new AppRun())
            {
                run.SignIn("sam@example.edu");
                Drawer(run, 2);
                // Sets all three fields, runs the command and compares the alert's text; Alert
                // closes the dialog, so each call starts from the same form.
                void Try(string old, string pass, string confirm, string expected)
                {
                    run.Set("OldPassword", old);
                    run.Set("NewPassword", pass);
                    run.Set("ConfirmPassword", confirm);
                    run.Run("ChangePassword");
                    Assert.Equal(expected, Alert(run));
                }
                // With every field empty, one message per field is shown, in field order.
                Try("", "", "", "Please enter your current password.\nPlease enter a new password.\nPlease confirm your password.");
                Try("secret123", "newpass42", "newpass43", "The password and the confirmation do not match.");
                // abcdefgh has eight characters but no digit, so the letter-and-number rule is the
                // one reported.
                Try("secret123", "abcdefgh", "abcdefgh", "The password must be at least 8 characters long and contain at least one letter and one number.");
                // Here the new password and its confirmation pass every rule and only the old
                // password is wrong.
                Try("wrong999", "newpass42", "newpass42", "The old password is incorrect.");
                // None of the attempts changed the server's password, and the form is still shown.
                Assert.Equal("secret123", run.State.ByEmail("sam@example.edu").password);
                run.Showing<ChangePasswordViewModel>();
            }
        }

        [Fact]
        public void ProfileCommandsDoWhatTheirNamesSay()
        {
            using (var run = new AppRun())
            {
                run.SignIn("sam@example.edu");
                run.Showing<HomeViewModel>();
                // The profile screen is not reached through the drawer in these tests, so it is
                // opened through the navigation service.
                Navigate<ProfileViewModel>(run);
                var profile = run.Showing<ProfileViewModel>();
                Assert.Equal("Sam Student", profile.User.Name);
                run.Run("EditProfile");
                Assert.Equal("sam@example.edu", run.Showing<ProfileEditViewModel>().User.Email);
                // Each command opens its screen over the profile, and Back returns to it, so the
                // next command runs on the profile again.
                Phone.Back(); run.Settle();
                run.Run("ChangePassword");
                run.Showing<ChangePasswordViewModel>();
                Phone.Back(); run.Settle();
                run.Run("ChooseCampus");
                run.Showing<CampusListViewModel>();
                Phone.Back(); run.Settle();
                run.Run("WalkThrough");
                Assert.False(run.Showing<OnBoardingViewModel>().IsFromPrivacy);
                run.Run("Skip");
                // Skipping a walkthrough opened from the profile returns to the same profile view
                // model instance, not to home.
                Assert.Same(profile, run.ViewModel);
                run.Run("LogOut");
                run.Answer("ok");
                run.Showing<LoginViewModel>();
                Assert.Null(AppRun.Cached());
            }
        }

        [Fact]
        public void SignOutEndsTheTokenAndClearsThePhoneUnlessDeclined()
        {
            using (var run = new AppRun())
            {
                run.SignIn("sam@example.edu");
                // The token is read from secure storage on the phone's thread so that it can be
                // looked up in the server's token table.
                var token = Phone.Invoke(() => CrossSecureStorage.Current.GetValue("Token"));
                Drawer(run, 5);
                // Declining the sign-out leaves the token valid on the server and the member
                // cached on the phone.
                run.Answer("cancel");
                run.Showing<HomeViewModel>();
                Assert.True(run.State.Tokens.ContainsKey(token));
                Assert.NotNull(AppRun.Cached());
                Drawer(run, 5);
                run.Answer("ok");
                run.Showing<LoginViewModel>();
                // After "ok" the server no longer knows the token, and the token and both saved
                // credentials are gone from secure storage.
                Assert.False(run.State.Tokens.ContainsKey(token));
                Assert.Null(AppRun.Cached());
                Phone.Invoke(() =>
                {
                    foreach (var key in new[] { "Token", "Username_Key", "Password_Key" })
                        Assert.False(CrossSecureStorage.Current.HasKey(key), key);
                });
            }
        }

        [Fact]
        public void ExpiredTokenSignsInAgainSilently()
        {
            // Tokens live two seconds here, so the 2.5 second sleep leaves every token the server
            // issued expired before the save.
            using (var run = new AppRun(tokenLifetime: TimeSpan.FromSeconds(2)))
            {
                run.SignIn("sam@example.edu");
                Drawer(run, 0);
                Thread.Sleep(2500);
                Assert.DoesNotContain(run.State.Tokens, t => t.Value.Expires > DateTime.UtcNow);
                var vm = run.Showing<ProfileEditViewModel>();
                // The name is changed directly on the view model, on the phone's thread, rather
                // than through Set.
                Phone.Invoke(() => vm.User.Name = "Sam Again");
                run.Run("SaveUser");
                // The save succeeds and no login screen comes between, so the app signed in again
                // on its own; the second sleep checks the same for a read.
                Assert.Equal("User detail updated successfully", Alert(run));
                Assert.Equal("Sam Again", run.State.ByEmail("sam@example.edu").name);
                Assert.Equal("Sam Again", AppRun.Cached().Name);
                Thread.Sleep(2500); // then a GET: the campus list
                Drawer(run, 1);
                Assert.NotEmpty(run.Showing<CampusListViewModel>().University.Campuses);
            }
        }

        [Fact]
        public void ATokenRefusedAfterARefreshIsTriedOnceThenSignsOut()
        {
            using (var run = new AppRun())
            {
                run.SignIn("sam@example.edu");
                Drawer(run, 0);
                // With a zero lifetime and the token table emptied, the current token is refused
                // and any token from signing in again is expired at once, so the repeated request
                // fails too and the app marks the user inactive.
                lock (run.State) { run.State.TokenLifetime = TimeSpan.Zero; run.State.Tokens.Clear(); }
                run.Run("SaveUser");
                Assert.True(Settings.IsCurrentUserInActive);
            }
        }

        [Fact]
        public void DeactivatedAccountIsSignedOutAtTheNextView()
        {
            using (var run = new AppRun())
            {
                run.SignIn("sam@example.edu");
                Drawer(run, 0);
                // The member is deactivated on the server while the edit screen is open, and the
                // next request sets the inactive flag.
                run.State.ByEmail("sam@example.edu").deactivated = true;
                run.Run("SaveUser");
                Assert.True(Settings.IsCurrentUserInActive);
                // Leaving the screen acts on the flag: the login screen shows, the cached member
                // is deleted and the flag is cleared.
                Phone.Back(); run.Settle();
                run.Showing<LoginViewModel>();
                Assert.Null(AppRun.Cached());
                Assert.False(Settings.IsCurrentUserInActive);
            }
        }
    }
}
