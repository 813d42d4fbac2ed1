// The home screen, the daily deals and the favourite deals.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Views;
using CyveTix.ViewModels;
using Galravex.Droid.Fragments;
using Galravex.Droid.Views;
using StandIn.Droid;
using Xunit;

namespace Galravex.Tests
{
    /// <summary>
    /// Checks the home screen against the server's seeded data by reading run.Screen, the phone's
    /// text description, in which a view appears as #id followed by its quoted text. Texts collects
    /// those quoted values for one id in screen order, and Shown builds the app's date format so
    /// expected dates compare as text; days 10 to 19 always take "th", so 11 gives "11th" and 21
    /// gives "21st". Tests seed badges, favourites or deals through run.State before signing in,
    /// then compare the screen, the selected tab and the member's favourites on the server after
    /// taps.
    /// </summary>
    public class HomeTests
    {
        // The texts a view with this id shows, row by row, on the screen.
        internal static List<string> Texts(string screen, string id) =>
            Regex.Matches(screen, "#" + id + " \"([^\"]*)\"").Select(m => m.Groups[1].Value).ToList();

        // As the app shows a date: "5th March, 2027".
        static string Shown(DateTime d) =>
            d.Day + (d.Day / 10 == 1 ? "th" : d.Day % 10 == 1 ? "st" : d.Day % 10 == 2 ? "nd" : d.Day % 10 == 3 ? "rd" : "th") + d.ToString(" MMMM, yyyy", CultureInfo.InvariantCulture);

        [Fact]
        public void HomeShowsCampusBadgeCountersAndDrawerRows()
        {
            using (var run = new AppRun())
            {
                var sam = run.State.ByEmail("sam@example.edu");
                // Three awards, one of them redeemed: My Badges counts the two unredeemed ones and
                // History the redeemed one.
                run.State.Award(sam, 1);
                run.State.Award(sam, 2).Redeemed = true;
                run.State.Award(sam, 3);
                run.SignIn("sam@example.edu");
                var screen = run.Screen;
                // The title is the name of campus 1 in the server's data.
                Assert.Contains("#txtTitle \"" + run.State.Campus(1).name + "\"", screen);
                Assert.Contains("\"My Badges\"  #txtCount \"2\"", screen);
                Assert.Contains("\"History\"  #txtCount \"1\"", screen);
                var pager = Phone.Invoke(() => ((HomeView)Phone.Foreground).viewPager);
                // A drag from x 300 to x 40 within 90 ms is dispatched straight to the pager on
                // the phone's thread, not through Tap.
                Phone.Invoke(() => pager.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 300, 500, MetaKeyStates.None))
                                   && pager.DispatchTouchEvent(MotionEvent.Obtain(0, 90, MotionEventActions.Up, 40, 500, MetaKeyStates.None)));
                Assert.Equal(0, pager.CurrentItem); // a swipe leaves the tabs and the pages together

                run.Tap("home");
                Assert.Contains("#drawerHeaderName \"" + sam.name + "\"  #drawerHeaderEmail \"" + sam.email + "\"", run.Screen);
                // The drawer header is row 0, so only the five rows below it carry item names.
                Assert.Equal(new[] { "Choose Campus", "Change Password", "Walkthrough", "Support", "Log Out" }, Texts(run.Screen, "drawerItemName"));
            }
        }

        [Fact]
        public void DailyDealsNearestFirstOpenAndFavourite()
        {
            using (var run = new AppRun())
            {
                run.SignIn("sam@example.edu");
                var now = DateTime.Now;
                // Expected order is campus 1's deals running now, nearest first to the phone's
                // location 40, -83 set by AppRun; longitude differences are scaled by cos 40°,
                // about 0.77, so one degree east counts as about 0.77 of a degree north.
                var expected = run.State.Seed.deals.Where(d => d.campusId == 1 && d.Start <= now && now <= d.End)
                    .OrderBy(d => Math.Pow(d.latitude - 40, 2) + Math.Pow((d.longitude + 83) * Math.Cos(40 * Math.PI / 180), 2)).ToList();
                AppRun.Until(() => Texts(run.Screen, "txtDealTitle").Count == expected.Count, "the deals show"); // a busy phone may settle before they load
                var screen = run.Screen;
                Assert.Equal(expected.Select(d => d.title), Texts(screen, "txtDealTitle"));
                Assert.Equal(expected.Select(d => Shown(d.Start) + " - " + Shown(d.End)), Texts(screen, "txtDealDates"));
                // Deal rows carry no counter, and a non-empty list shows no empty-list text.
                Assert.DoesNotContain("#txtCount", screen);
                Assert.DoesNotContain("#txtNoRecord", screen);

                // Row 1 is the second nearest deal; Back returns to the list for the star taps.
                run.Tap("dealsRecyclerView", 1);
                Assert.Equal(expected[1].id, run.Showing<DealDetailViewModel>().Deal.id);
                Phone.Back();

                var sam = run.State.ByEmail("sam@example.edu");
                // The star toggles: the first tap adds the deal to the member's favourites on the
                // server and fills its star, the second removes it again.
                run.Tap("btnFavorite", 1);
                Assert.Equal(new[] { expected[1].id }, sam.Favourites);
                Assert.Equal(new[] { "☆", "★" }, Texts(run.Screen, "btnFavorite").Take(2));
                run.Tap("btnFavorite", 1);
                Assert.Empty(sam.Favourites);
                Assert.Equal("☆", Texts(run.Screen, "btnFavorite")[1]);
            }
        }

        [Fact]
        public void NoDealsShowTheNoRecordText()
        {
            using (var run = new AppRun())
            {
                // Removing campus 1's deals before sign-in leaves the deals tab empty; its text
                // comes from the tab's view model, TabList[0].
                run.State.Seed.deals.RemoveAll(d => d.campusId == 1);
                run.SignIn("sam@example.edu");
                var deals = (DealDetailPagerViewModel)run.Showing<HomeViewModel>().TabList[0];
                Assert.Contains("#txtNoRecord \"" + deals.NoDealText + "\"", run.Screen);
                Assert.Empty(Texts(run.Screen, "txtDealTitle"));
            }
        }

        [Fact]
        public void FavouriteDealsListAndUnfavouriteRemoves()
        {
            using (var run = new AppRun())
            {
                var sam = run.State.ByEmail("sam@example.edu");
                sam.Favourites.Add(3);
                sam.Favourites.Add(7);
                run.SignIn("sam@example.edu");
                // HomeView makes a FavoriteItemFragment page for a FavoriteDealsViewModel tab; its
                // view model lists no such tab, so the page is added here the way HomeView adds one.
                Phone.Invoke(() =>
                {
                    var home = (HomeView)Phone.Foreground;
                    home.fragments.Add(new MvxFragmentStatePagerAdapter.FragmentInfo { FragmentType = typeof(FavoriteItemFragment), PagerFragment = new FavoriteItemFragment(new FavoriteDealsViewModel()) });
                    home.viewPager.Adapter.NotifyDataSetChanged();
                    // Selecting index 3 shows the page just appended after the pages HomeView
                    // already has.
                    home.viewPager.CurrentItem = 3;
                });
                run.Settle();
                // Favourites 3 and 7 are listed as deal 7, the kayak rental, then deal 3, the
                // textbooks, both with filled stars.
                Assert.Equal(new[] { "Kayak Rental 30% off", "20% off Textbooks" }, Texts(run.Screen, "txtDealTitle"));
                Assert.Equal(new[] { "★", "★" }, Texts(run.Screen, "btnFavorite"));

                // Row 0 is deal 7, so unstarring it leaves only deal 3 on the server and removes
                // its row from the list.
                run.Tap("btnFavorite", 0);
                Assert.Equal(new[] { 3 }, sam.Favourites);
                Assert.Equal(new[] { "20% off Textbooks" }, Texts(run.Screen, "txtDealTitle"));
            }
        }
    }
}
