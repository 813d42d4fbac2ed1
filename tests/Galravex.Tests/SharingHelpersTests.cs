// The deal share dialog, the image zoom, and the helpers the app offers.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using CyveTix.Model;
using CyveTix.Services;
using CyveTix.ViewModels;
using Galravex.Droid;
using Galravex.Droid.Helpers;
using MvvmCross.Plugin.Messenger;
using MvvmCross.UI;
using StandIn.Droid;
using Xunit;

namespace Galravex.Tests
{
    public class SharingHelpersTests
    {
        // Signs sam in and opens the nearest deal ("Free Coffee with any Pastry", id 2).
        static DealDetailViewModel OpenDeal(AppRun run)
        {
            run.SignIn("sam@example.edu");
            run.Tap("dealsRecyclerView", 0);
            return run.Showing<DealDetailViewModel>();
        }

        [Fact]
        public void TheShareDialogSharesOnTheServerAndOnFacebook()
        {
            using (var run = new AppRun())
            {
                var vm = OpenDeal(run);
                var helper = Phone.Invoke(() => new ShareDialogHelper(Phone.Foreground, vm));
                Phone.Invoke(() => helper.ShowShareDialog(Phone.Foreground));
                // ShareOnServer opens the phone book for the very same deal object (Assert.Same),
                // not a copy.
                run.Tap("ShareOnServer");
                Assert.Same(vm.Deal, run.Showing<PhoneBookViewModel>().Deal);

                Phone.Invoke(() => helper.PostStatusUpdate());
                Assert.Equal("Share on Facebook (web)", run.Dialog().Title);
                // Accepting the web share dialog shares the deal's URL through the SDK and then
                // posts a shareforbadge note with deal id "2" and the channel.
                run.Answer("ok");
                Assert.Contains(Sdk.Shares, s => s.Contains(vm.Deal.ShareURL));
                var share = run.State.Notes.Single(n => n.Kind == "shareforbadge");
                Assert.Equal(("2", "facebook"), (share.Fields["deal_id"], share.Fields["sharedvia"]));
            }
        }

        [Fact]
        public void AnInstagramShareStartsTheStoryIntentAndIsPublishedOnTheNextStart()
        {
            using (var run = new AppRun())
            {
                // The banner points at the test server, so the download succeeds or fails under
                // the test's control.
                run.State.FindDeal(2).banner = run.Server.Urls.First() + "/img/deal2.png";
                var vm = OpenDeal(run);
                var helper = Phone.Invoke(() => new ShareDialogHelper(Phone.Foreground, vm));
                var banner = vm.Deal.BannerImageURL;
                vm.Deal.BannerImageURL = banner.Replace("/img/", "/missing/"); // a failed download ends the busy indicator
                Phone.Invoke(() => helper.PostInstStatusUpdateAsync()).Wait();
                // Settle waits for work still queued after the async call, so "[busy] done" is the
                // last entry shown and no story intent was started.
                run.Settle();
                Assert.EndsWith("[busy] done", run.Shown);
                Assert.DoesNotContain("com.instagram.share.ADD_TO_STORY", run.Screen);
                vm.Deal.BannerImageURL = banner;
                Phone.Invoke(() => helper.PostInstStatusUpdateAsync()).Wait();
                run.Settle();

                Assert.Contains("com.instagram.share.ADD_TO_STORY", run.Screen);
                Assert.Contains(vm.Deal.ShareURL, run.Screen);
                // A successful story share leaves a flag and the deal id in the default shared
                // preferences for the next start.
                var prefs = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
                Assert.True(prefs.GetBoolean("instagram_shared", false));
                Assert.Equal(2, prefs.GetInt("instagram_shared_deal_id", 0));

                var got = new List<int>();
                // MvxReference.Strong keeps the handler alive until the restart publishes.
                MvvmCross.Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<CyveTix.Message.DealShareInstaMessage>(m => got.Add(m.Result), MvxReference.Strong);
                Phone.Stop();
                run.Start();
                Assert.Equal(new[] { 2 }, got);
                // Reading with a default of true proves the stored flag is now false; one
                // DealShareInstaMessage carrying deal id 2 was published on start.
                Assert.False(prefs.GetBoolean("instagram_shared", true));
            }
        }

        [Theory]
        [InlineData("https://cdn.shopapp.example/img/deal2.jpg", "deal2.jpg")]
        [InlineData("", "placeholder")]
        public void TheZoomViewShowsTheBannerOrThePlaceholderAndCloses(string url, string shown)
        {
            using (var run = new AppRun())
            {
                run.SignIn("sam@example.edu");
                var bundle = new Bundle();
                bundle.PutString("banner_image_url", url);
                // The fragment is shown through the foreground activity's support fragment
                // manager, on the UI thread.
                Phone.Invoke(() => ImageZoomViewFragment.NewInstance(bundle).Show(((FragmentActivity)Phone.Foreground).SupportFragmentManager, "zoom"));
                run.Settle();
                // The regex looks for the expected text inside the image view's bracketed
                // attributes.
                Assert.Matches("#img_zoomview \\[[^\\]]*" + shown, run.Screen);
                run.Tap("btn_close");
                Assert.DoesNotContain("img_zoomview", run.Screen);
            }
        }

        [Fact]
        public void RSCryptoDecryptsWithTheSamePasswordOnly()
        {
            var secret = RSCrypto.EncryptAes("token 123 é");
            // The é checks that non-ASCII text survives the round trip through UTF-8.
            Assert.NotEqual(System.Text.Encoding.UTF8.GetBytes("token 123 é"), secret);
            Assert.Equal("token 123 é", RSCrypto.DecryptAes(secret));
            Assert.Equal("x", RSCrypto.DecryptAes(RSCrypto.EncryptAes("x", "pw1"), "pw1"));
            string wrong;
            // A wrong password may throw CryptographicException or return other text; both count
            // as failure, with a throw mapped to null.
            try { wrong = RSCrypto.DecryptAes(secret, "other"); }
            catch (System.Security.Cryptography.CryptographicException) { wrong = null; }
            Assert.NotEqual("token 123 é", wrong);
            // Encrypting the same text twice gives different output, so each call adds its own
            // random part.
            Assert.NotEqual(secret, RSCrypto.EncryptAes("token 123 é"));
        }

        [Fact]
        public void TheVisibilityConvertersMapBoolsAndNulls()
        {
            var c = CultureInfo.InvariantCulture;
            // Each converter is called with target type ViewStates, no parameter and the invariant
            // culture.
            object Conv(MvvmCross.Converters.IMvxValueConverter x, object v) => x.Convert(v, typeof(ViewStates), null, c);
            Assert.Equal(new object[] { ViewStates.Visible, ViewStates.Gone }, new[] { true, false }.Select(b => Conv(new BoolVisiblityConverter(), b)));
            Assert.Equal(new object[] { ViewStates.Gone, ViewStates.Visible }, new[] { true, false }.Select(b => Conv(new InverseBoolVisiblityConverter(), b)));
            Assert.Equal(new object[] { ViewStates.Visible, ViewStates.Invisible }, new[] { true, false }.Select(b => Conv(new BoolHiddenConverter(), b)));
            Assert.Equal(new object[] { ViewStates.Invisible, ViewStates.Visible }, new[] { true, false }.Select(b => Conv(new InverseBoolHiddenConverter(), b)));
            // An empty string counts as null here: both give Gone.
            Assert.Equal(new object[] { ViewStates.Visible, ViewStates.Gone, ViewStates.Gone }, new object[] { "a", "", null }.Select(v => Conv(new NullToVisiblityConverter(), v)));
            // This converter returns MvxVisibility values, not ViewStates.
            Assert.Equal(new object[] { MvxVisibility.Collapsed, MvxVisibility.Visible }, new[] { true, false }.Select(b => Conv(new InverseVisibilityValueConverter(), b)));
        }

        [Fact]
        public void SeeDealAndShareBadgeReachTheServer()
        {
            using (var run = new AppRun())
            {
                run.SignIn("sam@example.edu");
                // Members[0] is taken as the signed-in member; the note checked below expects
                // member id 1.
                var badge = run.State.Award(run.State.Members[0], 2);
                // Both services are called directly and blocked on Result, and each reports true.
                Assert.True(new DealService().SeeDeal(2).Result);
                Assert.True(new BadgeService().ShareBadge(new Badge { id = badge.id }).Result);

                var seen = run.State.Notes.Single(n => n.Kind == "dealseeit");
                Assert.Equal((1, "2"), (seen.MemberId, seen.Fields["deal_id"]));
                // ShareBadge raises the badge's share count from 0 to 1.
                Assert.Equal(1, badge.Shares);
            }
        }
    }
}
