// The forced update and the core's public calls that no view model makes here.
using System;
using System.Threading.Tasks;
using CyveTix.Message;
using CyveTix.Services;
using CyveTix.ViewModels;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using StandIn.Droid;
using Xunit;

namespace Galravex.Tests
{
    /// <summary>
    /// Calls core services and the forced-update view model directly, without a view opening them,
    /// against a fresh AppRun whose server state the test seeds and inspects. Service calls go
    /// through Task.Run and block on Result or Wait, which keeps them off the UI thread. View-model
    /// work runs on the UI thread through Phone.Invoke, and effects are read from dialogs,
    /// messenger publishes and server notes.
    /// </summary>
    public class ServiceTests
    {
        [Fact]
        public void ForceUpdateGetsServerVersionAndAsksUntilAccepted()
        {
            using (var run = new AppRun())
            {
                // The seeded appVersion is what GetAppVersion returns as app_version.
                run.State.Seed.appVersion = "2.7";
                Assert.Equal("2.7", Task.Run(() => new ForceUpdateService().GetAppVersion()).Result.app_version);

                int published = 0;
                var messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
                // Counts ForceUpdateMessage publishes: none are expected while the dialog is
                // cancelled, and exactly one on accept.
                var token = messenger.Subscribe<ForceUpdateMessage>(m => published++);
                var vm = Phone.Invoke(() => new ForceUpdateViewModel());
                Phone.Invoke(() => vm.ShowUpdateDialog());
                Assert.Equal("New version available", run.Dialog().Title);
                // Cancel shows the update notice, and the same dialog is asked again, so it
                // repeats until accepted.
                run.Answer("cancel");
                Assert.Contains("Please update oodles app to use it...", run.Shown);
                Assert.Equal("New version available", run.Dialog().Title);
                Assert.Equal(0, published);
                run.Answer("ok");
                Assert.Equal(1, published);
                // After accepting, no screen remains current.
                Assert.Null(StandIn.Screen.Current);
            }
        }

        [Fact]
        public void UserAndAnalyticsCallsReachTheServer()
        {
            using (var run = new AppRun())
            {
                run.SignIn("bob@example.edu");
                run.Showing<HomeViewModel>();
                var svc = new UserService();
                var user = Task.Run(() => svc.GetUserInfo()).Result;
                Assert.Equal(("Bob Carter", "1"), (user.Name, user.CampusId));

                // Both values land on the member, and a "setnotipermission" note records the
                // member id and the token.
                Task.Run(() => svc.SendPushTokenAndNotiPermissionStatus("push-77", false)).Wait();
                var bob = run.State.ByEmail("bob@example.edu");
                Assert.Equal(("push-77", false), (bob.pushToken, bob.notificationPermission));
                Assert.Contains(run.State.Notes, n => n.Kind == "setnotipermission" && n.MemberId == bob.id && n.Fields["push_token"] == "push-77");

                // The event name and detail reach the server as a "setanalytics" note tied to the
                // signed-in member.
                Task.Run(() => new AnalyticsService().SendAnalytics("applaunch", "appicontap")).Wait();
                Assert.Contains(run.State.Notes, n => n.Kind == "setanalytics" && n.MemberId == bob.id && n.Fields["event_name"] == "applaunch" && n.Fields["event_detail"] == "appicontap");
            }
        }
    }
}
