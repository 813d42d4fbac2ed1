// The start, signing in and signing up, forgotten password, Google, Facebook and Apple sign-in.
using System;
using System.Linq;
using CyveTix.Model;
using CyveTix.ViewModels;
using StandIn.Droid;
using Xunit;

namespace Galravex.Tests
{
    /// <summary>
    /// Covers the first screen, e-mail sign-in and sign-up with their validation, password reset,
    /// and social sign-in, including where each sign-in leads depending on the account's state. It
    /// also holds helpers that other test classes import through using static. OnShown runs code on
    /// the shown view model on the UI thread and then settles. Alert reads and answers the pending
    /// dialog, and Member looks up a server member under a lock on run.State. Separate using blocks
    /// give each scenario its own AppRun.
    /// </summary>
    public class SignInTests
    {
        // Runs an action on the view model shown, on the UI thread, as the platform's views do.
        internal static void OnShown<T>(AppRun run, Action<T> action) where T : class
        {
            var vm = run.Showing<T>();
            Phone.Invoke(() => action(vm));
            // Settle waits for work the action started, so assertions see its result.
            run.Settle();
        }

        // The alert waiting, answered; its text is returned.
        internal static string Alert(AppRun run, string answer = "ok")
        {
            // Alert asserts that a dialog is open, returns "Title: Message", and answers "ok"
            // unless told otherwise.
            var dialog = run.Dialog();
            Assert.NotNull(dialog);
            var text = dialog.Title + ": " + dialog.Message;
            run.Answer(answer);
            return text;
        }

        /// <summary>
        /// Returns what ByEmail returns, which is null for an unknown address (the sign-up test
        /// asserts this).
        /// </summary>
        internal static ShopApi.Member Member(AppRun run, string email) { lock (run.State) return run.State.ByEmail(email); }

        [Fact]
        public void StartsAtSignInThenAtHomeOnceSignedIn()
        {
            using (var run = new AppRun())
            {
                run.Showing<LoginViewModel>();
                Assert.Equal("1.0", StandIn.Droid.Phone.Invoke(() => CyveTix.Helpers.Settings.CurrentAppVersionName)); // sent with the sign-in
                run.SignIn("sam@example.edu");
                run.Showing<HomeViewModel>();
                // After a phone stop and a fresh start, the app opens home directly, so the
                // session outlives the restart.
                StandIn.Droid.Phone.Stop();
                run.Start();
                Assert.Contains("HomeView", run.Screen);
            }
        }

        [Fact]
        public void SignInGoesWhereTheAccountNeeds()
        {
            using (var run = new AppRun())
            {
                run.SignIn("nina@example.edu");
                // A member without a campus lands on the campus list.
                run.Showing<CampusListViewModel>();
            }
            using (var run = new AppRun())
            {
                Member(run, "bob@example.edu").acceptPrivacyPolicy = false;
                run.SignIn("bob@example.edu");
                run.Showing<PrivacyViewModel>();
            }
            using (var run = new AppRun())
            {
                Member(run, "bob@example.edu").mobNum = null;
                Member(run, "bob@example.edu").acceptPrivacyPolicy = false;
                run.SignIn("bob@example.edu");
                // A missing mobile number takes precedence over the unaccepted privacy statement,
                // and setup comes prefilled with the account's e-mail.
                Assert.Equal("bob@example.edu", run.Showing<UserDetailSetupViewModel>().User.Email);
            }
        }

        [Fact]
        public void SignInShowsTheValidatorsAndTheServersMessages()
        {
            using (var run = new AppRun())
            {
                run.SignIn("", "");
                var empty = Alert(run);
                Assert.Contains("Please enter your email address.", empty);
                Assert.Contains("Please enter a password.", empty);
                // Both empty-field errors arrive in one alert, and no second dialog follows.
                Assert.Null(run.Dialog());

                run.SignIn("sam.example.edu");
                Assert.Contains("Please enter a valid email address.", Alert(run));

                run.SignIn("sam@example.edu", "wrong-one1");
                Assert.Contains("These credentials do not match our records.", Alert(run));
                // The server's message is shown for a wrong password, and the app stays on
                // sign-in.
                run.Showing<LoginViewModel>();

                run.SignIn("carol@example.edu");
                // An unverified account gets two alerts in a row: the first asks for verification,
                // the second confirms a new link, and the outbox holds the mail.
                Assert.Contains("Please verify your e-mail address carol@example.edu", Alert(run, "ok"));
                Assert.Contains("A new verification link has been sent to carol@example.edu.", Alert(run));
                Assert.Contains(run.State.Outbox, m => m.StartsWith("[mail to carol@example.edu] Verify"));
            }
        }

        [Fact]
        public void SignUpRegistersAndGoesOnAsANewMember()
        {
            using (var run = new AppRun())
            {
                // "SignUp" on sign-in opens registration; the same command name there submits the
                // form.
                run.Run("SignUp");
                run.Showing<RegistrationViewModel>();
                run.Set("Name", "Ann Lee");
                run.Set("Email", "ann@example.edu");
                run.Set("Password", "abcd1234");
                run.Set("ConfirmPassword", "abcd1234");
                run.Set("MobNum", "5550199");
                run.Run("SignUp");
                Assert.Contains("Thank you for registering", Alert(run));
                var ann = Member(run, "ann@example.edu");
                Assert.Equal(("Ann Lee", "abcd1234", "5550199"), (ann.name, ann.password, ann.mobNum));
                // A new member goes on to privacy, with App.User set to the new account.
                run.Showing<PrivacyViewModel>();
                Assert.Equal("ann@example.edu", CyveTix.App.User.Email);
            }
        }

        [Fact]
        public void SignUpShowsTheValidationMessagesAndThePasswordRule()
        {
            using (var run = new AppRun())
            {
                run.Run("SignUp");
                run.Set("Email", "ann@");
                run.Set("Password", "abcd1234");
                run.Set("ConfirmPassword", "abcd12345");
                run.Run("SignUp");
                var errors = Alert(run).Split('\n');
                // Alert's text splits into one line per failed rule, four in total here.
                Assert.Equal(4, errors.Length); // name, e-mail, passwords differ, mobile
                // Seven characters, letters only and digits only are each refused, so the rule
                // needs at least eight characters mixing letters and digits.
                foreach (var weak in new[] { "abc1234", "abcdefgh", "12345678" })
                {
                    run.Set("Name", "Ann Lee");
                    run.Set("Email", "ann@example.edu");
                    run.Set("Password", weak);
                    run.Set("ConfirmPassword", weak);
                    run.Set("MobNum", "5550199");
                    run.Run("SignUp");
                    Assert.StartsWith("Password not valid", Alert(run));
                }
                // No failed attempt created the member.
                Assert.Null(Member(run, "ann@example.edu"));
            }
        }

        [Fact]
        public void ForgotPasswordSendsTheResetMailAndCloses()
        {
            using (var run = new AppRun())
            {
                run.Run("ForgotPassword");
                run.Run("ResetPassword");
                // ResetPassword with an empty user name raises an Error alert.
                Assert.StartsWith("Error", Alert(run));
                run.Set("UserName", "bob@example.edu");
                run.Run("ResetPassword");
                // With a user name, the reset mail is sent, and the screen returns to sign-in.
                Assert.Contains("We have e-mailed your password reset link!", Alert(run));
                Assert.Contains("[mail to bob@example.edu] A password reset was requested for your account.", run.State.Outbox);
                run.Showing<LoginViewModel>();
            }
        }

        [Fact]
        public void GoogleSignInUsesTheChosenAccount()
        {
            using (var run = new AppRun())
            {
                run.Run("GoogleLogin");
                Assert.Equal("chooser", run.Dialog().Kind);
                // The chooser is answered with "e-mail name"; an existing member without a campus
                // gets its Google id set and goes on to the campus list.
                run.Answer("nina@example.edu Nina Social");
                run.Showing<CampusListViewModel>();
                Assert.NotNull(Member(run, "nina@example.edu").googleUserId);
                Assert.Equal("nina@example.edu", CyveTix.App.User.Email);
            }
            using (var run = new AppRun())
            {
                run.Run("GoogleLogin");
                run.Answer("gus@example.edu Gus Green");
                var gus = Member(run, "gus@example.edu");
                Assert.Equal("Gus Green", gus.name);
                // An unknown account creates a member with the chosen name, and setup carries that
                // member's Google id.
                Assert.Equal(gus.googleUserId, run.Showing<UserDetailSetupViewModel>().User.GoogleUserId);
            }
        }

        [Fact]
        public void FacebookAndAppleSignIn()
        {
            using (var run = new AppRun())
            {
                OnShown<LoginViewModel>(run, vm => vm.LogInBySocialMedia("fb-2001", "Nina Social", "nina@example.edu", null));
                run.Showing<CampusListViewModel>();
                // A social id with an existing member's e-mail signs into that member (id 3)
                // instead of creating a new one.
                Assert.Equal(3, CyveTix.App.User.id);
            }
            using (var run = new AppRun())
            {
                OnShown<LoginViewModel>(run, vm => vm.LogInBySocialMedia("fb-3001", "Finn Fox", "finn@example.edu", "05/06/2002"));
                run.Showing<UserDetailSetupViewModel>();
                // The birth date arrives as month/day/year and is stored as year-month-day:
                // "05/06/2002" becomes "2002-05-06".
                Assert.Equal(("fb-3001", "2002-05-06"), (Member(run, "finn@example.edu").facebookUId, Member(run, "finn@example.edu").birthdate));
            }
            using (var run = new AppRun())
            {
                OnShown<LoginViewModel>(run, vm => vm.LogInBySocialMedia("fb-3002", "No Mail", null, null));
                Assert.Equal("fb-3002", run.Showing<UserDetailSetupViewModel>().User.FacebookUId);
                // Without an e-mail, setup opens with the social id, but no member is created yet.
                lock (run.State) Assert.DoesNotContain(run.State.Members, m => m.facebookUId == "fb-3002");
            }
            using (var run = new AppRun())
            {
                OnShown<LoginViewModel>(run, vm => vm.LogInByAppleSignIn(new AppleUser { UserIdentifier = "apple-2001", Email = "nina@example.edu" }, null));
                run.Showing<CampusListViewModel>();
                // Apple sign-in with an existing member's e-mail also reaches member 3.
                Assert.Equal(3, CyveTix.App.User.id);
            }
            using (var run = new AppRun())
            {
                OnShown<LoginViewModel>(run, vm => vm.LogInByAppleSignIn(new AppleUser { UserIdentifier = "apple-3001", Email = "ada@example.edu", FullName = "Ada Apple", IdentityToken = "jwt" }, null));
                run.Showing<UserDetailSetupViewModel>();
                // A new Apple user is registered with its identifier stored under
                // appleUserIdentifire and goes to setup.
                Assert.Equal("apple-3001", Member(run, "ada@example.edu").appleUserIdentifire);
            }
        }
    }
}
